/*
 * Event callback in the sender-plus-arguments form, carrying LogEventArgs.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryFile {
    public delegate void LogEventHandler(object sender, LogEventArgs e);
}
