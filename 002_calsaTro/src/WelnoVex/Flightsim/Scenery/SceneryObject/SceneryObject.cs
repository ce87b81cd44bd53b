using System;
using System.ComponentModel;
using Chilkat;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Common;
using WelnoVex.General;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    /// <summary>
    /// Class that defines a Scenery Object MetaData Element.  The is the primary element that 
    /// defines the 3D objects that get displayed in Flight Simulator
    /// </summary>
    [Serializable]
    public class SceneryObject : SceneryBase
    {
        #region Private/Protected Fields

        /// <summary>
        /// Taken from the word at byte 24 of a binary record or from the imageComplexity attribute,
        /// and written back by Code as the enum name.
        /// </summary>
        private ImageComplexity imageComplexity;
        /// <summary>
        /// These six flags come from bits 1 to 6 of the byte at offset 16, or from an empty child
        /// element of the same name in XML. Code emits each element only when its flag is true.
        /// </summary>
        private bool noAutogenSuppression;
        private bool noCrash;
        private bool noFog;
        private bool noShadow;
        private bool noZWrite;
        private bool noZTest;
        private double pitch = 0.0;
        private double bank = 0.0;
        private FSVersion fsVersion; 

        
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor for a SceneryObject object
        /// </summary>
        /// <param name="objectName">Object Name</param>
        /// <param name="id">Value of the ID to decode an object</param>
        /// <param name="rawdata">Binary data to decompile</param>
        /// <param name="offset">Array offset in the file</param>
        /// <param name="parent">Parent of this object</param>
        public SceneryObject(string objectName, int id, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            GetType(id);
            constructor(objectName, rawdata);
        }

        /// <summary>
        /// Constructor for a SceneryObject object
        /// </summary>
        /// <param name="objectName">Object Name</param>
        /// <param name="rawdata">Binary data to decompile</param>
        /// <param name="offset">Array offset in the file</param>
        /// <param name="parent">Parent of this object</param>
        public SceneryObject(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            type = SceneryObjectType.SceneryObject;
            fsVersion = FSVersion.FSX;
            constructor(objectName, rawdata);
        }

        /// <summary>
        /// Constructor for a SceneryObject object
        /// </summary>
        /// <param name="objectName">Object Name</param>
        /// <param name="thisType">Value of the thisType enum type</param>
        /// <param name="rawdata">Binary data to decompile</param>
        /// <param name="offset">Array offset in the file</param>
        /// <param name="parent">Parent of this object</param>
        public SceneryObject(string objectName, SceneryObjectType thisType, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            type = SceneryObjectType.SceneryObject;
            type = thisType;
            fsVersion = FSVersion.FSX;
            constructor(objectName, rawdata);
        }

        /// <summary>
        /// Constructor for a SceneryObject object
        /// </summary>
        /// <param name="objectName">Object Name</param>
        /// <param name="xmlCode">Xml data to create an object</param>
        /// <param name="parent">Parent of this object</param>
        public SceneryObject(string objectName, Xml xmlCode, SceneryBase parent)
        {
            // No offset is set on this path, because the object comes from XML rather than from a
            // position in a BGL file.
            this.parent = parent;
            type = SceneryObjectType.SceneryObject;
            if (objectName != string.Empty)
                name = objectName;
            else
                name = type.ToString();
            // Attributes and child items are filled before the compiler and child-type list are
            // set; canCompile is set only on this XML path.
            ReadXml(xmlCode);
            compiler = FSCompiler.BGLComp;
            loadChildren();
            canCompile = true;
        }

        /// <summary>
        /// Constructor for a SceneryObject object
        /// </summary>
        /// <param name="objectName">Object Name</param>
        /// <param name="rawdata">Binary data to decompile</param>
        private void constructor(string objectName, byte[] rawdata)
        {

            // An empty name falls back to the type name, so id 3 gives "Windsock".
            if (objectName != string.Empty)
                name = objectName;
            else
                name = type.ToString();
            // An empty array skips decoding and leaves the fields at their defaults.
            if (rawdata.Length > 0)
                Decompile(rawdata);
            compiler = FSCompiler.BGLComp;
            loadChildren();

        }
        #endregion

        /// <summary>
        /// Load the children of this object
        /// </summary>
        protected override void loadChildren( )
        {
            // The children list records which child types this object can hold, while treeOrder
            // gives their display order as a comma-separated string.
            base.loadChildren();
            children.Add(WelnoVex.Flightsim.Common.MetaDataFactory.New(SceneryObjectType.AttachedObject, 0, 1));
            children.Add(WelnoVex.Flightsim.Common.MetaDataFactory.New(SceneryObjectType.BiasXYZ, 0, 1));
            children.Add(WelnoVex.Flightsim.Common.MetaDataFactory.New(SceneryObjectType.Beacon, 0, 1));
            children.Add(WelnoVex.Flightsim.Common.MetaDataFactory.New(SceneryObjectType.Effect, 0, 1));
            children.Add(WelnoVex.Flightsim.Common.MetaDataFactory.New(SceneryObjectType.FlatRoofBuilding, 0, 1));
            children.Add(WelnoVex.Flightsim.Common.MetaDataFactory.New(SceneryObjectType.RidgeRoofBuilding, 0, 1));
            children.Add(WelnoVex.Flightsim.Common.MetaDataFactory.New(SceneryObjectType.PeakedRoofBuilding, 0, 1));
            children.Add(WelnoVex.Flightsim.Common.MetaDataFactory.New(SceneryObjectType.SlantRoofBuilding, 0, 1));
            children.Add(WelnoVex.Flightsim.Common.MetaDataFactory.New(SceneryObjectType.PyramidalBuilding, 0, 1));
            children.Add(WelnoVex.Flightsim.Common.MetaDataFactory.New(SceneryObjectType.MultiSidedBuilding, 0, 1));
            children.Add(WelnoVex.Flightsim.Common.MetaDataFactory.New(SceneryObjectType.LibraryObject, 0, 1));
            children.Add(WelnoVex.Flightsim.Common.MetaDataFactory.New(SceneryObjectType.Trigger, 0, 1));
            children.Add(WelnoVex.Flightsim.Common.MetaDataFactory.New(SceneryObjectType.Windsock, 0, 1));
            // This order differs from the order in which children are added: AttachedObject is
            // added first but listed last here.
            treeOrder = "BiasXYZ,Beacon,Effect,FlatRoofBuilding,RidgeRoofBuilding,PeakedRoofBuilding,";
            treeOrder += "SlantRoofBuilding,PyramidalBuilding,MultiSidedBuilding,LibraryObject,Trigger,Windsock,AttachedObject";
        }
        /// <summary>
        /// Determines the Type of this object base on the Id,
        /// </summary>
        /// <param name="id">Id value to use</param>
        private void GetType(int id)
        {
            // Ids 1 to 8 map to FS9 records, and ids 10 to 17 map to the same kinds for FSX,
            // offset by 9. For example, 4 gives Effect/FS9 and 13 gives Effect/FSX; ids such as 5,
            // 6, 9, 14 and 15 fall to Unknown.
            switch (id)      
            {
                 case 1:
                    type = SceneryObjectType.GenericBuilding;
                    fsVersion = FSVersion.FS9;
                    break;
                case 2:
                    type = SceneryObjectType.SceneryObject;
                    type = SceneryObjectType.LibraryObject;
                    fsVersion = FSVersion.FS9;
                    break;
                case 3:
                    type = SceneryObjectType.Windsock;
                    fsVersion = FSVersion.FS9;
                    break;
                case 4:
                    type = SceneryObjectType.Effect;
                    fsVersion = FSVersion.FS9;
                    break;
                case 7:
                    type = SceneryObjectType.Trigger;
                    fsVersion = FSVersion.FS9;
                    break;
                case 8:
                    type = SceneryObjectType.Beacon;
                    fsVersion = FSVersion.FS9;
                    break;
                case 10:
                    type = SceneryObjectType.GenericBuilding;
                    fsVersion = FSVersion.FSX;
                    break;
                case 11:
                    type = SceneryObjectType.LibraryObject;
                    fsVersion = FSVersion.FSX;
                    break;
                case 12:
                    type = SceneryObjectType.Windsock;
                    fsVersion = FSVersion.FSX;
                    break;
                case 13:
                    type = SceneryObjectType.Effect;
                    fsVersion = FSVersion.FSX;
                    break;
                case 16:
                    type = SceneryObjectType.Trigger;
                    fsVersion = FSVersion.FSX;
                    break;
                case 17:
                    type = SceneryObjectType.Beacon;
                    fsVersion = FSVersion.FSX;
                    break;
                default:
                    type = SceneryObjectType.Unknown;
                    fsVersion = FSVersion.UNKNOWN;
                    break;
            }
        }

        #region Public Methods
        /// <summary>
        /// Properly formatted MetaData code to be inserted in an MetaData element
        /// </summary>
        /// <param name="compileVersion">FS Version to compile for</param>
        /// <returns>String data</returns>
        public override string Code(FSVersion compileVersion, FileType fileType)
        {
            // Builds the element as text through XmlCode: attributes first, then flag elements,
            // then the child items in a fixed grouping.
            XmlCode c = new XmlCode(false);
            
            c.OpenElement("SceneryObject");
            // Base attributes are included only for SDE output.
            if (fileType == FileType.SDE)
                c.Include(base.Code(compileVersion, fileType));
            c.Attribute("lat", this.latitude.Decimal, false);
            c.Attribute("lon", this.longitude.Decimal, false);
            c.Attribute("alt", this.altitude.Value, this.altitude.Format, false);
            // The boolean is written in upper case, as "TRUE" or "FALSE".
            c.Attribute("altitudeIsAgl", IsAGL.ToString().ToUpper(), false);
            c.Attribute("pitch", this.pitch, false);
            c.Attribute("bank", this.bank, false);
            c.Attribute("heading", this.heading, false);
            // imageComplexity is the last attribute; it is written with CloseAttribute before any
            // child element is added.
            c.CloseAttribute("imageComplexity", this.imageComplexity.ToString());
            if (this.noAutogenSuppression)
                c.EmptyElement("NoAutogenSuppression");
            if (this.noCrash)
                c.EmptyElement("NoCrash");
            if (this.noFog)
                c.EmptyElement("NoFog");
            if (this.noShadow)
                c.EmptyElement("NoShadow");
            if (this.noZWrite)
                c.EmptyElement("NoZWrite");
            if (this.noZTest)
                c.EmptyElement("NoZTest");
            // Three passes over items fix the output order whatever the list order. For example,
            // items [AttachedObject, LibraryObject, BiasXYZ] are written as BiasXYZ,
            // LibraryObject, AttachedObject.
            foreach (SceneryBase thisItem in items)
            {
                if (thisItem.Type == SceneryObjectType.BiasXYZ)
                    c.Include(thisItem.Code(compileVersion, fileType));
            }
            foreach (SceneryBase thisItem in items)
            {
                if (thisItem.Type != SceneryObjectType.BiasXYZ && thisItem.Type != SceneryObjectType.AttachedObject)
                    c.Include(thisItem.Code(compileVersion, fileType));
            }
            foreach (SceneryBase thisItem in items)
            {
                if (thisItem.Type == SceneryObjectType.AttachedObject)
                    c.Include(thisItem.Code(compileVersion, fileType));
            }
            c.CloseElement("SceneryObject");
            return c.Output;
        }

        /// <summary>
        /// Drawing instructions for this object.  Currently, none.
        /// </summary>
        /// <returns>Always returns an Empty ObjectDraw structure</returns>
        public override ObjectDraw Draw()
        {
             // Returns a new, unfilled ObjectDraw, so this object contributes no drawing data.
             ObjectDraw o = new ObjectDraw();
             return o;
        }

        /// <summary>
        /// Used to decompile a BGL byte array whose content
        /// corresponds to this record type.
        /// </summary>
        /// <param name="rawdata"></param>
        public override void Decompile(byte[] rawdata)
        {
            // The addOffset calls register the name, byte position and data type of each header
            // field. The seven flags share the packed word at 16, each at its own bit, from 0 to
            // 6.
            base.Decompile(rawdata);
            Flags f = new Flags();
            addOffset("id", 0, DataType.Word);
            addOffset("size", 2, DataType.Word);
            addOffset("longitude", 4, DataType.DWord);
            addOffset("latitude", 8, DataType.DWord);
            addOffset("altitude", 12, DataType.DWord);
            addOffset("altitudeIsAgl", 16, DataType.PackedWord, 0, 0);
            addOffset("noAutogenSupress", 16, DataType.PackedWord, 1, 1);
            addOffset("noCrash", 16, DataType.PackedWord, 2, 2);
            addOffset("noFog", 16, DataType.PackedWord, 3, 3);
            addOffset("noShadow", 16, DataType.PackedWord, 4, 4);
            addOffset("noZWrite", 16, DataType.PackedWord, 5, 5);
            addOffset("noZTest", 16, DataType.PackedWord, 6, 6);
            addOffset("pitch", 18, DataType.Word);
            addOffset("bank", 20, DataType.Word);
            addOffset("heading", 22, DataType.Word);
            addOffset("imageComplexity", 24, DataType.Word);
            addOffset("unknown", 26, DataType.Word);
            int id = BitConverter.ToInt16(rawdata, 0);
            // The record's own size field is read from bytes 2 and 3 into recordSize.
            recordSize = BitConverter.ToInt16(rawdata, 2);
            // Coordinates are raw 32-bit BGL values, and the latitude, longitude and altitude
            // objects convert them through their Bgl setters.
            longitude.Bgl = BitConverter.ToInt32(rawdata, 4);
            latitude.Bgl = BitConverter.ToInt32(rawdata, 8);
            altitude.Bgl = BitConverter.ToInt32(rawdata, 12);
            // Only the low byte of the packed flag word is read; bits 0 to 6 hold altitudeIsAgl
            // and the six no-flags, as registered above.
            byte i = rawdata[16];
            altitude.IsAGL = f.Get(i, 0);
            noAutogenSuppression = f.Get(i,1);
            noCrash = f.Get(i, 2);
            noFog = f.Get(i, 3);
            noShadow = f.Get(i, 4);
            noZWrite = f.Get(i, 5);
            noZTest = f.Get(i, 6);
            // Angles are signed 16-bit BGL values, and FSConvert turns them into degrees.
            pitch = FSConvert.BglAngleToDegrees(BitConverter.ToInt16(rawdata, 18));
            bank = FSConvert.BglAngleToDegrees(BitConverter.ToInt16(rawdata, 20));
            heading = FSConvert.BglAngleToDegrees(BitConverter.ToInt16(rawdata, 22));
            // The raw word is cast straight to the enum, so a value with no named member is kept
            // as a number.
            imageComplexity = (ImageComplexity)BitConverter.ToInt16(rawdata, 24);
            // This local offset is a position within rawdata, while this.offset is the record's
            // position in the file. Children get the sum, so an FSX record at file offset 1000
            // places its child at 1044.
            int offset = 0;

            // FS9 headers end at byte 28; FSX headers put a 16-byte GUID at bytes 28 to 43, so the
            // child starts at 44.
            if (fsVersion == FSVersion.FS9)
                offset = 28;
            else
            {
                instanceID = new Guid(ByteArray.Get(rawdata, 28, 16));
                addOffset("instanceId", 28, DataType.Guid);
                offset = 44;
            }
            // subRecordSize is the number of bytes left after the header; for a 100-byte FSX
            // record it is 100 - 44 = 56.
            int subRecordSize = rawdata.Length - offset;
            SceneryBase newObject;
            // A GenericBuilding child is decoded from the bytes inside getBuildingType. The other
            // types are built empty and decoded below, and any other type, including Unknown,
            // throws.
            switch (type)
            {
                case SceneryObjectType.GenericBuilding:
                    newObject = getBuildingType(rawdata, offset);
                    break;
                case SceneryObjectType.LibraryObject:
                    newObject = new LibraryObject("ObjectData", ByteArray.Empty,this.offset + offset, this);
                    break;
                case SceneryObjectType.Windsock:
                    newObject = new Windsock("WindSockData", ByteArray.Empty, this.offset + offset, this);
                    break;
                case SceneryObjectType.Effect:
                    newObject = new Effect("EffectData", ByteArray.Empty, this.offset + offset, this);
                    break;
                case SceneryObjectType.Trigger:
                    newObject = new Trigger("TriggerData", ByteArray.Empty, this.offset + offset, this);
                    break;
                case SceneryObjectType.Beacon:
                    newObject = new Beacon("BeaconData", ByteArray.Empty, this.offset + offset, this);
                    break;
                case SceneryObjectType.TowerObject:
                    newObject = new LibraryObject("ObjectData", ByteArray.Empty, this.offset + offset, this);
                    break;
                default:
                    throw new Exception("Found unexpected scenery object type");
            }
            if (type != SceneryObjectType.GenericBuilding)  // this is handled differently in the code above
                newObject.Decompile(ByteArray.Get(rawdata, offset, subRecordSize));
            items.Add(newObject);
            // The attached-object search runs only for library objects with enough trailing bytes.
            // With an FSX offset of 44, subRecordSize must exceed 64.
            if (type == SceneryObjectType.LibraryObject && offset+20 < subRecordSize)
            {
                getAttachedObject( rawdata, ref offset, ref subRecordSize);
                    
            }
        }
        /// <summary>
        /// Determine if there is an AttachedObject within the LibraryObject and extract it
        /// </summary>
        /// <param name="rawdata">Raw data from the BGL document</param>
        /// <param name="localPointer">Current offset in the raw data array</param>
        /// <param name="subRecordSize">Remaining size for this object</param>
        private void getAttachedObject( byte[] rawdata, ref int localPointer, ref int subRecordSize)
        {
            // Skips the 20 bytes that precede a possible attached record and reads its id there.
            // For example, a pointer of 44 becomes 64, so the id is read at byte 64.
            localPointer = localPointer + 20;
            subRecordSize = subRecordSize - 20;
            short attachedId = BitConverter.ToInt16(rawdata, localPointer);
            // Only ids 0x1000 and 0x1002 produce an attached object; any other value leaves items
            // unchanged.
            if (attachedId == 0x1000 || attachedId == 0x1002)
            {
                // After a 4-byte skip, two 16-bit words are read.
                localPointer = localPointer + 4;
                int latBase = BitConverter.ToInt16(rawdata, localPointer);
                // The second word, named lonBase, is used as the byte length of the attached
                // record slice and becomes its RecordSize.
                int lonBase = BitConverter.ToInt16(rawdata, localPointer + 2);
                SceneryBase newObject;
                newObject = ObjectFactory.New(SceneryObjectType.AttachedObject, "", ByteArray.Empty, this.offset + localPointer, this);
                // The attached object is created empty and then decoded with the numeric
                // fsVersion, so it can pick its own layout.
                newObject.Decompile(ByteArray.Get(rawdata, localPointer, lonBase), (int)fsVersion);
                newObject.RecordSize = lonBase;
                items.Add(newObject);
            }
        }
        /// <summary>
        /// Used to find the correct Building child to this object
        /// </summary>
        /// <param name="rawdata">Data from the BGL file</param>
        /// <param name="localPointer">offset into that data to start</param>
        /// <returns>The Building SceneryBase object</returns>
        private SceneryBase getBuildingType(byte[] rawdata, int localPointer)
        {
            SceneryBase newObject;
            // Copies everything from the child start to the record end; the whole copy goes to the
            // factory so the building decodes itself.
            byte[] d = ByteArray.Get(rawdata, localPointer, rawdata.Length - localPointer);
            // The word at byte 8 of the child data chooses the shape: 4 flat, 6 ridge, 7 peaked, 8
            // slant, 9 pyramidal, 10 multi-sided. Any other value, including 5, throws.
            int x = BitConverter.ToInt16(d, 8);
            switch (x)
            {
                case 4:
                    newObject = ObjectFactory.New(SceneryObjectType.FlatRoofBuilding, "", d, this.offset + localPointer, this);
                    break;
                case 6:
                    newObject = ObjectFactory.New(SceneryObjectType.RidgeRoofBuilding, "", d, this.offset + localPointer, this);
                    break;
                case 7:
                    newObject = ObjectFactory.New(SceneryObjectType.PeakedRoofBuilding, "", d, this.offset + localPointer, this);
                    break;
                case 8:
                    newObject = ObjectFactory.New(SceneryObjectType.SlantRoofBuilding, "", d, this.offset + localPointer, this);
                    break;
                case 9:
                    newObject = ObjectFactory.New(SceneryObjectType.PyramidalBuilding, "", d, this.offset + localPointer, this);
                    break;
                case 10:
                    newObject = ObjectFactory.New(SceneryObjectType.MultiSidedBuilding, "", d, this.offset + localPointer, this);
                    break;
                default:
                    throw new Exception("Unknown Building Type encountered");
            }
            return newObject;
        }
        /// <summary>
        /// Used to read data from an Xml object
        /// </summary>
        /// <param name="data">Xml data to use to create this object</param>
        public override void ReadXml(Xml data)
        {
            base.ReadXml(data);
            // The attribute and child loops below read from xmlNode rather than from data
            // directly.
            int attributeCount = xmlNode.NumAttributes;
            string name;
            string val;
            for (int i = 0; i < attributeCount; i++)
            {
                name = xmlNode.GetAttributeName(i);
                // Attributes whose names begin with "sde" are skipped; they belong to the SDE data
                // that Code includes through the base class.
                if (name.Substring(0, 3) == "sde") { continue; }
                val = xmlNode.GetAttributeValue(i);
                switch (name)
                {
                    // Both spellings of the instance id attribute are accepted, and either is
                    // parsed as a Guid.
                    case "instanceid":
                        instanceID = new Guid(val);
                        break;
                    case "instanceId":   // old version
                        instanceID = new Guid(val);
                        break;
                    case "lat":
                        latitude.Xml = val;
                        break;
                    case "lon":
                        longitude.Xml = val;
                        break;
                    case "alt":
                        altitude.Xml = val;
                        break;
                    case "altitudeIsAgl":
                        altitude.IsAGL = FSConvert.ConvertStBool(val);
                        break;
                    case "pitch":
                        // Parsing uses invariant culture and allows thousands separators, so
                        // "1,234.5" gives 1234.5. On failure TryParse stores 0, so a bad value
                        // becomes 0 silently.
                        double.TryParse(val, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.NumberFormatInfo.InvariantInfo, out pitch);
                        break;
                    case "bank":
                        double.TryParse(val, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.NumberFormatInfo.InvariantInfo, out bank);
                        break;
                    case "heading":
                        double.TryParse(val, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.NumberFormatInfo.InvariantInfo, out heading);
                        break;
                    case "imageComplexity":
                        // Matching ignores case, so "sparse" and "SPARSE" both work; a name not in
                        // the enum throws.
                        imageComplexity = (ImageComplexity)Enum.Parse(typeof(ImageComplexity), val, true);
                        break;
                    default:
                        // Any attribute not handled above stops the load with an exception.
                        throw new Exception("Unknown attribute " + name + " found");
                }
            }
            // process child elements
            int numChildren = xmlNode.NumChildren;
            // newItem starts as a plain SceneryBase; the flag elements set add to false, so none
            // of them reach items.
            SceneryBase newItem = new SceneryBase();
            for (int i = 0; i < numChildren; i++)
            {
                bool add;
                Xml node = xmlNode.GetChild(i);
                add = true;
                switch (node.Tag)
                {
                    case "NoAutogenSuppression":
                        this.noAutogenSuppression = true;
                        add = false;
                        break;
                    case "NoCrash":
                        this.noCrash = true;
                        add = false;
                        break;
                    case "NoFog":
                        this.noFog = true;
                        add = false;
                        break;
                    case "NoShadow":
                        this.noShadow = true;
                        add = false;
                        break;
                    case "NoZWrite":
                        this.noZWrite = true;
                        add = false;
                        break;
                    case "NoZTest":
                        this.noZTest = true;
                        add = false;
                        break;
                    case "BiasXYZ":
                         newItem = ObjectFactory.New("BiasXYZ", node.Tag, node, this);
                         break;
                    case "Effect":
                        newItem = ObjectFactory.New("Effect", node.Tag, node, this);
                        // The factory result's type is set to Effect explicitly on this path.
                        newItem.Type = SceneryObjectType.Effect;
                        break;
                    case "GenericBuilding":
                        // All building shapes arrive wrapped in a GenericBuilding element, and
                        // processBuilding picks the concrete class.
                        newItem = processBuilding(newItem, node);
                        newItem.Name = SceneryObjectType.GenericBuilding.ToString();
                        break;
                    case "LibraryObject":
                        newItem = ObjectFactory.New("LibraryObject", node.Tag, node, this);
                        break;
                    case "Trigger":
                        newItem = ObjectFactory.New("Trigger", node.Tag, node, this);
                        break;
                    case "Windsock":
                        newItem = ObjectFactory.New("Windsock", node.Tag, node, this);
                        break;
                    case "AttachedObject":
                        newItem = ObjectFactory.New("AttachedObject", node.Tag, node, this);
                        break;
                    case "Beacon":
                        newItem = ObjectFactory.New("Beacon", node.Tag, node, this);
                        break;
                    default:
                        // Any unlisted child element tag stops the load with an
                        // InvalidOperationException.
                        throw new InvalidOperationException("Unexpected Type: " + node.Tag + " Encountered");
                }
                if (add)
                {
                    items.Add(newItem);
                }
            }
        }
        /// <summary>
        /// Processes building XML element.  All building types are just an option under the GenericBuilding
        /// Type
        /// </summary>
        /// <param name="current">SceneryBase object that is being processed</param>
        /// <param name="child">The Xml object leaf0.  The GenericBuilding Xml element</param>
        /// <returns>updated SceneryBase object</returns>
        private SceneryBase processBuilding(SceneryBase current, Xml child)
        {
            // Only the first child of the GenericBuilding element is inspected for the shape.
            Xml l0 = child.FirstChild();
            switch (l0.Tag) 
            {
                case "RectangularBuilding":
                    int attrCount = l0.NumAttributes;
                    for (int i = 0; i < attrCount; i++)
                    {
                        string a = l0.GetAttributeName(i);
                        string v = l0.GetAttributeValue(i);
                        // For RectangularBuilding, the roofType attribute picks the class. A
                        // missing roofType or a value other than FLAT, PEAKED, RIDGE or SLANT
                        // leaves current as it was passed in.
                        if (a == "roofType")
                        {
                            switch (v)
                            {
                                case "FLAT":
                                    // The factory receives the whole GenericBuilding element
                                    // (child) rather than the inner shape element.
                                    current = ObjectFactory.New("FlatRoofBuilding", l0.Tag, child, this);

                                    break;
                                case "PEAKED":
                                    current = ObjectFactory.New("PeakedRoofBuilding", l0.Tag, child, this);
                                    break;
                                case "RIDGE":
                                    current = ObjectFactory.New("RidgeRoofBuilding", l0.Tag, child, this);
                                    break;
                                case "SLANT":
                                    current = ObjectFactory.New("SlantRoofBuilding", l0.Tag, child, this);
                                    break;
                            }
                        }
                    }
                    break;
                case "MultiSidedBuilding":
                    current = ObjectFactory.New("MultiSidedBuilding", l0.Tag, child, this);
                    break;

                case "PyramidalBuilding":
                    current = ObjectFactory.New("PyramidalBuilding", l0.Tag, child, this);
                    break;
                default:
                    // An unrecognised inner tag stops the load with an exception.
                    throw new Exception("Building Type " + l0.Tag + " not recognized");
            }
            return current;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Latitude Object
        /// </summary>
        [Description("Latitude of Object"), Category("Location")]
        public string Latitude
        {
            // The string form comes from the latitude object's Value, and a set value is parsed
            // back through the same object.
            get { return latitude.Value; }
            set { latitude.Value = value; }
        }
        /// <summary>
        /// Longitude Object
        /// </summary>
        [Description("Longitude of Object"), Category("Location")]
        public string Longitude
        {
            get { return longitude.Value; }
            set { longitude.Value= value; }
        }
        /// <summary>
        /// Altitude Object
        /// </summary>
        [Description("Altitude of Object in currently defined altitude units"), Category("Location")]
        public double Altitude
        {
            // The value is in the altitude object's current units, which also drive the alt
            // attribute format in Code.
            get { return altitude.Value; }
            set { altitude.Value = value; }
        }
        /// <summary>
        /// Flag to indicate whether altitude is Mean Sea Level or above ground.  
        /// </summary>
        /// <remarks>This Altitude is measure to the center of the object.</remarks>
        [Category("Flags"), Description("If True Altitude is AGL, else Altitude is AMSL")]
        public bool IsAGL
        {
            get { return altitude.IsAGL; }
            set { altitude.IsAGL = value; }
        }
        /// <summary>
        /// Do not Suppress generation of any Autogen Objects in this area
        /// </summary>
        /// <value>If True, Do not Suppress generation of Autogen Objects</value>
        [Category("Flags")]
        public bool NoAutogenSuppress
        {
            get { return noAutogenSuppression; }
            set { noAutogenSuppression = value; }
        }
        /// <summary>
        /// Object is Cannot crash (like buildings)
        /// </summary>
        /// <value>If true Cannot crash, else Can crash</value>
        [Category("Flags")]
        public bool NoCrash
        {
            get { return noCrash; }
            set { noCrash = value; }
        }
        /// <summary>
        /// Turn off Object Fog
        /// </summary>
        /// <value>If true, Turn off Fog, else don't</value>
        [Category("Flags")]
        public bool NoFog
        {
            get { return noFog; }
            set { noFog = value; }
        }
        /// <summary>
        /// No Shadow Casts from this object
        /// </summary>
        /// <value>If true, No Shadows, defaults to casting Shadow</value>
        [Category("Flags")]
        public bool NoShadow
        {
            get { return noShadow; }
            set { noShadow = value; }
        }
        /// <summary>
        /// No Z-Write
        /// </summary>
        /// <value>If true, No Z-Write, defaults to having Z-Write</value>
        [Category("Flags")]
        public bool NZWrite
        {
            get { return noZWrite; }
            set { noZWrite = value; }
        }
        /// <summary>
        /// No Z- Test
        /// </summary>
        /// <value>If true, Turn off Z-Test, otherwise leave Z-Test on</value>
        [Category("Flags")]
        public bool NoZTest
        {
            get { return noZTest; }
            set { noZTest = value; }
        }
        /// <summary>
        /// Pitch Angle of the object
        /// </summary>
        [Description("Pitch Angle of Object"), Category("Object Parameters")]
        public string Pitch
        {
            get { return FSFormat.Angle(pitch); }
        }
        /// <summary>
        /// Bank Angle of the object
        /// </summary>
        [Description("Bank Angle of Object"), Category("Object Parameters")]
        public string Bank
        {
            get { return FSFormat.Angle(bank); }
        }
        /// <summary>
        /// Heading Angle of the object
        /// </summary>
        [Description("Heading of Object"), Category("Object Parameters")]
        public string Heading
        {
            get { return FSFormat.Angle(heading);  }
        }
        /// <summary>
        /// Image Complexity of this object.  This determines how much of the object
        /// gets displayed within the scene.  Depending upon the speed an aircraft
        /// is moving, more or less of the object is displayed
        /// </summary>
        /// <value>value of the Image Complexity </value>
        [Description("Image Complexity of Object.  Determines whether an "
                      + " object gets displayed or not")]
        [Category("Object Parameters")]
        public ImageComplexity ImageComplexity
        {
            get { return imageComplexity; }
            set { imageComplexity = value; }
        }
        #endregion
    }
}
