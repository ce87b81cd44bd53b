/*
 * Sign justification; LEFT is 1 and RIGHT is 2, though RIGHT is declared first.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum TaxiSignJustification : int {
        UNKNOWN = 0,
        RIGHT = 2,
        LEFT = 1        
    }
}
