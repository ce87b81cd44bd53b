/*
 * Start location kinds 0 to 3; UNKNOWN is the zero default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum StartType : int {
        UNKNOWN = 0,
        RUNWAY = 1,
        WATER = 2,
        HELIPAD = 3
    }
}
