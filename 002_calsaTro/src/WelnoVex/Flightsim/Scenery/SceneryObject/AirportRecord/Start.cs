using System;
using Common=WelnoVex.Flightsim.Common;
using Enumeration = WelnoVex.Flightsim.Enumerations;
using ChilkatLib = Chilkat;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
    [Serializable]
	public class Start : SceneryBase
	{
        /// <summary>
        /// Written to XML with its first character dropped when its numeric value is below 37; see
        /// Code.
        /// </summary>
        private Enumeration.RunwayNumber runwayNumber;
		private Enumeration.RunwayDesignator runwayDesignator;
		/// <summary>
		/// Selects the naming rule in setName: RUNWAY starts are named after the runway number, all
		/// other types after the type itself.
		/// </summary>
		private Enumeration.StartType startType;

        /// <summary>
        /// Decodes only when rawdata has more than one byte. A shorter array leaves the enum fields
        /// at their zero values and keeps the name set by the constructor helper.
        /// </summary>
        public Start(string objectName, byte[] rawdata, int offset, SceneryBase parent)
		{
            this.parent = parent;
            this.offset = offset;
            this.constructor(objectName);
            if (rawdata.Length > 1) this.Decompile(rawdata);
		}

        public Start(string objectName, ChilkatLib.Xml xmlNode, SceneryBase parent)
        {
            this.parent = parent;
            this.constructor(objectName);
            this.ReadXml(xmlNode);
        }

        private void constructor(string objectName)
        {
            this.type = Enumeration.SceneryObjectType.Start;
            if (objectName != string.Empty) this.name = objectName;
            else this.name = this.type.ToString();
            this.compiler = Flightsim.Scenery.SceneryFile.FSCompiler.BGLComp;

        }

        /// <summary>
        /// The properties expose latitude.Value, but lat and lon are written here from the Decimal
        /// form. Altitude is written with its own Format string. Base code is merged in only for
        /// SDE files.
        /// </summary>
        public override string Code(Enumeration.FSVersion compileVersion, Scenery.SceneryFile.FileType fileType)
        {
            Flightsim.Common.XmlCode code = new Common.XmlCode(false);

            code.OpenElement("Start");
            if (fileType == Flightsim.Scenery.SceneryFile.FileType.SDE) code.Include(base.Code(compileVersion, fileType));

            code.Attribute("type", this.startType.ToString(), false);
            code.Attribute("lat", this.latitude.Decimal, false);
            code.Attribute("lon", this.longitude.Decimal, false);
            code.Attribute("alt", this.altitude.Value, this.altitude.Format, false);
            code.Attribute("heading", this.heading, false);

            // Runway numbers with a numeric value below 37 lose the first character of their enum
            // name before writing. Values of 37 and above are written by their full name. The
            // designator is then written as the last attribute and closes the element.
            if ((int)this.runwayNumber < 37)
            {
                code.Attribute("number", this.runwayNumber.ToString().Substring(1), false);
            }
            else
            {
                code.Attribute("number", this.runwayNumber.ToString(), false);
            }

            code.CloseElement("designator", this.runwayDesignator.ToString());

            return code.Output;
        }

        public override ObjectDraw Draw()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Record layout: word id at 0, dword size at 2, runway number byte at 6 and a packed byte
        /// at 7. Longitude, latitude and altitude are dwords at 8, 12 and 16, and heading is a
        /// float at 20, so rawdata needs at least 24 bytes. The addOffset calls register these
        /// positions, and the assignments below decode them.
        /// </summary>
        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);
            this.addOffset("id", 0, Enumeration.DataType.Word);
            this.addOffset("size", 2, Enumeration.DataType.DWord);
            this.addOffset("runwayNumber", 6, Enumeration.DataType.Byte);
            this.addOffset("runwayDesignator", 7, Enumeration.DataType.PackedByte, 0, 3);
            this.addOffset("startType", 7, Enumeration.DataType.PackedByte, 4, 7);
            this.addOffset("longitude", 8, Enumeration.DataType.DWord);
            this.addOffset("latitude", 12, Enumeration.DataType.DWord);
            this.addOffset("altitude", 16, Enumeration.DataType.DWord);
            this.addOffset("heading", 20, Enumeration.DataType.Float);


            this.runwayNumber = (Enumeration.RunwayNumber)rawdata[6];
            // Byte 7 holds two values: bits 0–3 give the designator and bits 4–7 the start type,
            // matching the PackedByte ranges registered above.
            byte tempByte = rawdata[7];
            this.runwayDesignator = (Enumeration.RunwayDesignator)General.BitMath.Unpack(tempByte, 0, 3);
            this.startType = (Enumeration.StartType)General.BitMath.Unpack(tempByte, 4, 7);
            this.longitude.Bgl = BitConverter.ToInt32(rawdata, 8);
            this.latitude.Bgl = BitConverter.ToInt32(rawdata, 12);
            this.altitude.Bgl = BitConverter.ToInt32(rawdata, 16);
            // Heading is stored as a 4-byte float and widened to double.
            this.heading = BitConverter.ToSingle(rawdata, 20);

            // Runs only after startType and runwayNumber are set, because the name depends on
            // both.
            this.setName();
        }

        /// <summary>
        /// Reads this.xmlNode after base.ReadXml. Sde-prefixed names are skipped, and any attribute
        /// not listed below throws. For the enum attributes, Enum.Parse needs an exact,
        /// case-sensitive member name or a numeric string; a numeric string gives the member with
        /// that underlying value.
        /// </summary>
        public override void ReadXml(ChilkatLib.Xml data)
        {
            base.ReadXml(data);

            int attributeCount = this.xmlNode.NumAttributes;
            string theAttribute;
            string value;
            for (int i = 0; i < attributeCount; i++)
            {
                theAttribute = this.xmlNode.GetAttributeName(i);
                if (theAttribute.Substring(0, 3) == "sde") continue;
                value = this.xmlNode.GetAttributeValue(i);
                switch (theAttribute)
                {
                    case "lat":
                        this.latitude.Xml = value;
                        break;
                    case "lon":
                        this.longitude.Xml = value;
                        break;
                    case "alt":
                        this.altitude.Xml = value;
                        break;
                    case "heading":
                        // Parsed with the invariant culture, so a dot is the decimal separator
                        // whatever the machine's locale.
                        this.heading = double.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
                        break;
                    case "number":
                        this.runwayNumber = (Enumeration.RunwayNumber)Enum.Parse(typeof(Enumeration.RunwayNumber), value);
                        break;
                    case "designator":
                        this.runwayDesignator = (Enumeration.RunwayDesignator)Enum.Parse(typeof(Enumeration.RunwayDesignator), value);
                        break;
                    case "type":
                        this.startType = (Enumeration.StartType)Enum.Parse(typeof(Enumeration.StartType), value);
                        break;
                    default:
                        throw new Exception("Unknown attribute " + theAttribute + " found");
                }
            }
            // Re-derives the name from the values just read, replacing the one the constructor
            // helper set.
            this.setName();
        }


        /// <summary>
        /// Example: a RUNWAY start is named "Start " followed by the runway number's enum name. Any
        /// other start type gives "Start " followed by the type's name.
        /// </summary>
        private void setName()
        {
            switch (this.startType)
            {
                case Enumeration.StartType.RUNWAY:
                    this.name = "Start " + this.runwayNumber.ToString();
                    break;
                default:
                    this.name = "Start " + this.startType.ToString();
                    break;
            }
        }


        [global::System.ComponentModel.Category("Description")]
        public Enumeration.RunwayNumber RunwayNumber
        {
            get{return this.runwayNumber;}
            set{this.runwayNumber = value;}
        }


        [global::System.ComponentModel.Category("Description")]
        public Enumeration.StartType StartType
        {
            get{return this.startType;}
            set{this.startType = value;}
        }


        [global::System.ComponentModel.Category("Description")]
        public Enumeration.RunwayDesignator RunwayDesignator
        {
            get{return this.runwayDesignator;}
            set{this.runwayDesignator = value;}
        }
        

        [global::System.ComponentModel.Category("Location")]
        public string Latitude
        {
            get { return this.latitude.Value; }
            set { this.latitude.Value = value; }
        }

        [global::System.ComponentModel.Category("Location")]
        public string Longitude
        {
            get { return this.longitude.Value; }
            set { this.longitude.Value = value; }
        }

        [global::System.ComponentModel.Category("Location")]
        public double Altitude
        {
            get { return this.altitude.Value; }
            set { this.altitude.Value = value; }
        }


        [global::System.ComponentModel.Category("Description")]
        public double Heading
        {
            get{return this.heading;}
            set{this.heading = value;}
        }


	}
}
