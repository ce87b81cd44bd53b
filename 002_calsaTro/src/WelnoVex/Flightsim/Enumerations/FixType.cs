/*
 * Fix kinds with gaps: NOT_SET is 0, and values 1 and 7 have no name.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum FixType : int {
        NOT_SET = 0,
        VOR = 2,
        NDB = 3,
        TERMINAL_NDB = 4,
        WAYPOINT = 5,
        TERMINAL_WAYPOINT = 6,
        LOCALIZER = 8,
        RUNWAY = 9
    }
}
