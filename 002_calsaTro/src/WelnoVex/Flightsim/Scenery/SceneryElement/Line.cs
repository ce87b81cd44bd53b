using System;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Common;
using Chilkat;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
    public class Line : SceneryObject.SceneryBase
    {
        #region Constructors

        public Line(string objectName, byte[] rawdata, int offset, SceneryObject.SceneryBase parent) : base()
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);

            // Input of zero or one byte is not decoded, so the coordinates keep their default
            // values.
            if (rawdata.Length > 1)
            {
                Decompile(rawdata);
            }

        }

        public Line(string objectName, Chilkat.Xml xmlNode, SceneryObject.SceneryBase parent) : base()
        {
            this.parent = parent;
            constructor(objectName);
            ReadXml(xmlNode);
        }

        private void constructor(string objectName)
        {
            this.type = SceneryObjectType.Line;

            Constructor(objectName);

            compiler = SceneryFile.FSCompiler.BGLComp;
        }

        #endregion

        #region Codes
        public override string Code(FSVersion compileVersion, SceneryFile.FileType fileType)
        {

            // Line in Elements

            XmlCode xmlOutput = new XmlCode(false);

            xmlOutput.OpenElement("Line");

            // Base attributes are included only for SDE output; other file types get just lat and
            // lon.
            if (fileType == SceneryFile.FileType.SDE)
                xmlOutput.Include(base.Code(compileVersion, fileType));

            xmlOutput.Attribute("lat", latitude.Value, false);
            xmlOutput.CloseElement("lon",longitude.Value);

            return xmlOutput.Output;

        }
        #endregion

        #region Overriden
        public override SceneryObject.ObjectDraw Draw()
        {
            return base.Draw();

        }
        #endregion

        #region decompiling

        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata); // complete the preliminary work

            // The record is ten bytes: a type byte, an unused byte, then longitude at offset 2 and
            // latitude at offset 6, each a 32-bit integer passed to the Bgl setter. Longitude
            // comes first in the binary, the reverse of the XML order.
            addOffset("type", 0, DataType.Byte);
            addOffset("unused", 1, DataType.Byte);
            addOffset("longitude", 2, DataType.DWord);
            addOffset("latitude", 6, DataType.DWord);

            latitude.Bgl = BitConverter.ToInt32(rawdata, 6);
            longitude.Bgl = BitConverter.ToInt32(rawdata, 2);

        }

        public override void ReadXml(Xml data)
        {
            base.ReadXml(data);

            int numAttributes = xmlNode.NumAttributes;
            String attName, attVal;
            for (int pt = 0; pt < numAttributes; pt++)
            {
                attName = xmlNode.GetAttributeName(pt);
                // Names starting with sde are skipped here. Any name other than lat or lon throws,
                // so a new attribute added to Code needs a matching case here too.
                if (attName.Substring(0, 3) == "sde")
                    continue;
                attVal = xmlNode.GetAttributeValue(pt);
                switch (attName)
                {
                    case "lat":
                        latitude.Xml = attVal;
                        break;
                    case "lon":
                        longitude.Xml = attVal;
                        break;
                    default:
                        throw new Exception("Unknown attribute " + attName + " found");

                }
            }

        }
        #endregion

        #region Properties
        [System.ComponentModel.Category("Description")]
        public string Latitude
        {
            get
            {
               return latitude.Value;
            }
            set
            {
                latitude.Value = value;
            }
        }

        [System.ComponentModel.Category("Description")]
        public string Longitude
        {
            get
            {
                return longitude.Value;
            }
            set
            {
                longitude.Value = value;
            }
        }
        #endregion

    }
}
