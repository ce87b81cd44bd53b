/*
 * Direction flag; FORWARD is 0 and the default, REVERSE is 1.
 */
namespace WelnoVex.Flightsim.Enumerations {
    
    public enum ForwardReverse : int {
        
        FORWARD = 0,
        
        REVERSE = 1,
    }
}
