/*
 * Taxi path line styles; NONE is 0, SOLID 1, DASHED -2, SOLID_DASHED -1.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum TaxiPathLine : int {
        NONE = 0,
        SOLID = 1,
        DASHED = -2,
        SOLID_DASHED = -1
    }
}
