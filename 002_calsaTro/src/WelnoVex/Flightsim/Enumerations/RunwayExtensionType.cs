/*
 * Runway extension kinds 0 to 3; UNKNOWN is the zero default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum RunwayExtensionType : int {
        UNKNOWN = 0,
        OFFSET_THRESHOLD = 1,
        BLASTPAD = 2,
        OVERRUN = 3
    }
}
