/*
 * Taxi path kinds 0 to 6; NONE is the zero default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum TaxiPathType : int {
        NONE = 0,
        TAXI = 1,
        RUNWAY = 2,
        PARKING = 3,
        PATH = 4,
        CLOSED = 5,
        VEHICLE = 6
    }
}
