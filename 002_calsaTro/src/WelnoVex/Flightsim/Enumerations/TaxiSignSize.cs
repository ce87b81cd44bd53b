/*
 * Sign sizes SIZE1 to SIZE5 map to 1 to 5, with UNKNOWN at 0.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum TaxiSignSize : int {
        UNKNOWN = 0,
        SIZE1 = 1,
        SIZE2 = 2,
        SIZE3 = 3,
        SIZE4 = 4,
        SIZE5 = 5
    }
}
