/*
 * Reads a runway VASI from its binary sub-record or from a Vasi XML element, and writes it back
 * out as XML. Both constructors run the shared setup before decoding. The binary path takes
 * location from the sub-record id, and the XML path joins the end and side attributes into it. End
 * and Side split location back into those two values when Code writes the element.
 */
using System;
using System.ComponentModel;

using Chilkat;

using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
    /// <summary>
    /// A VASI of a runway end and side (runway sub-records 0x0B to 0x0E)
    /// </summary>
    public class Vasi : SceneryBase
    {
        private VasiLocation location;
        private VasiType vasiType;
        private FSDimension biasX = new FSDimension();
        private FSDimension biasZ = new FSDimension();
        private FSDimension spacing = new FSDimension();
        private double pitch;

        /// <summary>
        /// A rawdata of one byte or none builds the object without decoding, so every field keeps
        /// its default.
        /// </summary>
        public Vasi(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;

            constructor(objectName);
            if (rawdata.Length > 1) Decompile(rawdata);
        }

        public Vasi(string objectName, Xml xmlNode, SceneryBase parent)
        {
            this.parent = parent;

            constructor(objectName);
            ReadXml(xmlNode);
        }

        private void constructor(string objectName)
        {
            type = SceneryObjectType.Vasi;
            Constructor(objectName);
            compiler = FSCompiler.BGLComp;
        }

        /// <summary>
        /// SDE output puts the base attributes ahead of the Vasi ones. Each distance is written as
        /// its Value in its own Format, and pitch is written with 0.0##, so a pitch of 3 comes out
        /// as 3.0.
        /// </summary>
        public override string Code(FSVersion compileVersion, FileType fileType)
        {
            XmlCode x = new XmlCode(false);
            x.OpenElement("Vasi");
            if (fileType == FileType.SDE)
                x.Include(base.Code(compileVersion, fileType));
            x.Attribute("end", End.ToString());
            x.Attribute("side", Side.ToString());
            x.Attribute("type", vasiType.ToString());
            x.Attribute("biasX", biasX.Value, biasX.Format);
            x.Attribute("biasZ", biasZ.Value, biasZ.Format);
            x.Attribute("spacing", spacing.Value, spacing.Format);
            x.CloseElement("pitch", pitch, "0.0##");
            return x.Output;
        }

        /// <summary>
        /// The layout after the base decode is a word id at 0, a dword size at 2, a word type at 6
        /// and single floats at 8, 12, 16 and 20, 24 bytes in all. A shorter array makes
        /// BitConverter throw.
        /// </summary>
        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);

            addOffset("id", 0, DataType.Word);
            addOffset("size", 2, DataType.DWord);
            addOffset("type", 6, DataType.Word);
            addOffset("biasX", 8, DataType.Float);
            addOffset("biasZ", 12, DataType.Float);
            addOffset("spacing", 16, DataType.Float);
            addOffset("pitch", 20, DataType.Float);

            // The sub-record id itself picks the location: the airport test's record 0x0B comes
            // out as end PRIMARY, side LEFT.
            location = (VasiLocation)bglID;
            vasiType = (VasiType)BitConverter.ToInt16(rawdata, 6);
            biasX.Bgl = BitConverter.ToSingle(rawdata, 8);
            biasZ.Bgl = BitConverter.ToSingle(rawdata, 12);
            spacing.Bgl = BitConverter.ToSingle(rawdata, 16);
            // Widening a float to double exposes float error: 3.1f becomes 3.0999999046325684, and
            // rounding to three places gives 3.1 back.
            pitch = Math.Round(BitConverter.ToSingle(rawdata, 20), 3);
            name = location.ToString() + " Vasi";
        }

        /// <summary>
        /// Attributes whose names start with sde are skipped, and any other name not listed throws.
        /// Enum.Parse throws on text that is neither a member name in matching case nor a number.
        /// </summary>
        public override void ReadXml(Xml data)
        {
            base.ReadXml(data);
            RunwayEnd end = RunwayEnd.NOT_SET;
            LeftRight side = LeftRight.NOT_SET;
            string attribute, val;

            for (int i = 0; i < xmlNode.NumAttributes; i++)
            {
                attribute = xmlNode.GetAttributeName(i);
                if (attribute.Substring(0, 3) == "sde")
                    continue;
                val = xmlNode.GetAttributeValue(i);
                switch (attribute)
                {
                    case "end":
                        end = (RunwayEnd)Enum.Parse(typeof(RunwayEnd), val);
                        break;
                    case "side":
                        side = (LeftRight)Enum.Parse(typeof(LeftRight), val);
                        break;
                    case "type":
                        vasiType = (VasiType)Enum.Parse(typeof(VasiType), val);
                        break;
                    case "biasX":
                        biasX.Xml = val;
                        break;
                    case "biasZ":
                        biasZ.Xml = val;
                        break;
                    case "spacing":
                        spacing.Xml = val;
                        break;
                    case "pitch":
                        pitch = double.Parse(val, System.Globalization.NumberFormatInfo.InvariantInfo);
                        break;
                    default:
                        throw new Exception("Unknown attribute " + attribute + " found");
                }
            }
            // end and side are joined into one name, so SECONDARY and RIGHT give SECONDARY_RIGHT.
            // A missing attribute stays NOT_SET, and the joined name must still parse as a
            // VasiLocation or this throws.
            location = (VasiLocation)Enum.Parse(typeof(VasiLocation), end.ToString() + "_" + side.ToString());
            name = location.ToString() + " Vasi";
        }

        [Category("Description")]
        public RunwayEnd End
        {
            // Only the two SECONDARY locations report SECONDARY, and only the two RIGHT ones
            // report RIGHT below; any other value gives PRIMARY and LEFT.
            get { return location == VasiLocation.SECONDARY_LEFT || location == VasiLocation.SECONDARY_RIGHT ? RunwayEnd.SECONDARY : RunwayEnd.PRIMARY; }
        }
        [Category("Description")]
        public LeftRight Side
        {
            get { return location == VasiLocation.PRIMARY_RIGHT || location == VasiLocation.SECONDARY_RIGHT ? LeftRight.RIGHT : LeftRight.LEFT; }
        }
    }
}
