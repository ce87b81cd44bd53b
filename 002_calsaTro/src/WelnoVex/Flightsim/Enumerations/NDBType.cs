/*
 * NDB classes 0 to 3; COMPASS_POINT is the zero default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum NDBType : int {
        COMPASS_POINT = 0,
        MH = 1,
        H = 2,
        HH = 3
    }
}
