/*
 * Version tags; UNKNOWN is 0 and the two named versions are 9 and 10, which leaves 1 to 8 unnamed.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum FSVersion : int {
        UNKNOWN = 0,
        FS9 = 9,
        FSX = 10
    }
}
