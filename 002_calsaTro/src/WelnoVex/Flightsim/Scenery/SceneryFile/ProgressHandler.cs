/*
 * Event callback in the sender-plus-arguments form, carrying ProgressEventArgs.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryFile {
    public delegate void ProgressHandler(object sender, ProgressEventArgs e);
}
