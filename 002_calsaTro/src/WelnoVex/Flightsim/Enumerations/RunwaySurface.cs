/*
 * Runway surfaces. CONCRETE is 0 and so is the default, UNKNOWN1 and UNKNOWN2 fill 5 and 6, and 10
 * and 11 are unnamed, so casting 10 prints "10". UNKNOWN is 254.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum RunwaySurface : int {
        CONCRETE = 0, 
        GRASS = 1,      
        WATER = 2,    
        CEMENT = 3,     
        ASPHALT = 4,    
        UNKNOWN1 = 5,     
        UNKNOWN2 = 6,     
        CLAY = 7,       
        SNOW = 8,       
        ICE = 9,        
        DIRT = 12,      
        CORAL = 13, 
        GRAVEL = 14,    
        OIL_TREATED = 15,
        STEEL_MATS = 16, 
        BITUMINOUS = 17, 
        BRICK = 18,
        MACADAM = 19,
        PLANKS = 20,
        SAND = 21,
        SHALE = 22,
        TARMAC = 23,
        UNKNOWN = 254
    }
}
