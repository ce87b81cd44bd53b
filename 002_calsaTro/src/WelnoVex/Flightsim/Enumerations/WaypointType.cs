/*
 * Waypoint kinds 0 to 7 without gaps; UNKNOWN is the zero default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum WaypointType : int {
        UNKNOWN = 0,
        NAMED = 1,
        UNNAMED = 2,
        VOR = 3,
        NDB = 4,
        OFF_ROUTE = 5,
        IAF = 6,
        FAF = 7
    }
}
