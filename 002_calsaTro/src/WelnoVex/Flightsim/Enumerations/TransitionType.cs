/*
 * Transition kinds 0 to 2; UNKNOWN is the zero default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    
    public enum TransitionType : int {
        UNKNOWN = 0,
        FULL = 1,
        DME = 2
    }
}
