/*
 * Route kinds 0 to 3; UNKNOWN is the zero default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum RouteType : int {
        UNKNOWN = 0,
        VICTOR = 1,
        JET = 2,
        BOTH = 3
    }
}
