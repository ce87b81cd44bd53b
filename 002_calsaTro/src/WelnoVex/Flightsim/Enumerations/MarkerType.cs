/*
 * Marker kinds 0 to 3; INNER is 0, so an unset marker reads as INNER.
 */
namespace WelnoVex.Flightsim.Enumerations {
    
    public enum MarkerType : int {
        INNER = 0,
        MIDDLE = 1,
        OUTER = 2,
        BACKCOURSE = 3
    }
}
