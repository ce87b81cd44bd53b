/*
 * Roof shapes are UNKNOWN 0, FLAT 4, then RIDGE 6 to SLANT 8; values 1 to 3 and 5 have no name.
 */
namespace WelnoVex.Flightsim.Enumerations {
    using System.Xml.Serialization;

    public enum BuildingRoof : int {
        
        UNKNOWN = 0,
        
        FLAT = 4,
        
        RIDGE = 6,
        
        PEAKED = 7,

        SLANT = 8
    }
}
