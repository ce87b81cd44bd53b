/*
 * Two processing modes; Full is 0 and the default, AirportScan is 1.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryFile {
    public enum DecompileType : int {
        Full = 0,
        AirportScan = 1
    }
}
