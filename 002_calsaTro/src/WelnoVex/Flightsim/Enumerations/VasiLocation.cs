/*
 * VASI placements. UNKNOWN is 0, and the four named spots use 11 to 14, the same numbers as
 * RunwayElementID's VASI members.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum VasiLocation : int {
        UNKNOWN = 0,
        PRIMARY_LEFT = 11,
        PRIMARY_RIGHT = 12,
        SECONDARY_LEFT = 13,
        SECONDARY_RIGHT = 14
    }
}
