/*
 * VOR classes 0 to 5; UNKNOWN is the zero default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum VorType : int {
        UNKNOWN = 0,
        TERMINAL = 1,
        LOW = 2,
        HIGH = 3,
        ILS = 4,
        VOT = 5
    }
}
