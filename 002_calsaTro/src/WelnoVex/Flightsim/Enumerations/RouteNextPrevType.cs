/*
 * Route neighbour kinds with gaps; UNNAMED is 0, VOR 2, NDB 3, NAMED 5.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum RouteNextPrevType : int {
        UNNAMED = 0,
        VOR = 2,
        NDB = 3,
        NAMED = 5
    }
}
