/*
 * Side selector; NOT_SET is 0, LEFT 1 and RIGHT 2.
 */
namespace WelnoVex.Flightsim.Enumerations {
    
    public enum LeftRight : int {
        NOT_SET = 0,
        LEFT = 1,
        RIGHT = 2
    }
}
