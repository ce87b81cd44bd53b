using System;

using Chilkat;

using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    /// <summary>
    /// An airspace boundary: its type, altitudes and name, and its points (BoundaryStart, Line, Arc, Circle, Origin)
    /// </summary>
    public class Boundary : SceneryBase
    {
        public Boundary(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
        }

        public Boundary(string objectName, Xml xmlNode, SceneryBase parent)
        {
            this.parent = parent;
            constructor(objectName);
        }

        private void constructor(string objectName)
        {
            type = SceneryObjectType.Boundary;
            Constructor(objectName);
            compiler = FSCompiler.BGLComp;
        }
    }
}
