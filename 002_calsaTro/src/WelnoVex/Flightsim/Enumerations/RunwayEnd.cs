/*
 * Runway end selector; NOT_SET is 0, PRIMARY 1, SECONDARY 2.
 */
namespace WelnoVex.Flightsim.Enumerations {
    
    public enum RunwayEnd : int {
        NOT_SET = 0,
        PRIMARY = 1,
        SECONDARY = 2,
    }
}
