using System;
using System.ComponentModel;
using WelnoVex.Flightsim.Enumerations;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
	[Serializable()]
	public class PyramidalBuilding : SceneryBase
	{
		#region Variables
		/// <summary>
		/// Texture numbers for the four sections. They are held and written as plain integers and
		/// read from 16-bit words in the binary record.
		/// </summary>
		private int bottomTexture;
		private int roofTexture;
		private int topTexture;
		private int windowTexture;

		/// <summary>
		/// Texture index pairs for each section. The window has X, Y and Z indexes, while the
		/// bottom, top and roof have only X and Z.
		/// </summary>
		private int textureIndexBottomX;
		private int textureIndexBottomZ;

		private int textureIndexWindowX;
		private int textureIndexWindowY;
		private int textureIndexWindowZ;

		private int textureIndexTopX;
		private int textureIndexTopZ;

		private int textureIndexRoofX;
		private int textureIndexRoofZ;

		/// <summary>
		/// Scale starts at 1, so an object built without scale data has unit scale. Every other
		/// number starts at 0.
		/// </summary>
		private double scale = 1;
		/// <summary>
		/// Each FSDimension is created here, so the size fields are never null before any reading.
		/// </summary>
		private Types.FSDimension sizeX = new Flightsim.Types.FSDimension();
		private Types.FSDimension sizeZ = new Flightsim.Types.FSDimension();

		private Types.FSDimension sizeTopX = new Flightsim.Types.FSDimension();
		private Types.FSDimension sizeTopZ = new Flightsim.Types.FSDimension();

		private Types.FSDimension sizeBottomY = new Flightsim.Types.FSDimension();
		private Types.FSDimension sizeWindowY = new Flightsim.Types.FSDimension();
		private Types.FSDimension sizeTopY = new Flightsim.Types.FSDimension();
		#endregion

		#region Constructor
		public PyramidalBuilding( string objectName, byte[] rawdata, int offset, SceneryBase parent)
		{
			this.parent = parent;	
			this.offset = offset;
			constructor( objectName);
			if (rawdata.Length > 1) Decompile( rawdata);
		}

		public PyramidalBuilding( string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent = parent;	
			constructor( objectName);
			ReadXml( xmlNode);
		}

		private void constructor( string objectName)
		{
			type = WelnoVex.Flightsim.Enumerations.SceneryObjectType.PyramidalBuilding;
			// An empty object name falls back to the type name.
			if (objectName != String.Empty) name = objectName;
			else name = type.ToString();
			compiler = SceneryFile.FSCompiler.BGLComp;
		}
		#endregion Constructor

		public override string Code(WelnoVex.Flightsim.Enumerations.FSVersion compileVersion, WelnoVex.Flightsim.Scenery.SceneryFile.FileType fileType)
		{
			Common.XmlCode code = new Common.XmlCode(false);

			code.OpenElement("GenericBuilding");
			
			// Only SDE output includes the base class's own XML inside the element.
			if (fileType == SceneryFile.FileType.SDE) code.Include(base.Code(compileVersion, fileType));

			code.Attribute("scale", scale, false);
			code.Attribute("bottomTexture", bottomTexture, false);
			code.Attribute("roofTexture", roofTexture, false);
			code.Attribute("topTexture", topTexture, false);
			// windowTexture ends the opening tag of GenericBuilding. The element itself stays open
			// so the nested element can go inside it.
			code.CloseAttribute("windowTexture", windowTexture);

			// The nested element carries every size in meters and all texture indexes.
			// textureIndexRoofZ closes it as a self-contained element, and only then is
			// GenericBuilding closed, so this order must be kept.
			code.OpenElement("PyramidalBuilding");
			code.Attribute("sizeX", sizeX.Meters, false);
			code.Attribute("sizeZ", sizeZ.Meters, false);
			code.Attribute("sizeTopX", sizeTopX.Meters, false);
			code.Attribute("sizeTopZ", sizeTopZ.Meters, false);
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
			code.CloseElement("textureIndexRoofZ", textureIndexRoofZ);
			code.CloseElement("GenericBuilding");

			return code.Output;
		}

		public override ObjectDraw Draw()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override void Decompile(byte[] rawdata)
		{
			base.Decompile(rawdata);

			// Record layout: a float scale at 0, then id, size and subType words at 4, 6 and 8.
			// Twenty signed 16-bit words follow from offset 10 to 48, in the order listed here,
			// and each offset matches the read of the same field below.
			addOffset("scale",0,DataType.Float);
			addOffset("id", 4, DataType.Word);
			addOffset("size", 6, DataType.Word);
			addOffset("subType", 8, DataType.Word);
			addOffset("sizeX", 10, DataType.Word);
			addOffset("sizeZ", 12, DataType.Word);
			addOffset("sizeTopX", 14, DataType.Word);
			addOffset("sizeTopZ", 16, DataType.Word);
			addOffset("bottomTexture", 18, DataType.Word);
			addOffset("sizeBottomY", 20, DataType.Word);
			addOffset("textureIndexBottomX", 22, DataType.Word);
			addOffset("textureIndexBottomZ", 24, DataType.Word);
			addOffset("windowTexture", 26, DataType.Word);
			addOffset("sizeWindowY", 28, DataType.Word);
			addOffset("textureIndexWindowX", 30, DataType.Word);
			addOffset("textureIndexWindowY", 32, DataType.Word);
			addOffset("textureIndexWindowZ", 34, DataType.Word);
			addOffset("topTexture", 36, DataType.Word);
			addOffset("sizeTopY", 38, DataType.Word);
			addOffset("textureIndexTopX", 40, DataType.Word);
			addOffset("textureIndecTopZ", 42, DataType.Word);
			addOffset("roofTexture", 44, DataType.Word);
			addOffset("textureIndexRoofX", 46, DataType.Word);
			addOffset("textureIndexRoofZ", 48, DataType.Word);

			scale = BitConverter.ToSingle(b,0);
			// Each size is a signed 16-bit whole number of meters, so sizes range from −32768 to
			// 32767 with no fraction. The bytes FF FF at offset 10 give a sizeX of −1.
			sizeX.Meters = BitConverter.ToInt16(rawdata, 10);
			sizeZ.Meters = BitConverter.ToInt16(rawdata, 12);
			sizeTopX.Meters = BitConverter.ToInt16(rawdata, 14);
			sizeTopZ.Meters = BitConverter.ToInt16(rawdata, 16);
			// Texture numbers and indexes are sign-extended from 16 bits into ints, so a stored
			// 0xFFFF reads as −1.
			bottomTexture = BitConverter.ToInt16(rawdata, 18);
			sizeBottomY.Meters = BitConverter.ToInt16(rawdata, 20);
			textureIndexBottomX = BitConverter.ToInt16(rawdata, 22);
			textureIndexBottomZ = BitConverter.ToInt16(rawdata, 24);
			windowTexture = BitConverter.ToInt16(rawdata, 26);
			sizeWindowY.Meters = BitConverter.ToInt16(rawdata, 28);
			textureIndexWindowX = BitConverter.ToInt16(rawdata, 30);
			textureIndexWindowY = BitConverter.ToInt16(rawdata, 32);
			textureIndexWindowZ = BitConverter.ToInt16(rawdata, 34);
			topTexture = BitConverter.ToInt16(rawdata, 36);
			sizeTopY.Meters = BitConverter.ToInt16(rawdata, 38);
			textureIndexTopX = BitConverter.ToInt16(rawdata, 40);
			textureIndexTopZ = BitConverter.ToInt16(rawdata, 42);
			roofTexture = BitConverter.ToInt16(rawdata, 44);
			textureIndexRoofX = BitConverter.ToInt16(rawdata, 46);
			// A record shorter than 50 bytes makes BitConverter throw on one of these reads.
			textureIndexRoofZ = BitConverter.ToInt16(rawdata, 48);

		}

		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml(data);

			int count = xmlNode.NumAttributes;
			string att, val;
			for (int i = 0; i < count; i ++)
			{
				att = xmlNode.GetAttributeName(i);
				// Names starting with "sde" are handled by the base class, and any other unknown
				// attribute throws.
				if (att.Substring(0,3) != "sde")
				{
					val = xmlNode.GetAttributeValue(i);
					switch (att)
					{
						case "scale":
							// Scale uses invariant culture, while the integer attributes here use
							// int.Parse with the current culture and throw on non-numeric text.
							scale = double.Parse(val, System.Globalization.NumberFormatInfo.InvariantInfo);
							break;
						case "bottomTexture":
							bottomTexture = int.Parse(val);
							break;
						case "roofTexture":
							roofTexture = int.Parse(val);
							break;
						case "topTexture":
							// This goes through the TopTexture property, which only assigns
							// topTexture, so the effect is the same as the other cases.
							TopTexture = int.Parse(val);
							break;
						case "windowTexture":
							windowTexture = int.Parse(val);
							break;
						default:
							throw new Exception("Unknown attribute " + att + " found");
					}
				}
			}

			count = xmlNode.NumChildren;

			for (int i = 0; i < count; i ++)
			{
				Chilkat.Xml child = xmlNode.GetChild(i);
				switch (child.Tag)
				{
					// Only a PyramidalBuilding child is accepted. Its attributes skip the "sde"
					// filter used above, so an sde attribute here throws like any unknown name.
					case "PyramidalBuilding":
						int inCount = child.NumAttributes;
						for (int j = 0; j < inCount; j ++)
						{
							att = child.GetAttributeName(j);
							val = child.GetAttributeValue(j);
							switch (att)
							{
								case "sizeX":
									// Size attributes go through FSDimension.Xml, which takes the
									// text form. Index attributes use int.Parse.
									sizeX.Xml = val;
									break;
								case "sizeZ":
									sizeZ.Xml = val;
									break;
								case "sizeBottomY":
									sizeBottomY.Xml = val;
									break;
								case "textureIndexBottomX":
									textureIndexBottomX = int.Parse(val);
									break;
								case "textureIndexBottomZ":
									textureIndexBottomZ = int.Parse(val);
									break;
								case "sizeWindowY":
									sizeWindowY.Xml = val;
									break;
								case "textureIndexWindowX":
									textureIndexWindowX = int.Parse(val);
									break;
								case "textureIndexWindowY":
									textureIndexWindowY = int.Parse(val);
									break;
								case "textureIndexWindowZ":
									textureIndexWindowZ = int.Parse(val);
									break;
								case "sizeTopY":
									sizeTopY.Xml = val;
									break;
								case "textureIndexTopX":
									textureIndexTopX = int.Parse(val);
									break;
								case "textureIndexTopZ":
									textureIndexTopZ = int.Parse(val);
									break;
								case "textureIndexRoofX":
									textureIndexRoofX = int.Parse(val);
									break;
								case "textureIndexRoofZ":
									textureIndexRoofZ = int.Parse(val);
									break;
								case "sizeTopX":
									sizeTopX.Xml = val;
									break;
								case "sizeTopZ":
									sizeTopZ.Xml = val;
									break;
								default:
									throw new Exception("Unknown attribute " + att + " found");
							}

						}
						break;
					default:
						// Any other child tag stops the read with an exception, even if some
						// fields are already set.
						throw new Exception("Unexpected Type: " + child.Tag + " Encountered");
				}
			}
		}

		#region Properties

		/// <summary>
		/// Category groups these properties in designers that read System.ComponentModel
		/// attributes. The size properties expose FSDimension.Value, while Code writes Meters.
		/// </summary>
		[Category("Settings")]
		public double SizeX
		{
			get {return sizeX.Value; }
			set { sizeX.Value = value; }
		}

		[Category("Settings")]
		public double SizeZ
		{
			get {return sizeZ.Value; }
			set { sizeZ.Value = value; }
		}

		[Category("Top")]
		public double SizeTopX
		{
			get {return sizeTopX.Value; }
			set { sizeTopX.Value = value; }
		}

		[Category("Top")]
		public double SizeTopZ
		{
			get {return sizeTopZ.Value; }
			set { sizeTopZ.Value = value; }
		}

		[Category("Bottom")]
		public int BottomTexture
		{
			get {return bottomTexture; }
			set { bottomTexture = value; }
		}

		[Category("Bottom")]
		public double SizeBottomY
		{
			get {return sizeBottomY.Value; }
			set { sizeBottomY.Value = value; }
		}

		[Category("Bottom")]
		public int TextureIndexBottomX
		{
			get {return textureIndexBottomX; }
			set { textureIndexBottomX = value; }
		}

		[Category("Bottom")]
		public int TextureIndexBottomZ
		{
			get {return textureIndexBottomZ; }
			set { textureIndexBottomZ = value; }
		}


		[Category("Window")]
		public int WindowTexture
		{
			get {return windowTexture; }
			set { windowTexture = value; }
		}

		[Category("Window")]
		public double SizeWindowY
		{
			get {return sizeWindowY.Value; }
			set { sizeWindowY.Value = value; }
		}
		[Category("Window")]
		public int TextureIndexWindowX
		{
			get {return textureIndexWindowX; }
			set { textureIndexWindowX = value; }
		}

		[Category("Window")]
		public int TextureIndexWindowY
		{
			get {return textureIndexWindowY; }
			set { textureIndexWindowY = value; }
		}

		[Category("Window")]
		public int TextureIndexWindowZ
		{
			get {return textureIndexWindowZ; }
			set { textureIndexWindowZ = value; }
		}

		[Category("Top")]
		public int TopTexture
		{
			get {return topTexture; }
			set { topTexture = value; }
		}

		[Category("Top")]
		public double SizeTopY
		{
			get {return sizeTopY.Value; }
			set { sizeTopY.Value = value; }
		}

		[Category("Top")]
		public int TextureIndexTopX
		{
			get {return textureIndexTopX; }
			set { textureIndexTopX = value; }
		}

		[Category("Top")]
		public int TextureIndexTopZ
		{
			get {return textureIndexTopZ; }
			set { textureIndexTopZ = value; }
		}


		[Category("Roof")]
		public int RoofTexture
		{
			get {return roofTexture; }
			set { roofTexture = value; }
		}

		[Category("Roof")]
		public int TextureIndexRoofX
		{
			get {return textureIndexRoofX; }
			set { textureIndexRoofX = value; }
		}

		[Category("Roof")]
		public int TextureIndexRoofZ
		{
			get {return textureIndexRoofZ; }
			set { textureIndexRoofZ = value; }
		}


		/// <summary>
		/// Scale is a plain double with no range check, and Code writes it unchanged.
		/// </summary>
		[Category("Settings")]
		public double Scale
		{
			get { return scale; }
			set { scale = value; }
		}
		#endregion
	}
}
