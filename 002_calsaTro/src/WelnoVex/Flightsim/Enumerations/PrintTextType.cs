/*
 * Text output formats 0 to 3; XML is the zero default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum PrintTextType : int {
        XML = 0,
        Raw = 1,
        Bgl = 2,
        SDE = 3
    }
}
