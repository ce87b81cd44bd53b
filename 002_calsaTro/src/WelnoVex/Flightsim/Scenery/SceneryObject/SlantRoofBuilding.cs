using System;
using System.ComponentModel;
using Chilkat;

using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Common;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
	[Serializable]
	public class SlantRoofBuilding : SceneryBase
	{
		/// <summary>
		/// Decoded from a 32-bit float but held as a double, and parsed from XML as a double.
		/// </summary>
		private double scale;
		private int bottomTexture;
		private int roofTexture;
		private int topTexture;
		private int windowTexture;
		/// <summary>
		/// Size holders are filled through Meters when decoding and through Xml when reading XML.
		/// Code writes Meters, while the properties use Value.
		/// </summary>
		private FSDimension sizeX = new FSDimension();
		private FSDimension sizeZ = new FSDimension();
		private FSDimension sizeBottomY = new FSDimension();
		private int textureIndexBottomX;
		private int textureIndexBottomZ;
		private FSDimension sizeWindowY = new FSDimension();
		private int textureIndexWindowX;
		private int textureIndexWindowY;
		private int textureIndexWindowZ;
		private FSDimension sizeTopY = new FSDimension();
		private int textureIndexTopX;
		private int textureIndexTopZ;
		private int textureIndexRoofX;
		private int textureIndexRoofZ;
		/// <summary>
		/// Starts as SLANT. Only the subtype word of the binary block or the roofType XML attribute
		/// changes it, because RoofType has no setter.
		/// </summary>
		private BuildingRoof roofType = BuildingRoof.SLANT;
		private FSDimension sizeRoofY = new FSDimension();
		private int gableTexture;
		private int textureIndexGableY;
		private int textureIndexGableZ;
		private int faceTexture;
		private int textureIndexFaceX;
		private int textureIndexFaceY;
		private int textureIndexRoofY;

		public SlantRoofBuilding(string objectName, byte[] rawdata, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;
			constructor(objectName);
			// A 0- or 1-byte array leaves every field at its default instead of decoding.
			if(rawdata.Length > 1)
				Decompile(rawdata);
		}
	
		public SlantRoofBuilding(string objectName, Xml xmlNode, SceneryBase parent)
		{
			this.parent = parent;
			constructor(objectName);
			// Unlike the binary constructor, this one does not assign offset.
			ReadXml(xmlNode);
		}

		private void constructor(string objectName)
		{
			type = SceneryObjectType.SlantRoofBuilding;
            // An empty objectName falls back to the kind's enum name, e.g. SlantRoofBuilding. A
            // null objectName is not equal to string.Empty, so name becomes null.
            if (objectName != string.Empty) name = objectName; else name = type.ToString();
			compiler = FSCompiler.BGLComp;
		}
        
        #region Public methods
        public override string Code(FSVersion compileVersion, FileType fileType)
        {
            XmlCode code = new XmlCode(false);
            // The outer tag is GenericBuilding; ReadXml reads its attributes before its children.
            code.OpenElement("GenericBuilding");
            if (fileType == FileType.SDE)
                code.Include(base.Code(compileVersion, fileType));
            code.Attribute("scale", scale, false);
            code.Attribute("bottomTexture", bottomTexture, false);
            code.Attribute("roofTexture", roofTexture, false);
            code.Attribute("topTexture", topTexture, false);
            // windowTexture is the last outer attribute, and CloseAttribute ends the start tag
            // with ">" so the RectangularBuilding child can sit inside.
            code.CloseAttribute("windowTexture", windowTexture);

            code.OpenElement("RectangularBuilding");
            // The roof type is written as its enum name, e.g. SLANT, which Enum.Parse reads back.
            // A decoded subtype with no named member is written as digits, which Enum.Parse also
            // accepts.
            code.Attribute("roofType", roofType.ToString(), false);
            // Every attribute here passes optional false, so zero sizes and indices still appear.
            code.Attribute("sizeX", sizeX.Meters, false);
            code.Attribute("sizeZ", sizeZ.Meters, false);
            code.Attribute("sizeBottomY", sizeBottomY.Meters, false);
            code.Attribute("textureIndexBottomX", textureIndexBottomX, false);
            code.Attribute("textureIndexBottomZ", textureIndexBottomZ, false);
            code.Attribute("sizeWindowY", sizeWindowY.Meters, false);
            code.Attribute("textureIndexWindowX", textureIndexWindowX, false);
            code.Attribute("textureIndexWindowY", textureIndexWindowY, false);
            code.Attribute("textureIndexWindowZ", textureIndexWindowZ, false);
            code.Attribute("sizeTopY", sizeTopY.Meters, false);
            code.Attribute("textureIndexTopX", textureIndexTopX, false);
            code.Attribute("textureIndexTopZ", textureIndexTopZ, false);
            code.Attribute("textureIndexRoofX", textureIndexRoofX, false);
            code.Attribute("textureIndexRoofZ", textureIndexRoofZ, false);
            code.Attribute("sizeRoofY", sizeRoofY.Meters, false);
            code.Attribute("gableTexture", gableTexture, false);
            code.Attribute("textureIndexGableY", textureIndexGableY, false);
            code.Attribute("textureIndexGableZ", textureIndexGableZ, false);
            code.Attribute("faceTexture", faceTexture, false);
            code.Attribute("textureIndexFaceX", textureIndexFaceX, false);
            // textureIndexFaceY self-closes the child with "/>", so only GenericBuilding needs an
            // end tag below.
            code.CloseElement("textureIndexFaceY", textureIndexFaceY);

            


            // This end tag matches the start tag left open by CloseAttribute, completing one
            // GenericBuilding element with one RectangularBuilding inside.
            code.CloseElement("GenericBuilding");
            return code.Output;
        }

        public override ObjectDraw Draw()
        {
            throw (new Exception("The method or operation is not implemented."));
        }

        /// <summary>
        /// The block is 60 bytes: a float scale at 0, then 2-byte words from 4 to 58 for id, size,
        /// the roof subtype, sizes, textures and indices. The binary order differs from the XML
        /// order. For example, bottomTexture at 14 precedes sizeBottomY at 16, and
        /// textureIndexGableY at 48 precedes gableTexture at 50, so offsets must be matched by
        /// name. A block shorter than 60 bytes makes BitConverter throw.
        /// </summary>
        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);
            // Global data
            addOffset("scale", 0, DataType.Float);
            addOffset("id", 4, DataType.Word);
            addOffset("size", 6, DataType.Word);
            addOffset("subType", 8, DataType.Word);
            addOffset("sizeX", 10, DataType.Word);
            addOffset("sizeZ", 12, DataType.Word);
            addOffset("bottomTexture", 14, DataType.Word);
            addOffset("sizeBottomY", 16, DataType.Word);
            addOffset("textureIndexBottomX", 18, DataType.Word);
            addOffset("textureIndexBottomZ", 20, DataType.Word);
            addOffset("windowTexture", 22, DataType.Word);
            addOffset("sizeWindowY", 24, DataType.Word);
            addOffset("textureIndexWindowX", 26, DataType.Word);
            addOffset("textureIndexWindowY", 28, DataType.Word);
            addOffset("textureIndexWindowZ", 30, DataType.Word);
            addOffset("topTexture", 32, DataType.Word);
            addOffset("sizeTopY", 34, DataType.Word);
            addOffset("textureIndexTopX", 36, DataType.Word);
            addOffset("textureIndexTopZ", 38, DataType.Word);
            addOffset("roofTexture", 40, DataType.Word);
            addOffset("textureIndexRoofX", 42, DataType.Word);
            addOffset("textureIndexRoofZ", 44, DataType.Word);
            addOffset("sizeRoofY", 46, DataType.Word);
            addOffset("textureIndexGableY", 48, DataType.Word);
            addOffset("gableTexture", 50, DataType.Word);
            addOffset("textureIndexGableZ", 52, DataType.Word);
            addOffset("faceTexture", 54, DataType.Word);
            addOffset("textureIndexFaceX", 56, DataType.Word);
            addOffset("textureIndexFaceY", 58, DataType.Word);

            

            // id and size appear in the layout list but are not stored in any field.
            scale = BitConverter.ToSingle(rawdata, 0);
            // The subtype word becomes the roof type by a plain cast, so a number with no named
            // member is kept as that number.
            roofType = (BuildingRoof)BitConverter.ToInt16(rawdata, 8);
            // Each word is read as a signed 16-bit value, giving -32768 to 32767; raw bytes 0xFF
            // 0xFF decode as -1.
            sizeX.Meters = BitConverter.ToInt16(rawdata, 10);
            sizeZ.Meters = BitConverter.ToInt16(rawdata, 12);
            bottomTexture = BitConverter.ToInt16(rawdata, 14);
            sizeBottomY.Meters = BitConverter.ToInt16(rawdata, 16);
            textureIndexBottomX = BitConverter.ToInt16(rawdata, 18);
            textureIndexBottomZ = BitConverter.ToInt16(rawdata, 20);
            windowTexture = BitConverter.ToInt16(rawdata, 22);
            sizeWindowY.Meters = BitConverter.ToInt16(rawdata, 24);
            textureIndexWindowX = BitConverter.ToInt16(rawdata, 26);
            textureIndexWindowY = BitConverter.ToInt16(rawdata, 28);
            textureIndexWindowZ = BitConverter.ToInt16(rawdata, 30);
            topTexture = BitConverter.ToInt16(rawdata, 32);
            sizeTopY.Meters = BitConverter.ToInt16(rawdata, 34);
            textureIndexTopX = BitConverter.ToInt16(rawdata, 36);
            textureIndexTopZ = BitConverter.ToInt16(rawdata, 38);
            roofTexture = BitConverter.ToInt16(rawdata, 40);
            textureIndexRoofX = BitConverter.ToInt16(rawdata, 42);
            textureIndexRoofZ = BitConverter.ToInt16(rawdata, 44);
            sizeRoofY.Meters = BitConverter.ToInt16(rawdata, 46);
            textureIndexGableY = BitConverter.ToInt16(rawdata, 48);
            gableTexture = BitConverter.ToInt16(rawdata, 50);
            textureIndexGableZ = BitConverter.ToInt16(rawdata, 52);
            faceTexture = BitConverter.ToInt16(rawdata, 54);
            textureIndexFaceX = BitConverter.ToInt16(rawdata, 56);
            textureIndexFaceY = BitConverter.ToInt16(rawdata, 58);
        }

        /// <summary>
        /// Reads the outer attributes, then the children. The only child accepted is
        /// RectangularBuilding, and any other tag throws. Absent attributes keep their current
        /// values, so a node without sizeX leaves sizeX unchanged.
        /// </summary>
        public override void ReadXml(Xml data)
        {
            base.ReadXml(data);
            // Attributes
            int nAttr = xmlNode.NumAttributes;
            for (int i = 0; i < nAttr; i++)
            {
                string name = xmlNode.GetAttributeName(i);
                // Outer attribute names starting with sde are skipped, which needs names of at
                // least three characters; the child loop below has no such filter.
                if (name.Substring(0, 3) == "sde")
                    continue;
                string value = xmlNode.GetAttributeValue(i);
                switch (name) 
                {
                    case "scale":
                        // scale is parsed with the invariant culture, while the integer attributes
                        // use int.Parse with the current culture.
                        scale = double.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
                        break;
                    case "bottomTexture":
                        bottomTexture = int.Parse(value);
                        break;
                    case "roofTexture":
                        roofTexture = int.Parse(value);
                        break;
                    case "topTexture":
                        // Going through TopTexture has the same effect as setting the field,
                        // because its setter only stores the value.
                        TopTexture = int.Parse(value);
                        break;
                    case "windowTexture":
                        windowTexture = int.Parse(value);
                        break;
                    default:
                        throw (new Exception("Unknown attribute " + name + " found"));
                }
            }

            // With several RectangularBuilding children, each later child's attributes overwrite
            // the values read before it.
            int nNodes = xmlNode.NumChildren;
            for (int i = 0; i < nNodes; i++)
            {
                // Process the children
                Xml xmlChildNode = xmlNode.GetChild(i);
                switch (xmlChildNode.Tag)
                {
                    case "RectangularBuilding":
                        int nAttrs = xmlChildNode.NumAttributes;
                        for (int k = 0; k < nAttrs; k++)
                        {
                            // Child attributes are not filtered for sde, so any such attribute
                            // reaches the default case and throws.
                            string name = xmlChildNode.GetAttributeName(k);
                            string value = xmlChildNode.GetAttributeValue(k);

                            switch (name)
                            {
                                case "roofType":
                                    // Enum.Parse is case-sensitive here, so the text must match a
                                    // member name's case exactly, as SLANT does.
                                    roofType = (BuildingRoof)Enum.Parse(typeof(BuildingRoof), value);
                                    break;
                                case "sizeX":
                                    // Sizes go through the holder's Xml setter rather than
                                    // int.Parse.
                                    sizeX.Xml = value;
                                    break;
                                case "sizeZ":
                                    sizeZ.Xml = value;
                                    break;
                                case "sizeBottomY":
                                    sizeBottomY.Xml = value;
                                    break;
                                case "textureIndexBottomX":
                                    textureIndexBottomX = int.Parse(value);
                                    break;
                                case "textureIndexBottomZ":
                                    textureIndexBottomZ = int.Parse(value);
                                    break;
                                case "sizeWindowY":
                                    sizeWindowY.Xml = value;
                                    break;
                                case "textureIndexWindowX":
                                    textureIndexWindowX = int.Parse(value);
                                    break;
                                case "textureIndexWindowY":
                                    textureIndexWindowY = int.Parse(value);
                                    break;
                                case "textureIndexWindowZ":
                                    textureIndexWindowZ = int.Parse(value);
                                    break;
                                case "sizeTopY":
                                    sizeTopY.Xml = value;
                                    break;
                                case "textureIndexTopX":
                                    textureIndexTopX = int.Parse(value);
                                    break;
                                case "textureIndexTopZ":
                                    textureIndexTopZ = int.Parse(value);
                                    break;
                                case "textureIndexRoofX":
                                    textureIndexRoofX = int.Parse(value);
                                    break;
                                case "textureIndexRoofZ":
                                    textureIndexRoofZ = int.Parse(value);
                                    break;
                                case "sizeRoofY":
                                    sizeRoofY.Xml = value;
                                    break;
                                case "gableTexture":
                                    gableTexture = int.Parse(value);
                                    break;
                                case "textureIndexGableY":
                                    textureIndexGableY = int.Parse(value);
                                    break;
                                case "textureIndexGableZ":
                                    textureIndexGableZ = int.Parse(value);
                                    break;
                                case "faceTexture":
                                    faceTexture = int.Parse(value);
                                    break;
                                case "textureIndexFaceX":
                                    textureIndexFaceX = int.Parse(value);
                                    break;
                                case "textureIndexFaceY":
                                    textureIndexFaceY = int.Parse(value);
                                    break;
                                default:
                                    throw (new Exception("Unknown attribute " + name + " found"));
                            }
                        }
                        break;
                    default:
                        // Any child tag other than RectangularBuilding stops the read.
                        throw (new Exception("Unexpected Type: " + xmlChildNode.Tag + " Encountered"));
                }
            }
        }
        #endregion

        #region Accessors
        
        /// <summary>
        /// The Category values group these properties under Roof, Bottom, Top, Window and Settings
        /// in a property grid.
        /// </summary>
        [Category("Roof")]
        public double SizeRoofY
        {
            get { return sizeRoofY.Value; }
            set { sizeRoofY.Value = value; }
        }

        [Category("Roof")]
        public int TextureIndexGableY
        {
            get { return textureIndexGableY; }
            set { textureIndexGableY = value; }
        }

        [Category("Roof")]
        public int GableTexture
        {
            get { return gableTexture; }
            set { gableTexture = value; }
        }

        [Category("Roof")]
        public int TextureIndexGableZ
        {
            get { return textureIndexGableZ; }
            set { textureIndexGableZ = value; }
        }

        [Category("Roof")]
        public int FaceTexture
        {
            get { return faceTexture; }
            set { faceTexture = value; }
        }

        [Category("Roof")]
        public int TextureIndexFaceX
        {
            get { return textureIndexFaceX; }
            set { textureIndexFaceX = value; }
        }

        [Category("Roof")]
        public int TextureIndexFaceY
        {
            get { return textureIndexFaceY; }
            set { textureIndexFaceY = value; }
        }

        [Category("Roof")]
        public int TextureIndexRoofY
        {
            get { return textureIndexRoofY; }
            set { textureIndexRoofY = value; }
        }

        [Category("Settings")]
        public double Scale
        {
            get { return scale; }
        }

        [Category("Bottom")]
        public int BottomTexture
        {
            get { return bottomTexture; }
            set { bottomTexture = value; }
        }

        [Category("Roof")]
        public int RoofTexture
        {
            get { return roofTexture; }
            set { roofTexture = value; }
        }

        [Category("Top")]
        public int TopTexture
        {
            get { return topTexture; }
            set { topTexture = value; }
        }

        [Category("Window")]
        public int WindowTexture
        {
            get { return windowTexture; }
            set { windowTexture = value; }
        }

        [Category("Settings")]
        public int SizeX
        {
            // The size properties return Value cast to int, which drops any fraction, e.g. 12.7
            // becomes 12; the setters store the whole number back into Value.
            get { return (int)sizeX.Value; }
            set { sizeX.Value = value; }
        }

        [Category("Settings")]
        public int SizeZ
        {
            get { return (int)sizeZ.Value; }
            set { sizeZ.Value = value; }
        }

        [Category("Bottom")]
        public int SizeBottomY
        {
            get { return (int)sizeBottomY.Value; }
            set { sizeBottomY.Value = value; }
        }

        [Category("Bottom")]
        public int TextureIndexBottomX
        {
            get { return textureIndexBottomX; }
            set { textureIndexBottomX = value; }
        }

        [Category("Window")]
        public int SizeWindowY
        {
            get { return (int)sizeWindowY.Value; }
            set { sizeWindowY.Value = value; }
        }

        [Category("Window")]
        public int TextureIndexWindowX
        {
            get { return textureIndexWindowX; }
            set { textureIndexWindowX = value; }
        }

        [Category("Window")]
        public int TextureIndexWindowY
        {
            get { return textureIndexWindowY; }
            set { textureIndexWindowY = value; }
        }

        [Category("Window")]
        public int TextureIndexWindowZ
        {
            get { return textureIndexWindowZ; }
            set { textureIndexWindowZ = value; }
        }

        [Category("Top")]
        public int SizeTopY
        {
            get { return (int)sizeTopY.Value; }
            set { sizeTopY.Value = value; }
        }

        [Category("Top")]
        public int TextureIndexTopX
        {
            get { return textureIndexTopX; }
            set { textureIndexTopX = value; }
        }

        [Category("Top")]
        public int TextureIndexTopZ
        {
            get { return textureIndexTopZ; }
            set { textureIndexTopZ = value; }
        }

        [Category("Roof")]
        public int TextureIndexRoofX
        {
            get { return textureIndexRoofX; }
            set { textureIndexRoofX = value; }
        }

        [Category("Roof")]
        public int TextureIndexRoofZ
        {
            get { return textureIndexRoofZ; }
            set { textureIndexRoofZ = value; }
        }

        [Category("Roof")]
        public BuildingRoof RoofType
        {
            get { return roofType; }
        }
        #endregion

	}
}
