/*
 * Lists altitude descriptor codes 0 to 11, with NOT_SET at 0, so default(AltitudeDescriptor) is
 * NOT_SET.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum AltitudeDescriptor : int {

        NOT_SET = 0,
        A = 1,
        PLUS = 2,
        MINUS = 3,
        B = 4,
        C = 5,
        G = 6,
        H = 7,
        I = 8,
        J = 9,
        V = 10,
        SPACE = 11
    }
}
