/*
 * Edge light levels run from NONE 0 up to HIGH 3, so larger values compare higher.
 */
namespace WelnoVex.Flightsim.Enumerations {
    using System.Xml.Serialization;

    public enum EdgeLightValue : int {
        
        NONE = 0,
        
        LOW =  1,
        
        MEDIUM = 2,
        
        HIGH = 3
    }
}
