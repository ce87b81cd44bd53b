/*
 * Leg type codes. UNKNOWN is 0, then the two-letter codes run from 1 to 23 in alphabetical order
 * without gaps, AF first and VR last.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum LegType : int {
        UNKNOWN = 0,
        AF = 1,
        CA = 2,
        CD = 3,
        CF = 4,
        CI = 5,
        CR = 6,
        DF = 7,
        FA = 8,
        FC = 9,
        FD = 10,
        FM = 11,
        HA = 12,
        HF = 13,
        HM = 14,
        IF = 15,
        PI = 16,
        RF = 17,
        TF = 18,
        VA = 19,
        VD = 20,
        VI = 21,
        VM = 22,
        VR = 23
    }
}
