/*
 * Runway element identifiers 0x05 to 0x10 without gaps. Thresholds, blastpads, overruns and
 * approach lights pair an odd primary with an even secondary, and the VASI values 0x0B to 0x0E
 * equal VasiLocation's 11 to 14.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord {
    public enum RunwayElementID : int {

        PrimaryOffsetThreshold = 0x05,
        SecondaryOffsetThreshold = 0x06,
        PrimaryBlastpad = 0x07,
        SecondaryBlastpad = 0x08,
        PrimaryOverrun = 0x09,
        SecondaryOverrun = 0x0A,
        PrimaryVasiLeft = 0x0B,
        PrimaryVasiRight = 0x0C,
        SecondaryVasiLeft = 0x0D,
        SecondaryVasiRight = 0x0E,
        PrimaryApproachLights = 0x0F,
        SecondaryApproachLights = 0x10
    }
}
