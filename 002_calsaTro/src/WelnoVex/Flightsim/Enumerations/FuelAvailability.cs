/*
 * Fuel availability states; NO is 0, so an unset value reads as NO rather than UNKNOWN.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum FuelAvailability : int {
        NO = 0,
        UNKNOWN = 1,
        PRIOR_REQUEST = 2,
        YES = 3
    }
}
