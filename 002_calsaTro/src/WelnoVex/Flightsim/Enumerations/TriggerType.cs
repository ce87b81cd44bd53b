/*
 * Trigger kinds; REFUEL_REPAIR is 0, so it is the default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum TriggerType : int {
        REFUEL_REPAIR = 0,
        WEATHER = 1
    }
}
