/*
 * Lists approach light positions with the values 0, 32, 64 and 128, single bits rather than
 * consecutive numbers.
 */
namespace WelnoVex.Flightsim.Enumerations {
    using System.Xml.Serialization;

    public enum ApproachLightsPosition : int {
        
        NONE = 0,
        
        ENDLIGHT = 32,
        
        REIL = 64,
        
        TOUCHDOWN = 128,
    }
}
