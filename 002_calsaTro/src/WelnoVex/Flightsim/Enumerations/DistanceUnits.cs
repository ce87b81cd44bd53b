/*
 * Distance units 0 to 2; Meters is the zero default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum DistanceUnits : int {
        Meters = 0,
        
        Feet = 1,
        
        NauticalMiles = 2,
    }
}
