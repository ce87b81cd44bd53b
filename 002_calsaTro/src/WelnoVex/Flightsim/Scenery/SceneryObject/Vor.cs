/*
 * Models a VOR or ILS navaid as a scenery object built in one of two ways: parsed from a binary
 * record or read from an XML node. Its properties can then be edited, and Code writes it back as
 * XML. Both constructors run the shared constructor helper, which fixes the object type, display
 * name, compiler setting and allowed child kinds before any data is read. The binary parser reads
 * a fixed 40-byte header, then walks size-prefixed sub-records holding localizer values, the name,
 * or nested GlideSlope and DME items. XML reading maps attributes onto the same fields and builds
 * children through ObjectFactory, and Code picks an Ils or Vor element by VorType and includes
 * each child item's own output.
 */
using System;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Types;
using System.ComponentModel;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.General;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    [Serializable]
    public class Vor : SceneryBase
    {

        #region Private Members

        private VorType vorType = VorType.UNKNOWN;
        FSVorFlags vorFlags = new FSVorFlags();
        private string end;
        private double width;
        /// <summary>
        /// Stored as the frequency times one million; the Frequency property divides and multiplies
        /// by that factor, so this default reads back as 108.0.
        /// </summary>
        private double frequency = 108000000;
        private FSDistance range = new FSDistance();
        private FSMagVar magVar = new FSMagVar();
        private FSIdent ident = new FSIdent(true);
        private FSRegion regionID = new FSRegion();
        private FSIdent airportID = new FSIdent(false);
        /// <summary>
        /// Set only by the binary parser, which also adds the same object to items; the same holds
        /// for dme.
        /// </summary>
        private SceneryElement.GlideSlope glideSlope;
        private SceneryElement.DME dme;
        private bool onAirport;
        private string vorName;
        private string runwayID;
        #endregion

        public Vor(string objectName, SceneryObjectType thisType, Byte[] rawdata,
                            int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName, thisType);
            // A raw array of zero or one byte skips parsing and leaves every field at its default.
            if (rawdata.Length > 1) Decompile(rawdata);
        }

          public Vor(string objectName, SceneryObjectType thisType, Chilkat.Xml xmlNode, SceneryBase parent)
        {
            this.parent = parent;
            constructor(objectName, thisType);
            ReadXml(xmlNode);

            }
        /// <summary>
        /// Shared set-up for both constructors: an Ils object type starts as VorType.ILS and any
        /// other as UNKNOWN, and an empty objectName falls back to the type's name, such as 'Ils'.
        /// </summary>
        private void constructor(string objectName, SceneryObjectType thisType)
        {
            type = thisType;
            if (type == SceneryObjectType.Ils) vorType = VorType.ILS;
            else vorType = VorType.UNKNOWN;
            if (objectName != string.Empty)
                name = objectName;
            else
                name = type.ToString();
            compiler = SceneryFile.FSCompiler.BGLComp;
            canCompile = true;
            // Must run after type is set, because loadChildren offers GlideSlope only for Ils
            // objects.
            loadChildren();
        }


        /// <summary>
        /// Registers the child kinds this object may hold, each with the numbers 0 and 1, and sets
        /// the order string used when they are listed.
        /// </summary>
        protected override void loadChildren()
        {
            base.loadChildren();
            children.Add(MetaDataFactory.New(SceneryObjectType.DME, 0, 1));
            children.Add(MetaDataFactory.New(SceneryObjectType.VisualModel, 0, 1));
            if (type == SceneryObjectType.Ils)
            {
                children.Add(MetaDataFactory.New(SceneryObjectType.GlideSlope, 0, 1));
            }
            treeOrder = "DME,GlideSlope,VisualModel";
        }

        /// <summary>
        /// Builds the XML text for this object: an ILS writes heading, end, width and backCourse,
        /// any other kind writes dme, dmeOnly, type and region instead, and both carry position,
        /// frequency, range, magvar, ident and name; the base output is included only for SDE
        /// files.
        /// </summary>
        public override string Code(FSVersion compileVersion, FileType fileType)
        {
            XmlCode xml = new XmlCode(false);
            if (VorType == VorType.ILS)
            {
                xml.OpenElement("Ils");
                if (fileType == FileType.SDE) xml.Include(base.Code(compileVersion, fileType));
                xml.Attribute("lat", latitude.Decimal,false);
                xml.Attribute("lon", longitude.Decimal,false);
                xml.Attribute("alt", altitude.Value,altitude.Format,false);
                xml.Attribute("heading", heading, false);
                // Converts the scaled field back to megahertz, e.g. 110300000 becomes 110.300 with
                // the '####.000' format.
                xml.Attribute("frequency", frequency / 1000000, "####.000", false);
                xml.Attribute("end", end, false);
                xml.Attribute("range", range.Value, range.Format, false);
                xml.Attribute("magvar", magVar.Degrees, false);
                xml.Attribute("ident", ident.ID,false);
                xml.Attribute("width", width,false);
                xml.Attribute("name", vorName, false);
                // backCourse is the last attribute and goes through CloseAttribute before child
                // items are appended, as name does for the Vor element.
                xml.CloseAttribute("backCourse", vorFlags.Backcourse);
                foreach (SceneryBase item in items)
                {
                    xml.Include(item.Code(compileVersion, fileType));
                }
                xml.CloseElement("Ils");
            }
            else
            {
                xml.OpenElement("Vor");
                if (fileType == FileType.SDE) xml.Include(base.Code(compileVersion, fileType));
                // The flag booleans are written as upper-case text, TRUE or FALSE.
                xml.Attribute("dme", vorFlags.DMEPresent.ToString().ToUpper(),false);
                xml.Attribute("dmeOnly", vorFlags.DMEOnly.ToString().ToUpper(),false);
                xml.Attribute("lat", latitude.Decimal,false);
                xml.Attribute("lon", longitude.Decimal,false);
                xml.Attribute("alt", altitude.Value, altitude.Format,false);
                xml.Attribute("type", VorType.ToString(),false);
                xml.Attribute("frequency", frequency / 1000000, "####.000",false);
                xml.Attribute("range", range.Value, range.Format,false);
                xml.Attribute("magvar", magVar.Degrees,false);
                xml.Attribute("region", regionID.ID, true);
                xml.Attribute("ident", ident.ID,false);
                xml.CloseAttribute("name", vorName);
                foreach (SceneryBase item in items)
                {
                    xml.Include(item.Code(compileVersion, fileType));
                }
                xml.CloseElement("Vor");
            }
            return xml.Output;
        }

        public override ObjectDraw Draw()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Header fields sit at fixed byte positions; sub-records follow from byte 40 until the end
        /// of the array.
        /// </summary>
        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);
            // Each entry records a header field's name, byte position and data type; bits 0, 2, 3,
            // 4 and 5 of byte 7 hold the flags, and the word at byte 36 packs the region in bits
            // 0-10 and the airport ident in bits 11-31.
            addOffset("id", 0, DataType.Word);
            addOffset("size", 2, DataType.DWord);
            addOffset("type", 6, DataType.Byte);
            addOffset("dmeOnly", 7, DataType.PackedByte, 0, 0);
            addOffset("backcourse", 7, DataType.PackedByte, 2, 2);
            addOffset("glideSlope", 7, DataType.PackedByte, 3, 3);
            addOffset("dme", 7, DataType.PackedByte, 4, 4);
            addOffset("nav", 7, DataType.PackedByte, 5, 5);
            addOffset("longitude", 8, DataType.DWord);
            addOffset("latitude", 12, DataType.DWord);
            addOffset("altitude", 16, DataType.DWord);
            addOffset("frequency", 20, DataType.DWord);
            addOffset("range", 24, DataType.Float);
            addOffset("magVar", 28, DataType.Float);
            addOffset("ident", 32, DataType.DWord);
            addOffset("region", 36, DataType.PackedDWord, 0, 10);
            addOffset("airportIdent", 36, DataType.PackedDWord, 11, 31);
            
            // Byte 6 selects the kind, and an ILS value also switches the object type to Ils so
            // Code and the runway logic below treat it as one.
            VorType = (VorType)rawdata[6];
            if (VorType == VorType.ILS)
            {
                type = SceneryObjectType.Ils;
            }
            vorFlags.Bgl = rawdata[7];
            longitude.Bgl = BitConverter.ToInt32(rawdata, 8);
            latitude.Bgl = BitConverter.ToInt32(rawdata, 12);
            altitude.Bgl = BitConverter.ToInt32(rawdata, 16);
            frequency =  BitConverter.ToInt32(rawdata, 20);
            range.Bgl = BitConverter.ToSingle(rawdata, 24);
            magVar.Bgl = BitConverter.ToSingle(rawdata, 28);
            ident.Bgl = BitConverter.ToUInt32(rawdata, 32);
            // The same four bytes are read twice, signed for the region and unsigned for the
            // airport ident, and BitMath.Unpack cuts each bit range out.
            int iTemp = BitConverter.ToInt32(rawdata, 36);
            regionID.Bgl = (int)BitMath.Unpack(iTemp, 0, 10);
            UInt32 uiTemp = BitConverter.ToUInt32(rawdata, 36);
            airportID.Bgl = BitMath.Unpack(uiTemp, 11, 31);

            int pointer = 40;

            // Each sub-record starts with a 2-byte id and a 4-byte size that counts those 6 bytes,
            // so after the header is read the pointer advances by size - 6; a name record of size
            // 14 read at 40 leaves the pointer at 46 and then at 54.
            do
            {
                Int16 subId = BitConverter.ToInt16(rawdata, pointer);
                pointer += sizeof(Int16);
                Int32 subSize = BitConverter.ToInt32(rawdata, pointer);
                pointer += sizeof(Int32);
                switch (subId)
                {
                    // The localizer body is a skipped 2-byte field followed by heading and width
                    // floats, so the pointer ends 10 bytes on; its offset entries use fixed
                    // positions 40 to 52, which match a localizer placed right after the header.
                    case 0x0014: //Locatiliser
                        addOffset("localizerId", 40, DataType.Word);
                        addOffset("localizerSize", 42, DataType.DWord);
                        addOffset("unknown", 46, DataType.Word);
                        addOffset("heading", 48, DataType.Float);
                        addOffset("width", 52, DataType.Float);
                        pointer += sizeof(UInt16);
                        heading = BitConverter.ToSingle(rawdata, pointer);
                        pointer += sizeof(Single);
                        width = (BitConverter.ToSingle(rawdata, pointer));
                        pointer += sizeof(Single);
                        break;
                    case 0x0015: //Glideslope
                        // The child receives a slice starting 6 bytes back so it includes the
                        // sub-record's own id and size, together with that slice's absolute
                        // position, offset + pointer - 6.
                        glideSlope = new GlideSlope("Glideslope", ByteArray.Get(rawdata, pointer-6, subSize), offset + pointer-6,this);
                        items.Add(glideSlope);
                        pointer += subSize - 6;
                        break;
                    case 0x0016: //DME
                        dme = new DME("DME", ByteArray.Get(rawdata, pointer-6, subSize), offset + pointer-6, this);
                        items.Add( dme);
                        pointer += subSize -6;
                        break;
                    case 0x0019: //name
                        // BitConverter.ToString gives hyphenated hex text of the name bytes, which
                        // ConvertBitString turns into the stored name; the length leaves out the 6
                        // header bytes.
                        vorName = BitConverter.ToString(rawdata, pointer, subSize - 6);
                        vorName = FSConvert.ConvertBitString(vorName, true);
                        addOffset("nameId", pointer - 6, DataType.Word);
                        addOffset("nameSize", pointer - 4, DataType.DWord);
                        addOffset("name", pointer, DataType.String, ByteArray.Get(rawdata,pointer,subSize-6));
                        pointer += subSize - 6;
                        break;
                    // This id is stepped over whole by its size without reading its contents.
                    case 0x0025:
                        pointer += subSize - 6;
                        break;
                    case 0x0017: //no idea
                        break;
                    case 0x0018: //no idea
                        break;

                }

            } while (pointer < rawdata.Length - 1);
            // The display name here is ident plus name, while ReadXml prefixes it with 'VOR '.
            name = ident.ID + " " + VorName;
            if (vorType == VorType.ILS)
            {
                // For an ILS the runway part is taken from the name with NthField and zero-padded:
                // '9' becomes '09' and '9L' becomes '09L', while '27' and '27R' stay as they are;
                // the airport ident is then put in front.
                string rwID = WelnoVex.General.Common.NthField(vorName, " ", 999);
                switch (rwID.Length)
                {
                    case 1:
                        rwID = "0" + rwID;
                        break;
                    case 2:
                        if (rwID[1] == 'L' || rwID[1] == 'C' || rwID[1] == 'R')
                            rwID = "0" + rwID;
                        break;
                }
                runwayID = airportID.ID + rwID;
            }
        }


        /// <summary>
        /// Fills the fields from an XML element: attributes whose names start with 'sde' are
        /// skipped, any attribute not listed throws, and each allowed child element is built
        /// through ObjectFactory and added to items.
        /// </summary>
        public override void ReadXml(Chilkat.Xml data)
        {
            base.ReadXml(data);
            int num = xmlNode.NumAttributes;
            string s, v;
            for (int i = 0; i < num; i++)
            {
                s = xmlNode.GetAttributeName(i);
                if (s.Substring(0, 3) == "sde") continue;
                v = xmlNode.GetAttributeValue(i);
            

                switch (s)
                {
                    case "nav":
                        vorFlags.NAV = FSConvert.ConvertStBool(v);
                        break;
                    case "dmeOnly":
                        vorFlags.DMEOnly = FSConvert.ConvertStBool(v);
                        break;
                    case "dme":
                        vorFlags.DMEPresent = FSConvert.ConvertStBool(v);
                        break;
                    case "backCourse":
                        vorFlags.Backcourse = FSConvert.ConvertStBool(v);
                        break;
                    case "lat":
                        latitude.Xml = v;
                        break;
                    case "lon":
                        longitude.Xml = v;
                        break;
                    case "alt":
                        altitude.Xml = v;
                        break;
                    case "heading":
                        heading = double.Parse(v, System.Globalization.NumberFormatInfo.InvariantInfo);
                        break;
                    case "type":
                        // Enum.Parse throws when the text is not a VorType name.
                        vorType = (VorType)Enum.Parse(typeof(VorType), v);
                        break;
                    case "frequency":
                        // Goes through the Frequency property, so a value outside 108 to 136.992
                        // throws while reading.
                        Frequency = double.Parse(v, System.Globalization.NumberFormatInfo.InvariantInfo);
                        break;
                    case "range":
                        range.Xml = v;
                        break;
                    case "magvar":
                        magVar.Degrees = double.Parse(v, System.Globalization.NumberFormatInfo.InvariantInfo);
                        break;
                    case "region":
                        regionID.ID = v;
                        break;
                    case "ident":
                        ident.ID = v;
                        break;
                    case "name":
                        vorName = v;
                        break;
                    case "end":
                        end = v;
                        break;
                    case "width":
                        // Unlike the other numbers, a width that fails to parse doesn't throw;
                        // TryParse then sets width to 0, and thousands separators are accepted.
                        double.TryParse(v, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.NumberFormatInfo.InvariantInfo, out width);
                        break;
                    default:
                        throw new Exception("Unknown attribute " + s + " found");
                }
            }
            name = "VOR " + ident.ID + " " + VorName;

            //load child objects
            num = xmlNode.NumChildren;
            // Holds the child just created; each case replaces it before it is added, and an
            // unexpected tag throws before anything is added for it.
            SceneryBase vor = new SceneryBase();
            for ( int i = 0; i < num; i++)
            {
                Chilkat.Xml child = xmlNode.GetChild(i);
                switch (child.Tag)
                {
                    case "Dme":
                        vor = SceneryFile.ObjectFactory.New("DME", child.Tag, child, this);
                        break;
                    case "VisualModel":
                        vor = SceneryFile.ObjectFactory.New("VisualModel", child.Tag, child, this);
                        break;
               
                    case "GlideSlope":
                        vor = SceneryFile.ObjectFactory.New("GlideSlope", child.Tag, child, this);
                        break;
                    default:
                        throw new Exception("Unexpected Type: " + child.Tag + " Encountered");
                }
                items.Add(vor);
            }
            
        }
        #region Properties

        /// <summary>
        /// Set only by the binary parser and only for ILS records; otherwise it stays null.
        /// </summary>
        [Browsable(false)]
        public string RunwayID
        {
            get
            {
                return runwayID;
            }
        }

        [ReadOnly(true), Category("Description")]
        public bool OnAirport
        {
            get
            {
                return onAirport;
            }
            set
            {
                onAirport = value;
            }
        }

        [Category("Description")]
        public string VorName
        {
            get
            {
                return vorName;
            }
            set
            {
                vorName = value;
            }
        }

        [Category("Description")]
        public VorType VorType
        {
            get
            {
                return vorType;
            }
            set
            {
                vorType = value;
            }
        }

        [Category("Location")]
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

        [Category("Location")]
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


        [Category("Location")]
        public double Altitude
        {
            get
            {
                return altitude.Value;
            }
            set
            {
                altitude.Value = value;
            }
        }

        [Category("Location")]
        public double MagVar
        {
            get
            {
                return magVar.Degrees;
            }
            set
            {
                magVar.Degrees = value;
            }
        }

        [Category("Description"), Description("Vor Frequency.  Must be between 108.0 and 136.992")]
        public double Frequency
        {
            get
            {
                return frequency / 1000000;
            }
            set
            {
                // The range check is on the megahertz value before scaling: 110.3 is stored as
                // 110300000, while 107.9 throws and leaves the previous value in place.
                if (value < 108 || value > 136.992)
                {
                    throw new Exception("Vor Frequency must be between 108.0 and 136.992");
                }

                frequency = value * 1000000;
            }
        }

        [Category("Description")]
        public double Range
        {
            get
            {
                return range.Value;
            }
            set
            {
                range.Value = value;
            }
        }

        [Category("Description")]
        public string Ident
        {
            get
            {
                return ident.ID;
            }
            set
            {
                ident.ID = value;
            }
        }

        [Category("Description")]
        public string RegionID
        {
            get
            {
                return regionID.ID;
            }
            set
            {
                regionID.ID = value;
            }
        }

        /// <summary>
        /// Read-only; filled only from the packed bits of a binary record.
        /// </summary>
        [Category("Description")]
        public string AirportID
        {
            get
            {
                return airportID.ID;
            }
        }

        [Browsable(false), Category("Description")]
        public GlideSlope Glideslope
        {
            get
            {
                return glideSlope;
            }
        }

        [Browsable(false), Category("Description")]
        public DME Dme
        {
            get
            {
                return dme;
            }
        }
        #endregion
        #region VOR Flag Properties
        /// <summary>
        /// These flag properties read and write the vorFlags value that the parser loads from byte
        /// 7 and ReadXml fills from attributes.
        /// </summary>
        public bool DmeOnly
        {
            get
            {
                return vorFlags.DMEOnly;
            }
            set
            {
                vorFlags.DMEOnly = value;
            }
        }

        public bool Backcourse
        {
            get
            {
                return vorFlags.Backcourse;
            }
            set
            {
                vorFlags.Backcourse = value;
            }
        }

        public bool GlideslopePresent
        {
            get
            {
                return vorFlags.GlideSlope;
            }
            set
            {
                vorFlags.GlideSlope = value;
            }
        }

        public bool DmePresent
        {
            get
            {
                return vorFlags.DMEPresent;
            }
            set
            {
                vorFlags.DMEPresent = value;
            }
        }

        public bool Nav
        {
            get
            {
                return vorFlags.NAV;
            }
            set
            {
                vorFlags.NAV = value;
            }
        }
        #endregion

        /// <summary>
        /// Written only in ILS output and filled only from the XML end attribute.
        /// </summary>
        [Category("Description")]
        public string End
        {
            get
            {
                return end;
            }
            set
            {
                end = value;
            }
        }
        /// <summary>
        /// Localizer width, read from the binary localizer sub-record or the XML width attribute
        /// and written only in ILS output.
        /// </summary>
        public double Width
        {
            get
            {
                return width;
            }
            set
            {
                width  =value;
            }
        }


    }
}
