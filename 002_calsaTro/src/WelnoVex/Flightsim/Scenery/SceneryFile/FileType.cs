/*
 * File kinds 0 to 3; BGL is the zero default and NEW is 3.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryFile {
    public enum FileType : int {
        BGL = 0,
        XML = 1,
        SDE = 2,
        NEW = 3
    }
}
