/*
 * Three AttachRandom modes numbered 0 to 2, with ALWAYS_DISPLAY as the zero default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    
    
    public enum AttachRandom : int {
        
        ALWAYS_DISPLAY = 0,
        
        PURE_RANDOM = 1,
        
        LOCATION_RANDOM = 2,
    }
}
