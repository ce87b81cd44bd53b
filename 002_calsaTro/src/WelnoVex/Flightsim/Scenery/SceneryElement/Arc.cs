using System;
using System.Windows.Forms;
using Common=WelnoVex.Flightsim.Common;
using SceneryObject=WelnoVex.Flightsim.Scenery.SceneryObject;
using Enum=WelnoVex.Flightsim.Enumerations;
using ChilkatLib=Chilkat;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
    public class Arc : SceneryObject.SceneryBase
    {

        /// <summary>
        /// Round-trips through the type attribute as its Rotation enum member name.
        /// </summary>
        private Enum.Rotation rotationType;
        private int index;

        public Arc(string objectName, byte[] rawdata, int offset, SceneryObject.SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            this.constructor(objectName);
            if (rawdata.Length > 1) this.Decompile(rawdata);
        }

        /// <summary>
        /// XML path: no offset is set, because every value comes from the node's attributes.
        /// </summary>
        public Arc(string objectName, ChilkatLib.Xml xmlNode, SceneryObject.SceneryBase parent)
        {
            this.parent = parent;
            this.constructor(objectName);
            this.ReadXml(xmlNode);
        }

        /// <summary>
        /// Shared setup for both constructors. The type is assigned before base.Constructor runs,
        /// and the compiler is fixed to BGLComp.
        /// </summary>
        private void constructor(string objectName)
        {
            this.type = Enum.SceneryObjectType.Arc;
            base.Constructor( objectName );
            this.compiler = Flightsim.Scenery.SceneryFile.FSCompiler.BGLComp;
        }

        /// <summary>
        /// Writes latitude and longitude from their Value strings. The base object's own code is
        /// merged in only for SDE files, so other file types get just type, index, lat and lon. The
        /// two-argument CloseElement writes lon as the last attribute and ends the element.
        /// </summary>
        public override string Code(Enum.FSVersion compileVersion, Scenery.SceneryFile.FileType fileType)
        {
            Flightsim.Common.XmlCode code = new Common.XmlCode(false);

            code.OpenElement("Arc");
            if (fileType == Flightsim.Scenery.SceneryFile.FileType.SDE) code.Include(base.Code(compileVersion, fileType));

            code.Attribute("type", this.rotationType.ToString(), false);
            code.Attribute("index", this.index, false);
            code.Attribute("lat", this.latitude.Value, false);
            code.CloseElement("lon", this.longitude.Value);

            return code.Output;
        }

        public override SceneryObject.ObjectDraw Draw()
        {
            return base.Draw();
        }

        /// <summary>
        /// Record layout: byte 0 is type, byte 1 is index, longitude is the DWord at bytes 2–5 and
        /// latitude the DWord at 6–9, so rawdata needs at least 10 bytes. Each addOffset call
        /// registers a field's position and size. Only the two coordinates are decoded here,
        /// through their Bgl setters.
        /// </summary>
        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);

            this.addOffset("type", 0, Enum.DataType.Byte);
            this.addOffset("index", 1, Enum.DataType.Byte);
            this.addOffset("longitude", 2, Enum.DataType.DWord);
            this.addOffset("latitude", 6, Enum.DataType.DWord);

            this.longitude.Bgl = BitConverter.ToInt32(rawdata, 2);
            this.latitude.Bgl = BitConverter.ToInt32(rawdata, 6);

        }

        /// <summary>
        /// Attributes are read from this.xmlNode after base.ReadXml has run. Names starting with
        /// sde are skipped, and any other name outside type, index, lat and lon throws.
        /// </summary>
        public override void ReadXml(ChilkatLib.Xml data)
        {
            base.ReadXml(data);

            int attributeCount = this.xmlNode.NumAttributes;
            string attributeName;
            string attributeValue;
            for (int i = 0; i < attributeCount; i++)
            {
                attributeName = this.xmlNode.GetAttributeName(i);
                if (attributeName.Substring(0, 3) == "sde") continue;
                attributeValue = this.xmlNode.GetAttributeValue(i);
                switch (attributeName)
                {
                    case "type":
                        // Enum.Parse is case-sensitive here and throws ArgumentException for text
                        // that is neither a Rotation member name nor a number.
                        this.rotationType = (Enum.Rotation)System.Enum.Parse(typeof(Enum.Rotation), attributeValue);
                        break;
                    case "index":
                        // int.Parse uses the current culture and throws FormatException on
                        // non-numeric text.
                        this.index = int.Parse(attributeValue);
                        break;
                    case "lat":
                        this.latitude.Xml = attributeValue;
                        break;
                    case "lon":
                        this.longitude.Xml = attributeValue;
                        break;
                    default:
                        throw new Exception("Unknown attribute " + attributeName + " found");
                }
            }
        }

        [global::System.ComponentModel.Category("Description")]
        public int Index
        {
            get { return this.index; }
            set { this.index = value; }
        }

        [global::System.ComponentModel.Category("Description")]
        public string Latitude
        {
            get { return this.latitude.Value; }
            set { this.latitude.Value = value; }
        }

        [global::System.ComponentModel.Category("Description")]
        public string Longitude
        {
            get { return this.longitude.Value; }
            set { this.longitude.Value = value; }
        }

        public Flightsim.Enumerations.Rotation Rotation
        {
            get { return this.rotationType; }
            set { this.rotationType = value; }
        }

    }
}
