/*
 * Callback type that receives a single log message string.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryFile {
    public delegate void DecompileLogHandler(string message);
}
