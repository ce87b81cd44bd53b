using System;

using Chilkat;

using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    /// <summary>
    /// A library object or effect attached to a point of a scenery object's model
    /// </summary>
    public class AttachedObject : SceneryBase
    {
        public AttachedObject(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
        }

        public AttachedObject(string objectName, Xml xmlNode, SceneryBase parent)
        {
            this.parent = parent;
            constructor(objectName);
        }

        private void constructor(string objectName)
        {
            type = SceneryObjectType.AttachedObject;
            Constructor(objectName);
            compiler = FSCompiler.BGLComp;
        }
    }
}
