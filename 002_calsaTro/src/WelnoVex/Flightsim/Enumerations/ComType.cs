/*
 * Com kinds 0 to 15 without gaps. ASOS (13) is declared before AWOS (12), but value order, not
 * source order, drives comparisons and Enum.GetValues.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum ComType : int {
        UNKNOWN = 0,
        ATIS = 1,
        MULTICOM = 2,
        UNICOM = 3,
        CTAF = 4,
        GROUND = 5,
        TOWER = 6,
        CLEARANCE = 7,
        APPROACH = 8,
        DEPARTURE = 9,
        CENTER = 10,
        FSS = 11,
        ASOS = 13,
        AWOS = 12,
        CLEARANCE_PRE_TAXI = 14,
        REMOTE_CLEARANCE_DELIVERY = 15
    }
}
