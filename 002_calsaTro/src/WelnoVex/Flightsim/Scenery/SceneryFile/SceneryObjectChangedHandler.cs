/*
 * Callback that passes the changed SceneryBase object first, then its
 * SceneryObjectChangedEventArgs.
 */
using WelnoVex.Flightsim.Scenery.SceneryObject;

namespace WelnoVex.Flightsim.Scenery.SceneryFile {
    public delegate void SceneryObjectChangedHandler(SceneryBase sceneryObject, SceneryObjectChangedEventArgs e);
}
