/*
 * Runway designators. LEFT (1) and L (6) are distinct values, as are RIGHT/R, CENTER/C and
 * WATER/W, and NOT_APP is 99.
 */
namespace WelnoVex.Flightsim.Enumerations {
    
    
    public enum RunwayDesignator : int {
        NONE = 0,
        LEFT = 1,
        RIGHT = 2,
        CENTER = 3,
        WATER = 4,
        C = 5,
        L = 6,
        R = 7,
        W = 8,
        A = 9,
        B = 10,
        NOT_APP = 99

    }
}
