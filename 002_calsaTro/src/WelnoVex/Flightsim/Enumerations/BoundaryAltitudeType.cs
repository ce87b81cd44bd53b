/*
 * Boundary altitude references 0 to 3; UNKNOWN is the zero default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    
    public enum BoundaryAltitudeType : int {
        UNKNOWN = 0,
        AGL = 1,
        MSL = 2,
        UNLIMITED = 3
    }
}
