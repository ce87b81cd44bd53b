/*
 * Tool selector with three members numbered 0 to 2, the first being the default.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryFile {
    public enum FSCompiler : int {
        BGLComp = 0,
        Shp2Vec = 1,
        Resample = 2
    }
}
