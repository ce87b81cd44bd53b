/*
 * Location forms 0 to 3; None is the default, and CoordAlt at 1 comes before Coord at 2.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum LocationType : int {
        None = 0,
        CoordAlt = 1,
        Coord = 2,
        CoordAltHeading = 3
    }
}
