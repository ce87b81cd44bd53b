/*
 * Models a peaked-roof building as a generic building, with a scale and four texture numbers,
 * wrapping a rectangular body. Each of the body's bottom, window, top and roof sections has a
 * height and texture indices. A 50-byte binary record or an XML node fills the fields, and Code
 * writes them back as a GenericBuilding element with one RectangularBuilding child. The XML reader
 * mirrors that nesting: top-level attributes carry the generic fields and the child carries the
 * geometry. Section sizes are FSDimension values stored in meters, so the size properties follow
 * the global unit setting while XML output stays in meters.
 */
using System;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
	[Serializable()]
	public class PeakedRoofBuilding : SceneryBase
	{
		#region Class Member Declarations

		private double scale;
		private FSDimension sizeX			= new FSDimension();
		private FSDimension sizeZ			= new FSDimension();
		private int bottomTexture;
		private FSDimension sizeBottomY		= new FSDimension();
		private int textureIndexBottomX;
		private int textureIndexBottomZ;
		private int windowTexture;
		private FSDimension sizeWindowY		= new FSDimension();
		private int textureIndexWindowX;
		private int textureIndexWindowY;
		private int textureIndexWindowZ;
		private int topTexture;
		private FSDimension sizeTopY		= new FSDimension();
		private int textureIndexTopX;
		private int textureIndexTopZ;
		private int roofTexture;
		private int textureIndexRoofX;
		private int textureIndexRoofZ;
		/// <summary>
		/// Starts as PEAKED. The binary reader replaces it from the word at offset 8, and XML
		/// replaces it from the roofType attribute, so another roof type can end up here.
		/// </summary>
		private BuildingRoof roofType		= BuildingRoof.PEAKED;
		private FSDimension sizeRoofY		= new FSDimension();
		private int textureIndexRoofY;

		#endregion

		#region Constructors

		/// <summary>
		/// Raw data of length 0 or 1 leaves every field at its default, with roofType still PEAKED.
		/// </summary>
		public PeakedRoofBuilding(string objectName, byte[] rawdata, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;

			constructor(objectName);
			if (rawdata.Length > 1) Decompile(rawdata);
		}
		public PeakedRoofBuilding(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent = parent;
			constructor(objectName);
			ReadXml(xmlNode);
		}
		/// <summary>
		/// Shared setup: fixes the object type, uses the type name when objectName is empty, and
		/// selects BGLComp.
		/// </summary>
		private void constructor(string objectName)
		{
			this.type = SceneryObjectType.PeakedRoofBuilding;

			if (objectName != string.Empty) this.name = objectName;
			else this.name = type.ToString();
			this.compiler = SceneryFile.FSCompiler.BGLComp;
		}
		#endregion

		#region Overridden Methods

		/// <summary>
		/// Writes the generic attributes on an outer GenericBuilding element, with windowTexture
		/// going through CloseAttribute. It then opens a RectangularBuilding element holding the
		/// roof type and section geometry, and finally closes GenericBuilding.
		/// </summary>
		public override string Code(FSVersion compileVersion, SceneryFile.FileType fileType)
		{
			Common.XmlCode sb = new WelnoVex.Flightsim.Common.XmlCode(false);

			sb.OpenElement("GenericBuilding");
			if (fileType == SceneryFile.FileType.SDE) sb.Include(base.Code(compileVersion, fileType));
			sb.Attribute("scale", this.scale, false);
			sb.Attribute("bottomTexture", this.bottomTexture, false);
			sb.Attribute("roofTexture", this.roofTexture, false);
			sb.Attribute("topTexture", this.topTexture, false);
			sb.CloseAttribute("windowTexture", this.windowTexture);

			sb.OpenElement("RectangularBuilding");
			sb.Attribute("roofType", this.roofType.ToString(), false);
			// Footprint and section heights are cast to int, truncating toward zero, so a 12.75 m
			// size is written as 12; sizeRoofY is the exception and keeps its two decimals.
			sb.Attribute("sizeX", (int)this.sizeX.Meters, false);
			sb.Attribute("sizeZ", (int)this.sizeZ.Meters, false);
			sb.Attribute("sizeBottomY", (int)this.sizeBottomY.Meters, false);
			sb.Attribute("textureIndexBottomX", this.textureIndexBottomX, false);
			sb.Attribute("textureIndexBottomZ", this.textureIndexBottomZ, false);
			sb.Attribute("sizeWindowY", (int)this.sizeWindowY.Meters, false);
			sb.Attribute("textureIndexWindowX", this.textureIndexWindowX, false);
			sb.Attribute("textureIndexWindowY", this.textureIndexWindowY, false);
			sb.Attribute("textureIndexWindowZ", this.textureIndexWindowZ, false);
			sb.Attribute("sizeTopY", (int)this.sizeTopY.Meters, false);
			sb.Attribute("textureIndexTopX", this.textureIndexTopX, false);
			sb.Attribute("textureIndexTopZ", this.textureIndexTopZ, false);
			sb.Attribute("textureIndexRoofX", this.textureIndexRoofX, false);
			sb.Attribute("textureIndexRoofZ", this.textureIndexRoofZ, false);
			sb.Attribute("sizeRoofY", this.sizeRoofY.Meters, false);
			// The last attribute is read through the TextureIndexRoofY property, which returns the
			// same field.
			sb.CloseElement("textureIndexRoofY", this.TextureIndexRoofY);

			sb.CloseElement("GenericBuilding");
			return sb.Output;
		}
		public override ObjectDraw Draw()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		/// <summary>
		/// Registers each field's offset and width for the base class, then reads the record. The
		/// record holds a float scale at 0 followed by 16-bit words up to offset 48, so the data
		/// must be at least 50 bytes long or BitConverter throws.
		/// </summary>
		public override void Decompile(byte [] rawdata)
		{
			base.Decompile(rawdata);

			addOffset("scale", 0, DataType.Float);
			// id and size are registered for the layout only; no field stores them.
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
			addOffset("textureIndexRoofY", 48, DataType.Word);

			scale = BitConverter.ToSingle(rawdata, 0);
			// The subType word is cast straight to BuildingRoof, so a number with no matching
			// member is still stored.
			roofType = (BuildingRoof) BitConverter.ToInt16(rawdata, 8);
			// Words are read with ToInt16, so they are signed: bytes FF FF give -1. Sizes are
			// taken directly as meters.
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
			textureIndexRoofY = BitConverter.ToInt16(rawdata, 48);
		}

		/// <summary>
		/// Reads the generic fields from the node's own attributes, then walks its children, each
		/// of which must be a RectangularBuilding element carrying the geometry.
		/// </summary>
		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml (data);

			int nodecount = this.xmlNode.NumAttributes;
			string name, value;
			for (int i = 0; i < nodecount; i++)
			{
				name = xmlNode.GetAttributeName(i);
				// sde-prefixed attributes are skipped here; names shorter than three characters
				// make Substring throw.
				if (name.Substring(0, 3) == "sde") continue;

				value = xmlNode.GetAttributeValue(i);
				switch (name)
				{
					case "scale":
						// scale is parsed with the invariant culture, so a decimal point is
						// expected regardless of locale, while the texture numbers use int.Parse
						// with the current culture.
						this.scale				= double.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
						break;
					case "bottomTexture":
						this.bottomTexture		= int.Parse(value);
						break;
					case "roofTexture":
						this.roofTexture		= int.Parse(value);
						break;
					case "topTexture":
						// Assigned through the TopTexture property, which sets the same field as a
						// direct assignment.
						this.TopTexture			= int.Parse(value);
						break;
					case "windowTexture":
						this.windowTexture		= int.Parse(value);
						break;
					default:
						throw new Exception("Unknown attribute " + name + " found");
				}
			}
			// Children are read after the attributes. A node with no children keeps the geometry
			// defaults, and several RectangularBuilding children apply in order, with later values
			// overriding earlier ones.
			nodecount = this.xmlNode.NumChildren;

			for (int i = 0; i < nodecount; i++)
			{
				Chilkat.Xml childnode = this.xmlNode.GetChild(i);

				switch (childnode.Tag)
				{
					case "RectangularBuilding":
						int subcount = childnode.NumAttributes;
						for (int subidx = 0; subidx < subcount; subidx++)
						{
							// Unlike the top-level attributes, child attributes are not filtered
							// for the sde prefix, so any such attribute here reaches the default
							// case and throws.
							name = childnode.GetAttributeName(subidx);
							value = childnode.GetAttributeValue(subidx);
							switch (name)
							{
								case "roofType":
									// Enum.Parse is case-sensitive and throws for a name outside
									// BuildingRoof, so "peaked" in lower case fails.
									this.roofType			= (BuildingRoof) Enum.Parse(typeof(BuildingRoof), value);
									break;
								case "sizeX":
									// Size attributes go through FSDimension.Xml, so a unit suffix
									// is accepted: "40F" is stored as about 12.19 m.
									this.sizeX.Xml			= value;
									break;
								case "sizeZ":
									this.sizeZ.Xml			= value;
									break;
								case "sizeBottomY":
									this.sizeBottomY.Xml	= value;
									break;
								case "textureIndexBottomX":
									this.textureIndexBottomX= int.Parse(value);
									break;
								case "textureIndexBottomZ":
									this.textureIndexBottomZ= int.Parse(value);
									break;
								case "sizeWindowY":
									this.sizeWindowY.Xml	= value;
									break;
								case "textureIndexWindowX":
									this.textureIndexWindowX= int.Parse(value);
									break;
								case "textureIndexWindowY":
									this.textureIndexWindowY= int.Parse(value);
									break;
								case "textureIndexWindowZ":
									this.textureIndexWindowZ= int.Parse(value);
									break;
								case "sizeTopY":
									this.sizeTopY.Xml		= value;
									break;
								case "textureIndexTopX":
									this.textureIndexTopX	= int.Parse(value);
									break;
								case "textureIndexTopZ":
									this.textureIndexTopZ	= int.Parse(value);
									break;
								case "textureIndexRoofX":
									this.textureIndexRoofX	= int.Parse(value);
									break;
								case "textureIndexRoofZ":
									this.textureIndexRoofZ	= int.Parse(value);
									break;
								case "sizeRoofY":
									this.sizeRoofY.Xml		= value;
									break;
								case "textureIndexRoofY":
									this.textureIndexRoofY	= int.Parse(value);
									break;
								default:
									throw new Exception("Unknown attribute " + name + " found");
							}
						}
						break;
					default:
						// Any child element other than RectangularBuilding aborts reading with an
						// exception.
						throw new Exception("Unexpected Type: " + childnode.Tag + " Encountered");
				}
			}
		}
		#endregion

		#region Public Behaviours
		#region Peaked Roof Specific Fields
		/// <summary>
		/// Unlike the other section heights, SizeRoofY is a double, so fractional roof heights
		/// survive.
		/// </summary>
		[System.ComponentModel.Category("Roof")]
		public double SizeRoofY
		{
			get{return sizeRoofY.Value;}
			set{sizeRoofY.Value = value;}
		}
		[System.ComponentModel.Category("Roof")]
		public int TextureIndexRoofY
		{
			get{return textureIndexRoofY;}
			set{textureIndexRoofY = value;}
		}
		#endregion

		#region Generic Building Fields

		/// <summary>
		/// Scale has no setter; it changes only through the binary reader or the XML scale
		/// attribute.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		public double Scale
		{
			get{return scale;}
		}
		[System.ComponentModel.Category("Bottom")]
		public int BottomTexture
		{
			get{return bottomTexture;}
			set{bottomTexture = value;}
		}
		[System.ComponentModel.Category("Roof")]
		public int RoofTexture
		{
			get{return roofTexture;}
			set{roofTexture = value;}
		}
		[System.ComponentModel.Category("Top")]
		public int TopTexture
		{
			get{return topTexture;}
			set{topTexture = value;}
		}
		[System.ComponentModel.Category("Window")]
		public int WindowTexture
		{
			get{return windowTexture;}
			set{windowTexture = value;}
		}
		/// <summary>
		/// Size properties cast the unit-dependent Value to int, truncating toward zero: 3.048 m
		/// shown in feet is 10.0, but 3 m in feet is 9.84 and shows as 9.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		public int SizeX
		{
			get{return (int) sizeX.Value;}
			set{sizeX.Value = value;}
		}
		[System.ComponentModel.Category("Settings")]
		public int SizeZ
		{
			get{return (int) sizeZ.Value;}
			set{sizeZ.Value = value;}
		}
		[System.ComponentModel.Category("Bottom")]
		public int SizeBottomY
		{
			get{return (int) sizeBottomY.Value;}
			set{sizeBottomY.Value = value;}
		}
		[System.ComponentModel.Category("Bottom")]
		public int TextureIndexBottomX
		{
			get{return textureIndexBottomX;}
			set{textureIndexBottomX = value;}
		}
		[System.ComponentModel.Category("Window")]
		public int SizeWindowY
		{
			get{return (int) sizeWindowY.Value;}
			set{sizeWindowY.Value = value;}
		}
		[System.ComponentModel.Category("Window")]
		public int TextureIndexWindowX
		{
			get{return textureIndexWindowX;}
			set{textureIndexWindowX = value;}
		}
		[System.ComponentModel.Category("Window")]
		public int TextureIndexWindowY
		{
			get{return textureIndexWindowY;}
			set{textureIndexWindowY = value;}
		}
		[System.ComponentModel.Category("Window")]
		public int TextureIndexWindowZ
		{
			get{return textureIndexWindowZ;}
			set{textureIndexWindowZ = value;}
		}
		[System.ComponentModel.Category("Top")]
		public int SizeTopY
		{
			get{return (int) sizeTopY.Value;}
			set{sizeTopY.Value = value;}
		}
		[System.ComponentModel.Category("Top")]
		public int TextureIndexTopX
		{
			get{return textureIndexTopX;}
			set{textureIndexTopX = value;}
		}
		[System.ComponentModel.Category("Top")]
		public int TextureIndexTopZ
		{
			get{return textureIndexTopZ;}
			set{textureIndexTopZ = value;}
		}
		[System.ComponentModel.Category("Roof")]
		public int TextureIndexRoofX
		{
			get{return textureIndexRoofX;}
			set{textureIndexRoofX = value;}
		}
		[System.ComponentModel.Category("Roof")]
		public int TextureIndexRoofZ
		{
			get{return textureIndexRoofZ;}
			set{textureIndexRoofZ = value;}
		}
		#endregion

		#region Generic Building Properties
		/// <summary>
		/// RoofType is read-only here; it follows the binary record or XML input.
		/// </summary>
		[System.ComponentModel.Category("Roof")]
		public BuildingRoof RoofType
		{
			get{return this.roofType;}
		}
		#endregion

		#endregion

	}

}
