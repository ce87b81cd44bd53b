/*
 * Weather trigger kinds 0 to 4; UNKNOWN is the zero default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum WeatherTriggerType : int {
        UNKNOWN = 0,
        RIDGE_LIFT = 1,
        NONDIRECTIONAL_TURBULENCE = 2,
        DIRECTIONAL_TURBULENCE = 3,
        THERMAL = 4
    }
}
