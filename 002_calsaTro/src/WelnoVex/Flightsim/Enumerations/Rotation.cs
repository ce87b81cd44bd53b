/*
 * Rotation sense; CLOCKWISE is 0 and is the default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum Rotation : int {
        CLOCKWISE = 0,
        COUNTER_CLOCKWISE = 1
    }
}
