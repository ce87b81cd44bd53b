/*
 * Two beacon kinds; CIVILIAN is 0 and is therefore the default value.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum BeaconType : int {
        CIVILIAN = 0,
        MILITARY = 1
    }
}
