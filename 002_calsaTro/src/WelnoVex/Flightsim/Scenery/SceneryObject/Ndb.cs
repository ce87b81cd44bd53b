using System;
using System.Windows.Forms;
using Common=WelnoVex.Flightsim.Common;
using BitMath=WelnoVex.General.BitMath;
using Enumeration=WelnoVex.Flightsim.Enumerations;
using FSType=WelnoVex.Flightsim.Types;
using ChilkatLib=Chilkat;
using XmlLib=System.Xml;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    public class Ndb : SceneryBase
    {
        private Enumeration.NDBType ndbType;
        /// <summary>
        /// Stored in thousandths of the displayed value; for example, 350.5 is held as 350500.
        /// </summary>
        private int frequency;
        private Types.FSDistance range = new Types.FSDistance();
        private Types.FSMagVar magvar = new Types.FSMagVar();
        /// <summary>
        /// Filled from the dword at byte 32 of a binary record or from the ident attribute.
        /// </summary>
        private FSType.FSIdent ndbIdent = new FSType.FSIdent(true);
        private FSType.FSRegion regionIdent = new FSType.FSRegion();
        /// <summary>
        /// Set only from bits 11–31 of the packed dword at byte 36. The Airport property has no
        /// setter, and ReadXml has no attribute for it.
        /// </summary>
        private FSType.FSIdent airportIdent = new FSType.FSIdent(false);
        /// <summary>
        /// Stays empty when neither a name record nor a name attribute was read. Both loading paths
        /// use it to build the display name.
        /// </summary>
        private string ndbName = string.Empty;
        private bool onAirport = false;

        /// <summary>
        /// Decodes only when rawdata has more than one byte. Otherwise the fields keep their
        /// initial values and the name stays as the constructor helper set it.
        /// </summary>
        public Ndb(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            this.constructor(objectName);
            if (rawdata.Length > 1) this.Decompile(rawdata);
        }

        public Ndb(string objectName, ChilkatLib.Xml xmlNode, SceneryBase parent)
        {
            this.parent = parent;
            this.constructor(objectName);
            this.ReadXml(xmlNode);
        }

        /// <summary>
        /// Sets canCompile and calls loadChildren, so the VisualModel child slot exists on both
        /// construction paths before any data is read.
        /// </summary>
        private void constructor(string objectName)
        {
            this.type = Enumeration.SceneryObjectType.Ndb;
            if (objectName != string.Empty) this.name = objectName;
            else this.name = this.type.ToString();
            this.compiler = Flightsim.Scenery.SceneryFile.FSCompiler.BGLComp;
            this.canCompile = true;
            this.loadChildren();
        }

        /// <summary>
        /// Builds the base child list first, then adds a VisualModel entry through MetaDataFactory
        /// and sets treeOrder to that single type.
        /// </summary>
        protected override void loadChildren()
        {
            base.loadChildren();
            this.children.Add(Common.MetaDataFactory.New(Enumeration.SceneryObjectType.VisualModel, 0, 1));
            this.treeOrder = "VisualModel";
        }

        /// <summary>
        /// This element has content. CloseAttribute ends the opening tag after name, each child in
        /// items then adds its own code, and CloseElement writes the closing Ndb tag. Base code is
        /// merged in only for SDE files.
        /// </summary>
        public override string Code(Enumeration.FSVersion compileVersion, Scenery.SceneryFile.FileType fileType)
        {
            Flightsim.Common.XmlCode code = new Common.XmlCode(false);

            code.OpenElement("Ndb");
            if (fileType == Flightsim.Scenery.SceneryFile.FileType.SDE) code.Include(base.Code(compileVersion, fileType));

            code.Attribute("lat", this.latitude.Decimal, false);
            code.Attribute("lon", this.longitude.Decimal, false);
            code.Attribute("alt", this.altitude.Value, this.altitude.Format, false);
            code.Attribute("type", this.ndbType.ToString(), false);
            // Converts the stored thousandths back: 350500 becomes 350.5, which the "0000.00"
            // format writes as 0350.50.
            code.Attribute("frequency", this.frequency / 1000.0, "0000.00", false);
            code.Attribute("range", this.range.Value, this.range.Format, true);
            code.Attribute("magvar", this.magvar.Degrees, false);
            code.Attribute("region", this.Region, true);
            code.Attribute("ident", this.ndbIdent.ID, false);
            code.CloseAttribute("name", this.ndbName);

            foreach (SceneryBase child in items)
            {
                code.Include(child.Code(compileVersion, fileType));
            }

            code.CloseElement("Ndb");

            return code.Output;
        }

        public override ObjectDraw Draw()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Record layout: word id at 0, dword size at 2, word type at 6 and dword frequency at 8.
        /// Longitude, latitude and altitude are dwords at 12, 16 and 20. Range and magnetic
        /// variation are floats at 24 and 28, the ident dword sits at 32 and a packed dword at 36.
        /// That makes rawdata at least 40 bytes long, with an optional name record after it at 40.
        /// </summary>
        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);
            this.addOffset("id", 0, Enumeration.DataType.Word);
            this.addOffset("size", 2, Enumeration.DataType.DWord);
            this.addOffset("type", 6, Enumeration.DataType.Word);
            this.addOffset("frequency", 8, Enumeration.DataType.DWord);
            this.addOffset("longitude", 12, Enumeration.DataType.DWord);
            this.addOffset("latitude", 16, Enumeration.DataType.DWord);
            this.addOffset("altitude", 20, Enumeration.DataType.DWord);
            this.addOffset("range", 24, Enumeration.DataType.Float);
            this.addOffset("magVar", 28, Enumeration.DataType.Float);
            this.addOffset("ident", 32, Enumeration.DataType.DWord);
            this.addOffset("region", 36, Enumeration.DataType.PackedDWord, 0, 10);
            this.addOffset("airportIdent", 36, Enumeration.DataType.PackedDWord, 11, 31);


            int id = BitConverter.ToInt16(rawdata, 0);
            int size = BitConverter.ToInt32(rawdata, 2);
            this.ndbType = (Enumeration.NDBType)BitConverter.ToInt16(rawdata, 6);
            this.frequency = BitConverter.ToInt32(rawdata, 8);
            this.longitude.Bgl = BitConverter.ToInt32(rawdata, 12);
            this.latitude.Bgl = BitConverter.ToInt32(rawdata, 16);
            this.altitude.Bgl = BitConverter.ToInt32(rawdata, 20);
            this.range.Bgl = BitConverter.ToSingle(rawdata, 24);
            this.magvar.Bgl = BitConverter.ToSingle(rawdata, 28);
            this.ndbIdent.Bgl = BitConverter.ToUInt32(rawdata, 32);
            // The dword at 36 carries two values: bits 0–10 hold the region and bits 11–31 the
            // airport ident, matching the PackedDWord ranges registered above.
            uint packedID = BitConverter.ToUInt32(rawdata, 36);
            this.regionIdent.Bgl = (int)BitMath.Unpack(packedID, 0, 10);
            this.airportIdent.Bgl = BitMath.Unpack(packedID, 11, 31);


            // A word equal to 25 at offset 40 marks a trailing name record, and reading that word
            // needs at least 42 bytes. Without the marker, ndbName and the name set by the
            // constructor helper are left unchanged.
            if (BitConverter.ToUInt16(rawdata, 40) == 25)
            {
                this.addOffset("nameId", 40, Enumeration.DataType.Word);
                this.addOffset("nameSize", 42, Enumeration.DataType.DWord);
                // The record's size field counts its own 6-byte header (a 2-byte id plus a 4-byte
                // size). The string length is therefore size minus 6; for example, a size of 14
                // gives 8 name bytes starting at offset 46.
                int nameSize = BitConverter.ToInt32(rawdata, 42) - 6;
                this.addOffset("name", 46, Enumeration.DataType.String, Common.ByteArray.Get(rawdata, 46, nameSize));

                // BitConverter.ToString renders the bytes as hyphen-separated hex pairs.
                // FSConvert.ConvertBitString then converts them, and its result is kept as
                // ndbName.
                this.ndbName = BitConverter.ToString(rawdata, 46, nameSize);
                this.ndbName = Common.FSConvert.ConvertBitString(this.ndbName, true);
                this.name = "NDB " + this.ndbIdent.ID + " " + this.ndbName;
            }

        }

        /// <summary>
        /// Reads this.xmlNode after base.ReadXml. Sde-prefixed names are skipped, and any attribute
        /// not listed below throws.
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
                if (theAttribute.Substring(0,3) == "sde") continue;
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
                    case "type":
                        this.ndbType = (Enumeration.NDBType)Enum.Parse(typeof(Enumeration.NDBType), value);
                        break;
                    case "frequency":
                        // Goes through the Frequency setter, so the text "350.5" becomes the
                        // stored integer 350500. The invariant culture fixes the dot as the
                        // decimal separator.
                        this.Frequency = double.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
                        break;
                    case "range":
                        this.range.Xml = value;
                        break;
                    case "magvar":
                        this.magvar.Degrees = double.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
                        break;
                    case "region":
                        this.regionIdent.ID = value;
                        break;
                    case "ident":
                        this.ndbIdent.ID = value;
                        break;
                    case "name":
                        this.ndbName = value;
                        break;
                    default:
                        throw new Exception("Unknown attribute " + theAttribute + " found");
                }
            }

            // Without a name attribute, the display name is just "NDB " with a trailing space, and
            // the ident is left out.
            if (this.ndbName != string.Empty) this.name = "NDB " + this.ndbIdent.ID + " " + this.ndbName ;
            else this.name = "NDB ";

        }

        [global::System.ComponentModel.Category("Description")]
        public Enumeration.NDBType NdbType
        {
            get { return ndbType; }
            set { ndbType = value; }
        }

        [global::System.ComponentModel.Category("Description")]
        public double Frequency
        {
            get { return frequency / 1000.0; }
            // Rounds to the nearest whole thousandth before the cast, so 350.5004 is stored as
            // 350500 rather than being truncated from a float product.
            set { frequency = (int)Math.Round(value * 1000); }
        }

        [global::System.ComponentModel.Category("Location")]
        public string Longitude
        {
            get { return this.longitude.Value; }
            set { this.longitude.Value = value; }
        }

        [global::System.ComponentModel.Category("Location")]
        public string Latitude
        {
            get { return this.latitude.Value; }
            set { this.latitude.Value = value; }
        }

        [global::System.ComponentModel.Category("Location")]
        public double Altitude
        {
            get { return this.altitude.Value; }
            set { this.altitude.Value = value; }
        }

        [global::System.ComponentModel.Category("Description")]
        public double Range
        {
            get { return range.Value; }
            set { range.Value = value; }
        }

        [global::System.ComponentModel.Category("Location")]
        public double MagVar
        {
            get { return magvar.Degrees; }
            set { magvar.Degrees = value; }
        }

        [global::System.ComponentModel.Category("Description")]
        public string Ident
        {
            get { return ndbIdent.ID; }
            set { ndbIdent.ID = value; }
        }

        [global::System.ComponentModel.Category("Description")]
        public string Region
        {
            get { return regionIdent.ID; }
            set { regionIdent.ID = value; }
        }

        /// <summary>
        /// Read-only; its value comes only from a decoded binary record.
        /// </summary>
        [global::System.ComponentModel.Category("Location")]
        public string Airport
        {
            get { return airportIdent.ID; }
        }

        [global::System.ComponentModel.Category("Description")]
        public string NdbName
        {
            get{return this.ndbName;}
            set{this.ndbName = value;}
        }

        [global::System.ComponentModel.Browsable(false)]
        public bool OnAirport
        {
            get{return this.onAirport;}
            set{this.onAirport = value;}
        }

    }
}
