/*
 * Fuel grades numbered 0 to 13 without gaps. AV73 is 0 and thus the default, while UNKNOWN comes
 * last at 13 rather than at zero.
 */
namespace WelnoVex.Flightsim.Enumerations {
    
    public enum FuelType : int {
        AV73 = 0,
        AV87 = 1,
        AV100 = 2,
        AV130 = 3,
        AV145 = 4,
        MOGAS = 5,
        JET = 6,
        JETA = 7,
        JETA1 = 8,
        JETAP = 9,
        JETB = 10,
        JET4 = 11,
        JET5 = 12,
        UNKNOWN = 13
    }
}
