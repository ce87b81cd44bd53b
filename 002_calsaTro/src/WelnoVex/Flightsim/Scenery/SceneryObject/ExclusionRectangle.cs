using System;
using System.ComponentModel;
using Chilkat;
using WelnoVex.General;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    /// <summary>
    /// Marked serializable, so all its fields take part in serialization; the coordinate field
    /// types must also be serializable for that to succeed.
    /// </summary>
    [Serializable()]
    public class ExclusionRectangle : SceneryBase
    {
        /// <summary>
        /// In both Code and ReadXml, the NW corner supplies the maximum latitude and the minimum
        /// longitude, and the SE corner supplies the minimum latitude and the maximum longitude.
        /// </summary>
        private FSLatitude latNW = new FSLatitude();
        private FSLongitude lonNW = new FSLongitude();
        private FSLatitude latSE = new FSLatitude();
        private FSLongitude lonSE = new FSLongitude();

        /// <summary>
        /// When excludeAll is true, Code writes only that flag and leaves the per-category flags
        /// out of the output, although their values stay in memory.
        /// </summary>
        private bool excludeAll = false;
        private bool excludeBeacons = false;
        private bool excludeEffects = false;
        private bool excludeExtrusionBridges = false;
        private bool excludeGenericBuildings = false;
        private bool excludeLibraryObjects = false;
        private bool excludeTaxiwaySigns = false;
        private bool excludeTriggers = false;
        private bool excludeWindsocks = false;

        public ExclusionRectangle(string objectName, Byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);

            if (rawdata.Length > 1)
                this.Decompile(rawdata);
        }

        /// <summary>
        /// Unlike the binary constructor, this one does not set offset, so offset keeps whatever
        /// value the base class gives it.
        /// </summary>
        public ExclusionRectangle(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
        {
            this.parent = parent;
            constructor(objectName);
            this.ReadXml(xmlNode);
        }

        /// <summary>
        /// A null objectName is not equal to string.Empty, so null is stored as the name. Only an
        /// empty string falls back to the type name, ExclusionRectangle.
        /// </summary>
        private void constructor(string objectName)
        {
            this.type = SceneryObjectType.ExclusionRectangle;
            if (objectName != string.Empty)
                this.name = objectName;
            else
                this.name = this.type.ToString();

            compiler = FSCompiler.BGLComp;
            this.canCompile = true;

        }

        /// <summary>
        /// For an SDE target, the base class's own Code output is included right after the element
        /// is opened, ahead of the corner attributes.
        /// </summary>
        public override string Code(FSVersion compileVersion, FileType fileType)
        {
            XmlCode code = new XmlCode(false);
            code.OpenElement("ExclusionRectangle");
            if (fileType == FileType.SDE)
                code.Include(base.Code(compileVersion, fileType));

            // Minimum latitude comes from the SE corner and minimum longitude from the NW corner.
            // ReadXml uses the same mapping, so changing one side means changing the other.
            code.Attribute("latitudeMinimum", this.latSE.Decimal, false);
            code.Attribute("latitudeMaximum", this.latNW.Decimal, false);
            code.Attribute("longitudeMinimum", this.lonNW.Decimal, false);
            code.Attribute("longitudeMaximum", this.lonSE.Decimal, false);
            // In both branches the last attribute goes to CloseElement instead of Attribute. With
            // excludeAll set, the element carries only the four corners and excludeAllObjects.
            if (excludeAll)
                code.CloseElement("excludeAllObjects", excludeAll);
            else
            {
                code.Attribute("excludeAllObjects", excludeAll, false);
                code.Attribute("excludeBeaconObjects", excludeBeacons, false);
                code.Attribute("excludeEffectObjects", excludeEffects, false);
                code.Attribute("excludeExtrusionBridgeObjects", excludeExtrusionBridges, false);
                code.Attribute("excludeGenericBuildingObjects", excludeGenericBuildings, false);
                code.Attribute("excludeLibraryObjects", excludeLibraryObjects, false);
                code.Attribute("excludeTaxiwaySignObjects", excludeTaxiwaySigns, false);
                code.Attribute("excludeTriggerObjects", excludeTriggers, false);
                code.CloseElement("excludeWindsockObjects", excludeWindsocks);

            }

            return code.Output;
        }

        public override ObjectDraw Draw()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Reads a fixed 20-byte layout: a 16-bit flag word at offset 0, a word at offset 2 that is
        /// registered but never read, then four 32-bit coordinates. The addOffset calls only
        /// register field names, offsets and types with the base class; the values themselves are
        /// read further down.
        /// </summary>
        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);
            addOffset("excludeAll", 0, DataType.Word);
            addOffset("excludeBeacons", 0, DataType.PackedWord, 4, 4);
            addOffset("excludeEffects", 0, DataType.PackedWord, 5, 5);
            addOffset("excludeGenBuildings", 0, DataType.PackedWord, 6, 6);
            addOffset("excludeLibraryObjects", 0, DataType.PackedWord, 7, 7);
            addOffset("excludeTaxisigns", 0, DataType.PackedWord, 8, 8);
            addOffset("excludeTriggers", 0, DataType.PackedWord, 9, 9);
            addOffset("excludeWindsocks", 0, DataType.PackedWord, 10, 10);
            addOffset("excludeExtrBridges", 0, DataType.PackedWord, 11, 11);
            addOffset("unused", 2, DataType.Word);
            addOffset("nwLongitude", 4, DataType.DWord);
            addOffset("nwLatitude", 8, DataType.DWord);
            addOffset("seLongitude", 12, DataType.DWord);
            addOffset("seLatitude", 16, DataType.DWord);

            // Only a flag word of exactly 8 sets excludeAll and skips the per-category bits. Any
            // other value, including 8 combined with other bits such as 0x0108, takes the
            // per-category branch and leaves excludeAll unchanged.
            ushort flags = BitConverter.ToUInt16(rawdata, 0);
            if (flags == 8)
                excludeAll = true;
            else
            {
                // Categories are read with Flags.Get at indices 8 through 14, beacons first and
                // windsocks last.
                Flags exFlags = new Flags();
                excludeBeacons = exFlags.Get(flags, 8);
                excludeEffects = exFlags.Get(flags, 9);
                excludeGenericBuildings = exFlags.Get(flags, 10);
                excludeLibraryObjects = exFlags.Get(flags, 11);
                excludeTaxiwaySigns = exFlags.Get(flags, 12);
                excludeTriggers = exFlags.Get(flags, 13);
                excludeWindsocks = exFlags.Get(flags, 14);
            }

            // Each corner is stored longitude first, then latitude. The raw Int32 values are
            // handed to the coordinate objects through their Bgl setter.
            this.lonNW.Bgl = BitConverter.ToInt32(rawdata, 4);
            this.latNW.Bgl = BitConverter.ToInt32(rawdata, 8);
            this.lonSE.Bgl = BitConverter.ToInt32(rawdata, 12);
            this.latSE.Bgl = BitConverter.ToInt32(rawdata, 16);

        }

        /// <summary>
        /// Reads attributes from the xmlNode field, not from data, so it relies on that field
        /// pointing at the node being read once base.ReadXml returns.
        /// </summary>
        public override void ReadXml(Chilkat.Xml data)
        { 
            base.ReadXml(data);
            int numAttributes = xmlNode.NumAttributes;
            string attName;
            string attValue;

            for (int i = 0; i < numAttributes; i++)
            {
                // The xml name for these attributes is sde followed a name of the type that the SDE storage
                // Uses for the attribute - since we don't do any program adjustments to these name we set them in
                // constructor - we ignore them here.
                attName = xmlNode.GetAttributeName(i);
                // An attribute name shorter than three characters makes Substring throw
                // ArgumentOutOfRangeException before the switch is reached.
                if (attName.Substring(0, 3) == "sde")
                    continue;
                attValue = xmlNode.GetAttributeValue(i);
                // Every attribute that Code can write is handled here. Any other name aborts the
                // read with an exception, and the attributes already processed stay applied.
                switch (attName)
                {
                    case "latitudeMinimum":
                        latSE.Xml = attValue;
                        break;
                    case "latitudeMaximum":
                        latNW.Xml = attValue;
                        break;
                    case "longitudeMinimum":
                        lonNW.Xml = attValue;
                        break;
                    case "longitudeMaximum":
                        lonSE.Xml = attValue;
                        break;
                    case "excludeAllObjects":
                        excludeAll = FSConvert.ConvertStBool(attValue);
                        break;
                    case "excludeBeaconObjects":
                        excludeBeacons = FSConvert.ConvertStBool(attValue);
                        break;
                    case "excludeEffectObjects":
                        excludeEffects = FSConvert.ConvertStBool(attValue);
                        break;
                    case "excludeExtrusionBridgeObjects":
                        excludeExtrusionBridges = FSConvert.ConvertStBool(attValue);
                        break;
                    case "excludeGenericBuildingObjects":
                        excludeGenericBuildings = FSConvert.ConvertStBool(attValue);
                        break;
                    case "excludeLibraryObjects":
                        excludeLibraryObjects = FSConvert.ConvertStBool(attValue);
                        break;
                    case "excludeTaxiwaySignObjects":
                        excludeTaxiwaySigns = FSConvert.ConvertStBool(attValue);
                        break;
                    case "excludeTriggerObjects":
                        excludeTriggers = FSConvert.ConvertStBool(attValue);
                        break;
                    case "excludeWindsockObjects":
                        excludeWindsocks = FSConvert.ConvertStBool(attValue);
                        break;
                    default:
                        throw new Exception("Unknown attribute " + attName + " found");

                }
            }
        }

        #region Properties
        /// <summary>
        /// Category groups these properties under Exclusions and Location in a property grid. The
        /// setters write the fields directly with no cross-checks, so setting ExludeAll does not
        /// change the other flags.
        /// </summary>
        [Category("Exclusions")]
        public bool ExludeAll
        {
            get { return excludeAll; }
            set { excludeAll = value;  }
        }

        [Category("Exclusions")]
        public bool ExludeBeacons
        {
            get { return excludeBeacons; }
            set { excludeBeacons = value; }
        }

        [Category("Exclusions")]
        public bool ExludeEffects
        {
            get { return excludeEffects; }
            set { excludeEffects = value; }
        }

        [Category("Exclusions")]
        public bool ExludeExtrusionBridges
        {
            get { return excludeExtrusionBridges; }
            set { excludeExtrusionBridges = value; }
        }

        [Category("Exclusions")]
        public bool ExludeGenericBuildings
        {
            get { return excludeGenericBuildings; }
            set { excludeGenericBuildings = value; }
        }

        [Category("Exclusions")]
        public bool ExludeLibraryObjects
        {
            get { return excludeLibraryObjects; }
            set { excludeLibraryObjects = value; }
        }

        [Category("Exclusions")]
        public bool ExludeTaxiwaySigns
        {
            get { return excludeTaxiwaySigns; }
            set { excludeTaxiwaySigns = value; }
        }

        [Category("Exclusions")]
        public bool ExludeTriggers
        {
            get { return excludeTriggers; }
            set { excludeTriggers = value; }
        }

        [Category("Exclusions")]
        public bool ExludeWindsocks
        {
            get { return excludeWindsocks; }
            set { excludeWindsocks = value; }
        }

        /// <summary>
        /// The corners are exposed as strings through each coordinate object's Value property; the
        /// accepted text is whatever that property takes and returns.
        /// </summary>
        [Category("Location")]
        public string LatNW
        {
            get { return latNW.Value; }
            set { latNW.Value = value; }
        }

        [Category("Location")]
        public string LonNW
        {
            get { return lonNW.Value; }
            set { lonNW.Value = value; }
        }

        [Category("Location")]
        public string LatSE
        {
            get { return latSE.Value; }
            set { latSE.Value = value; }
        }

        [Category("Location")]
        public string LonSE              
        {
            get { return lonSE.Value; }
            set { lonSE.Value = value; }
        }
        #endregion
    }
}
