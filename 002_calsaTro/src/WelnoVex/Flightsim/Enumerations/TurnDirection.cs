/*
 * Turn directions; L is 0 and the default, while NOT_SET is 3 rather than zero.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum TurnDirection : int {
        L = 0,
        R = 1,
        E = 2,
        NOT_SET = 3
    }
}
