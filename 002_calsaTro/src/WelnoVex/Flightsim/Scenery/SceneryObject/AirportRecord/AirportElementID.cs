/*
 * Airport element identifiers in hexadecimal, declared out of numeric order. Waypoint2 at 0x2A
 * comes before Approach at 0x24, so Enum.GetValues order differs from source order, and Waypoint's
 * 0x22 equals SceneryElementID.Waypoint.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord {
    public enum AirportElementID : int {

        Runway = 0x04,
        Start = 0x11,
        Com = 0x12,
        Name = 0x19,
        Taxipoint = 0x1A,
        Parking = 0x1B,
        Taxipath = 0x1C,
        Taxiname = 0x1D,
        Waypoint = 0x22,
        Waypoint2 = 0x2A,
        Approach = 0x24,
        Helipad = 0x26,
        Apron2 = 0x30,
        ApronLights = 0x31,
        AirportDelete = 0x33,
        Apron = 0x37,
        BlastFence = 0x38,
        BoundaryFence = 0x39,
        Jetway = 0x3A,
        Background = 0x3B,
        ParkingX = 0x3D,
        TowerObject = 0x66
    }
}
