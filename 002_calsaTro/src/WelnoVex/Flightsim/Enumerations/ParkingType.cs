/*
 * Parking kinds use 0 to 7 for NONE and the ramps, then -8 to -3 for gates, dock, fuel and
 * vehicle, which Enum.GetValues lists last.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum ParkingType : int {
        NONE = 0,
        RAMP_GA = 1,
        RAMP_GA_SMALL = 2,
        RAMP_GA_MEDIUM = 3,
        RAMP_GA_LARGE = 4,
        RAMP_CARGO = 5,
        RAMP_MIL_CARGO = 6,
        RAMP_MIL_COMBAT = 7,
        GATE_SMALL = -8,
        GATE_MEDIUM = -7,
        GATE_HEAVY = -6,
        DOCK_GA = -5,
        FUEL = -4,
        VEHICLE = -3
    }
}
