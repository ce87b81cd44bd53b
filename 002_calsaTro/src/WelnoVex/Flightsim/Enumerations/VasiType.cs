/*
 * VASI and related indicator kinds 0 to 13 without gaps; UNKNOWN is the zero default.
 */
namespace WelnoVex.Flightsim.Enumerations {
public enum VasiType : int {
    UNKNOWN = 0,
    VASI21 = 1,
    VASI31 = 2,
    VASI22 = 3,
    VASI32 = 4,
    VASI23 = 5,
    VASI33 = 6,
    PAPI2 = 7,
    PAPI4 = 8,
    TRICOLOR = 9,
    PVASI = 10,
    TVASI = 11,
    BALL = 12,
    APAP_PANELS = 13
    }
}
