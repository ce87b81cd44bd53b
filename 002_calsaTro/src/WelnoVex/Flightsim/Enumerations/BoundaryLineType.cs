/*
 * Boundary line segment kinds numbered 0 to 6, with UNKNOWN as the zero default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    
    public enum BoundaryLineType : int {
        UNKNOWN = 0,
        START = 1,
        LINE = 2,
        ORIGIN = 3,
        ARC_CLOCKWISE = 4,
        ARC_COUNTER_CLOCKWISE = 5,
        CIRCLE = 6
    }
}
