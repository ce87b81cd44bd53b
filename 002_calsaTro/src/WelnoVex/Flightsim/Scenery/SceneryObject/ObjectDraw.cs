/*
 * Carries no data; the Draw overrides of scenery objects return this type.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
	public class ObjectDraw
	{
		public ObjectDraw()
		{
		}
	}
}
