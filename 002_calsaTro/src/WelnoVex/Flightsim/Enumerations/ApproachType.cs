/*
 * Lists approach types. The last four members are negative, so casting -8 yields VORDME, and
 * Enum.GetValues lists them after the positive members.
 */
namespace WelnoVex.Flightsim.Enumerations {
    using System.Xml.Serialization;

    public enum ApproachType : int {
       
        UNKNOWN = 0,
        
        GPS = 1,
        
        VOR = 2,
        
        NDB = 3,
        
        ILS = 4,
        
        LOCALIZER = 5,
        
        SDF = 6,
        
        LDA = 7,
        
        VORDME = -8,
        
        NDBDME = -7,
        
        RNAV = -6,
        
        LOCALIZER_BACKCOURSE = -5,
    }
}
