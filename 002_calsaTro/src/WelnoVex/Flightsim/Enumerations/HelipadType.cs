/*
 * Helipad markings numbered 0 to 4, with NONE as the zero default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    using System.Xml.Serialization;

    public enum HelipadType : int {
        
        NONE = 0,
        
        H = 1,
        
        SQUARE = 2,
        
        CIRCLE = 3,
        
        MEDICAL = 4
    }
}
