/*
 * Runway light levels run from NONE 0 to HIGH 3 in ascending order.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum RunwayLightType : int {
        NONE = 0,
        LOW = 1,
        MEDIUM = 2,
        HIGH = 3
    }
}
