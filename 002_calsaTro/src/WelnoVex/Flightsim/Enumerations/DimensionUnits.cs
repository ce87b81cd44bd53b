/*
 * Dimension units; Meters is 0, so an unset value means meters.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum DimensionUnits : int {
        Meters = 0,
        Feet = 1
    }
}
