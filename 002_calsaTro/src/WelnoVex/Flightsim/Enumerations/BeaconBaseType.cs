/*
 * Beacon base kinds 0 to 2; AIRPORT is the zero default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum BeaconBaseType : int {
        AIRPORT = 0,
        SEA_BASE = 1,
        HELIPORT = 2
    }
}
