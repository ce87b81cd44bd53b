/*
 * Coordinate display formats; Decimal is 0 and the default, DDM is 1.
 */
namespace WelnoVex.Flightsim.Enumerations {
    
    public enum CoordinateUnits : int {
        Decimal = 0,
        DDM = 1
    }
}
