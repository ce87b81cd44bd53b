/*
 * Geopol line kinds; UNKNOWN is 0, COASTLINE 64, BOUNDARY 128 and DASHED_BOUNDARY 129.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum GeopolType : int {
        UNKNOWN = 0,
        COASTLINE = 64,
        BOUNDARY = 128,
        DASHED_BOUNDARY = 129
    }
}
