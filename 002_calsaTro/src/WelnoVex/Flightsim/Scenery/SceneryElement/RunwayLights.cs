/*
 * Holds a runway's lighting settings and moves them between three forms: the packed lights byte
 * given through Bgl, the Lights XML element read by ReadXml, and the XML written by Code. Bgl and
 * ReadXml set the same three fields. A field that a path does not set keeps its earlier or default
 * value.
 */
using System;

using Chilkat;

using WelnoVex.General;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Enumerations;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
    /// <summary>
    /// Runway lights: edge and center light values and the center-red flag (the lights byte at +50 of the runway record)
    /// </summary>
    [Serializable()]
    public class RunwayLights : SceneryBase
    {
        private EdgeLightValue edge;
        private RunwayLightType center;
        private bool centerRed;

        public RunwayLights(string objectName, SceneryBase parent)
        {
            this.parent = parent;
            constructor(objectName);
        }

        public RunwayLights(string objectName, Xml xmlNode, SceneryBase parent)
        {
            this.parent = parent;
            constructor(objectName);
            ReadXml(xmlNode);
        }

        /// <summary>
        /// Sets the object type before the shared base Constructor runs, and picks BGLComp after
        /// it; both public constructors assign parent before calling this.
        /// </summary>
        private void constructor(string objectName)
        {
            type = SceneryObjectType.RunwayLights;
            Constructor(objectName);
            compiler = FSCompiler.BGLComp;
        }

        /// <summary>
        /// Lights byte: edge in bits 0-1, center in bits 2-3, center red in bit 4
        /// </summary>
        public byte Bgl
        {
            set
            {
                // Example: 0x16 (binary 10110) gives edge 2, center (0x16 >> 2) & 3 = 1, and bit 4
                // set, so centerRed is true; >> binds tighter than &, and bits 5 to 7 are not
                // read.
                edge = (EdgeLightValue)(value & 3);
                center = (RunwayLightType)(value >> 2 & 3);
                centerRed = new Flags().Get(value, 4);
            }
        }

        public override string Code(FSVersion compileVersion, FileType fileType)
        {
            XmlCode code = new XmlCode(false);
            code.OpenElement("Lights");
            // Base attributes are included only for SDE output.
            if (fileType == FileType.SDE)
                code.Include(base.Code(compileVersion, fileType));
            code.Attribute("center", center.ToString());
            code.Attribute("edge", edge.ToString());
            code.CloseElement("centerRed", centerRed);
            return code.Output;
        }

        public override void ReadXml(Xml data)
        {
            base.ReadXml(data);

            int cnt = xmlNode.NumAttributes;
            string name;
            string text;

            for (int i = 0; i < cnt; i++)
            {
                name = xmlNode.GetAttributeName(i);
                // Attributes whose names start with sde are skipped here; any other name not
                // matched below throws, as does an enum name that Enum.Parse does not know.
                if (name.Substring(0, 3) != "sde")
                {
                    text = xmlNode.GetAttributeValue(i);
                    switch (name)
                    {
                        case "center":
                            center = (RunwayLightType)Enum.Parse(typeof(RunwayLightType), text);
                            break;
                        case "edge":
                            edge = (EdgeLightValue)Enum.Parse(typeof(EdgeLightValue), text);
                            break;
                        case "centerRed":
                            centerRed = FSConvert.ConvertStBool(text);
                            break;
                        default:
                            throw new Exception("Unknown attribute " + name + " found");
                    }
                }
            }
        }
    }
}
