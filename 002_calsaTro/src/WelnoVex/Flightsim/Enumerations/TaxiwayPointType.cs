/*
 * Taxiway point kinds; value 3 is unnamed, so HOLD_SHORT is 2 while ILS_HOLD_SHORT is 4.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum TaxiwayPointType : int {
        UNKNOWN = 0,
        NORMAL = 1,
        HOLD_SHORT = 2,    
        ILS_HOLD_SHORT = 4,      
        HOLD_SHORT_NO_DRAW = 5,  
        ILS_HOLD_SHORT_NO_DRAW = 6, 
    }
}
