/*
 * Lists approach light systems as ints. NONE is 0 and is the default, while UNKOWN sits at 13
 * between SALS and SSALS rather than at zero.
 */
namespace WelnoVex.Flightsim.Enumerations {
    using System.Xml.Serialization;

    public enum ApproachLightType : int {
        
        NONE =  0,
        
        ODALS =  1,
        
        MALSF = 2,

        MALSR = 3,

        SSALF = 4,

        SSALR = 5,

        ALSF1 = 6,

        ALSF2 = 7,

        RAIL = 8,

        CALVERT = 9,

        CALVERT2 = 10,

        MALS = 11,

        SALS = 12,
        
        UNKOWN = 13,

        SSALS = 14

    }
}
