using System;
using Chilkat;
using System.ComponentModel;
using WelnoVex.Flightsim;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
	[Serializable]
	public class RidgeRoofBuilding : SceneryBase
	{
		/// <summary>
		/// Scale factor, read from the first four bytes of a binary record or from the outer
		/// element's scale attribute; it is exposed read-only.
		/// </summary>
		private double scale;
		private FSDimension sizeX = new FSDimension();
		private FSDimension sizeZ = new FSDimension();
		private FSDimension sizeBottomY = new FSDimension();

		/// <summary>
		/// Texture numbers for each band of the building; they are stored as ints but come from
		/// signed 16-bit words in binary data.
		/// </summary>
		private int bottomTexture;
		private int roofTexture;
		private int topTexture;
		private int windowTexture;

		private int textureIndexBottomX;
		private int textureIndexBottomZ;
		private int textureIndexWindowX;
		private int textureIndexWindowY;
		private int textureIndexWindowZ;
		private int textureIndexTopX;
		private int textureIndexTopZ;
		private int textureIndexRoofX;
		private int textureIndexRoofZ;
		private int textureIndexGableY;
		private int gableTexture;
		private int textureIndexGableZ;
		private FSDimension sizeWindowY = new FSDimension();
		private FSDimension sizeTopY = new FSDimension();
		private BuildingRoof roofType = BuildingRoof.RIDGE;
		private FSDimension sizeRoofY = new FSDimension();

		public RidgeRoofBuilding(string objectName, byte[] rawdata, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;

			constructor(objectName);
			if (rawdata.Length > 1)
				Decompile(rawdata);
		}


		public RidgeRoofBuilding(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent = parent;

			constructor(objectName);
			ReadXml(xmlNode);
		}


		private void constructor(string objectName)
		{
			type = SceneryObjectType.RidgeRoofBuilding;
			// An empty name falls back to the enum member name, giving "RidgeRoofBuilding".
			if (objectName != string.Empty)
				name = objectName;
			else
				name = type.ToString();
			compiler = FSCompiler.BGLComp;
		}

		public override string Code(FSVersion compileVersion, FileType fileType)
		{
			XmlCode buffer = new XmlCode();

			buffer.OpenElement("GenericBuilding");
			if (fileType == FileType.SDE)
				buffer.Include(base.Code(compileVersion, fileType));

			// Scale and the four texture numbers go on the outer GenericBuilding element; ReadXml
			// accepts exactly these five names there and throws on any other.
			buffer.Attribute("scale", scale, false);
			buffer.Attribute("bottomTexture", bottomTexture, false);
			buffer.Attribute("roofTexture", roofTexture, false);
			buffer.Attribute("topTexture", topTexture, false);
			buffer.CloseAttribute("windowTexture", windowTexture);
			
			// Sizes are written in meters through each FSDimension, next to the texture indices,
			// on the nested RectangularBuilding element that ReadXml parses attribute by
			// attribute.
			buffer.OpenElement("RectangularBuilding");
			buffer.Attribute("roofType", roofType.ToString(), false);
			buffer.Attribute("sizeX", sizeX.Meters, false);
			buffer.Attribute("sizeZ", sizeZ.Meters, false);
			buffer.Attribute("sizeBottomY", sizeBottomY.Meters, false);
			buffer.Attribute("textureIndexBottomX", textureIndexBottomX, false);
			buffer.Attribute("textureIndexBottomZ", textureIndexBottomZ, false);

			buffer.Attribute("sizeWindowY", sizeWindowY.Meters, false);
			buffer.Attribute("textureIndexWindowX", textureIndexWindowX, false);
			buffer.Attribute("textureIndexWindowY", textureIndexWindowY, false);
			buffer.Attribute("textureIndexWindowZ", textureIndexWindowZ, false);

			buffer.Attribute("sizeTopY", sizeTopY.Meters, false);
			buffer.Attribute("textureIndexTopX", textureIndexTopX, false);
			buffer.Attribute("textureIndexTopZ", textureIndexTopZ, false);
			buffer.Attribute("textureIndexRoofX", textureIndexRoofX, false);
			buffer.Attribute("textureIndexRoofZ", textureIndexRoofZ, false);

			buffer.Attribute("sizeRoofY", sizeRoofY.Meters, false);
			buffer.Attribute("gableTexture", gableTexture, false);
			buffer.Attribute("textureIndexGableY", textureIndexGableY, false);
			// The gable Z index is the last attribute and goes through CloseElement rather than
			// Attribute; the outer element is then closed by name.
			buffer.CloseElement("textureIndexGableZ", textureIndexGableZ);


			buffer.CloseElement("GenericBuilding");
			return buffer.Output;
		}

		public override ObjectDraw Draw()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#region Decompile
		public override void Decompile(byte[] rawdata)
		{
			base.Decompile(rawdata);

			// Each addOffset call pairs a field name with its byte position and type; the layout
			// is a 4-byte float at 0 followed by 2-byte words at 4 through 52.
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

			scale = BitConverter.ToSingle(b, 0);
			// The roof type comes from the word listed as subType at offset 8; the cast accepts
			// any 16-bit number, including one that has no named BuildingRoof member.
			roofType = (BuildingRoof)BitConverter.ToInt16(rawdata, 8);
			// Each word is read as a signed 16-bit value in the machine's byte order, so sizes
			// range from -32768 to 32767 meters. The last read at offset 52 needs rawdata to hold
			// at least 54 bytes, or BitConverter throws.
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

			sizeRoofY.Meters = BitConverter.ToInt16(rawdata, 46);
			textureIndexGableY = BitConverter.ToInt16(rawdata, 48);
			gableTexture = BitConverter.ToInt16(rawdata, 50);
			textureIndexGableZ = BitConverter.ToInt16(rawdata, 52);
		}
		#endregion

		#region XML
		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml(data);

			int cnt = xmlNode.NumAttributes;
			string attrib;
			string value;

			for(int i = 0; i < cnt; i++)
			{
				attrib = xmlNode.GetAttributeName(i);
				// Attributes beginning with "sde" are passed over; every other name must be one of
				// the five below, or loading stops with an exception.
				if (attrib.Substring(0, 3) == "sde")
					continue;
				value = xmlNode.GetAttributeValue(i);
				switch (attrib)
				{
					case "scale":
						// Scale is parsed with the invariant culture, so "0.5" reads as 0.5 in any
						// locale; the integer fields below use int.Parse with the current culture.
						scale = double.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
						break;
					case "bottomTexture":
						bottomTexture = int.Parse(value);
						break;
					case "roofTexture":
						roofTexture = int.Parse(value);
						break;
					case "topTexture":
						// This goes through the TopTexture property, whose setter only stores into
						// topTexture, so the effect matches the direct assignments around it.
						TopTexture = int.Parse(value);
						break;
					case "windowTexture":
						windowTexture = int.Parse(value);
						break;

					default:
						throw new Exception("Unknown attribute " + attrib + " found");
				}
			}

			cnt = xmlNode.NumChildren;
			Chilkat.Xml xmltemp;
			int acnt;
			for(int i = 0; i < cnt; i++)
			{
				xmltemp = xmlNode.GetChild(i);
				// Only a RectangularBuilding child is accepted and any other tag throws; if
				// several such children appear, later ones overwrite the values set by earlier
				// ones.
				switch (xmltemp.Tag)
				{
					case "RectangularBuilding":
						acnt = xmltemp.NumAttributes;
						for (int j = 0; j < acnt; j++)
						{
							attrib = xmltemp.GetAttributeName(j);
							value = xmltemp.GetAttributeValue(j);
							// Unlike the outer loop, this one has no "sde" skip, so such an
							// attribute on the child element throws in the default case.
							switch (attrib)
							{
								case "roofType":
									roofType = (BuildingRoof)Enum.Parse(typeof(BuildingRoof), value);
									break;
								case "sizeX":
									// Sizes are handed over as their raw text through each
									// FSDimension's Xml property instead of being parsed here.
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

								default:
									throw new Exception("Unknown attribute " + attrib + " found");
							}
						}
						break;

					default:
						throw new Exception("Unexpected Type: " + xmltemp.Tag + " Encountered");
				}
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Category names group these properties in a property-grid editor; this size property
		/// returns the full value, while the other size properties are truncated to int.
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
			// The cast drops any fractional part, so a size of 12.7 reads as 12; the setter stores
			// the int as given.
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
