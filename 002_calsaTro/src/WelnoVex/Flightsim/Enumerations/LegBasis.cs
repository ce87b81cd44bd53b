/*
 * Leg length basis; DISTANCE is 0 and is therefore the default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum LegBasis : int {
        DISTANCE = 0,
        TIME = 1
    }
}
