using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using Designers=System.ComponentModel.Design.Serialization;

using Chilkat;

using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;


namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
    public class PolylinePoint : SceneryBase
    {
        public PolylinePoint(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            // Records of zero or one byte are not decoded.
            if (rawdata.Length > 1) Decompile(rawdata);
        }

        /// <summary>
        /// This constructor leaves offset unset.
        /// </summary>
        public PolylinePoint(string objectName, Xml xmlNode, SceneryBase parent)
        {
            this.parent = parent;
            constructor(objectName);
            ReadXml(xmlNode);
        }

        private void constructor(string objectName)
        {
            type = SceneryObjectType.PolylinePoint;
            Constructor(objectName);
            compiler = SceneryFile.FSCompiler.BGLComp;
        }

        // Output for CMP and BGL
        public override string Code(FSVersion compileVersion, SceneryFile.FileType fileType)
        {
            XmlCode code = new XmlCode(false);

            code.OpenElement("PolylinePoint");
            // Base element data is included only for SDE output, and it comes before the location
            // attributes.
            if (fileType == SceneryFile.FileType.SDE) code.Include(base.Code(compileVersion, fileType));
            code.Attribute("latitude", latitude.Value, false);
            code.Attribute("longitude", longitude.Value, false);
            // Altitude is written last through CloseElement, together with its format.
            code.CloseElement("altitude", altitude.Value, altitude.Format);

            return code.Output;
        }

        // Output for Drawing
        public override ObjectDraw Draw()
        {
            return base.Draw();
        }

        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);

            // Longitude comes before latitude in the binary record, although Code writes latitude
            // first.
            addOffset("longitude", 0, DataType.DWord);
            addOffset("latitude", 4, DataType.DWord);
            addOffset("altitude", 8, DataType.DWord);

            // Each Int32 is assigned through Bgl. The same coordinate fields then supply Code with
            // text through Value.
            longitude.Bgl = BitConverter.ToInt32(rawdata, 0);
            latitude.Bgl = BitConverter.ToInt32(rawdata, 4);
            altitude.Bgl = BitConverter.ToInt32(rawdata, 8);
        }

        public override void ReadXml(Xml data)
        {
            base.ReadXml(data);
            int count = xmlNode.NumAttributes;
            for (int c = 0; c < count; c++)
            {
                string attrName = xmlNode.GetAttributeName(c);
                // Attributes whose names begin with sde are skipped. Any attribute other than the
                // three coordinates throws and stops reading.
                if (attrName.Substring(0, 3) == "sde") continue;
                string attrValue = xmlNode.GetAttributeValue(c);

                switch (attrName)
                {
                    case "latitude":
                        latitude.Xml = attrValue;
                        break;
                    case "longitude":
                        longitude.Xml = attrValue;
                        break;
                    case "altitude":
                        altitude.Xml = attrValue;
                        break;
                    default:
                        throw new Exception("Unknown attribute " + attrName + " found");
                }
            }
        }

        #region Properties
        /// <summary>
        /// These properties read and write the coordinates through Value, so edits show up in the
        /// next Code output.
        /// </summary>
        [CategoryAttribute("Location")]
        public string Latitude
        {
            get { return latitude.Value; }
            set { latitude.Value = value; }
        }
        [CategoryAttribute("Location")]
        public string Longitude
        {
            get { return longitude.Value; }
            set { longitude.Value = value; }
        }
        [CategoryAttribute("Location")]
        public double Altitude
        {
            get { return altitude.Value; }
            set { altitude.Value = value; }
        }
        #endregion

    }
}
