/*
 * Pushback options; NONE is 0, LEFT 1, RIGHT -2 and BOTH -1.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum ParkingPushback : int {
        NONE = 0,
        LEFT = 1,
        RIGHT = -2,
        BOTH = -1
    }
}
