using System;
using System.ComponentModel;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
	[Serializable()]
	public class MultiSidedBuilding : SceneryBase
	{
		/// <summary>
		/// Scale is the one floating-point field: a 4-byte float in the binary record, and a number
		/// parsed with invariant culture from XML.
		/// </summary>
		private double scale;
		private int bottomTexture;
		private int roofTexture;
		private int topTexture;
		private int windowTexture;
		private int buildingSides;
		private bool smoothing;
		private Types.FSDimension sizeX = new WelnoVex.Flightsim.Types.FSDimension();
		private Types.FSDimension sizeZ = new WelnoVex.Flightsim.Types.FSDimension();
		private Types.FSDimension sizeBottomY = new WelnoVex.Flightsim.Types.FSDimension();
		private int textureIndexBottomX;
		private Types.FSDimension sizeWindowY = new WelnoVex.Flightsim.Types.FSDimension();
		private int textureIndexWindowX;
		private int textureIndexWindowY;
		private Types.FSDimension sizeTopY = new WelnoVex.Flightsim.Types.FSDimension();
		private int textureIndexTopX;
		private Types.FSDimension sizeRoofY = new WelnoVex.Flightsim.Types.FSDimension();
		private int textureIndexRoofX;
		private int textureIndexRoofY;
		private int textureIndexRoofZ;


		public MultiSidedBuilding(string objectName, byte[] rawdata, int offset, SceneryBase parent)
		{
			this.parent=parent;
			this.offset = offset;
			constructor(objectName);
			if (rawdata.Length > 1) Decompile(rawdata);
		}

		/// <summary>
		/// Builds the object from XML, with parent and name set before ReadXml runs.
		/// </summary>
		public MultiSidedBuilding(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent=parent;
			constructor(objectName);
			ReadXml(xmlNode);
		}

		/// <summary>
		/// Shared set-up for both constructors: it fixes the object type and marks the object for
		/// the BGLComp compiler. An empty name falls back to the type name, here
		/// "MultiSidedBuilding"; a null name is not equal to string.Empty, so it is stored as null.
		/// </summary>
		private void constructor(string objectName)
		{
			type=Enumerations.SceneryObjectType.MultiSidedBuilding;
			if (objectName!=string.Empty) name=objectName;
			else name=this.type.ToString();
			compiler=SceneryFile.FSCompiler.BGLComp;
		}

		#region SceneryBase

		/// <summary>
		/// Produces the XML text for this building: scale and the four texture numbers on the outer
		/// GenericBuilding element, and the geometry on the nested MultiSidedBuilding element.
		/// These attribute names are the ones ReadXml accepts on those two elements.
		/// </summary>
		public override string Code(Flightsim.Enumerations.FSVersion compileVersion, SceneryFile.FileType fileType)
		{
            Common.XmlCode xml = new WelnoVex.Flightsim.Common.XmlCode(false);

			xml.OpenElement("GenericBuilding");
            // Only SDE output gets the base object's code included at the start of the element;
            // other file types get just this building's fields.
            if (fileType == SceneryFile.FileType.SDE) xml.Include(base.Code(compileVersion, fileType));

			xml.Attribute("scale", this.scale, false);
			xml.Attribute("bottomTexture", this.bottomTexture, false);
			xml.Attribute("roofTexture", this.roofTexture, false);
			xml.Attribute("topTexture", this.topTexture, false);
            xml.CloseAttribute("windowTexture", this.windowTexture);

            xml.OpenElement("MultiSidedBuilding");
			xml.Attribute("buildingSides", this.buildingSides, false);
			xml.Attribute("smoothing", this.smoothing, false);
			xml.Attribute("sizeX", this.sizeX.Meters, false); 
			xml.Attribute("sizeZ", this.sizeZ.Meters, false);
			xml.Attribute("sizeBottomY", this.sizeBottomY.Meters, false);
			xml.Attribute("textureIndexBottomX", this.textureIndexBottomX, false);
			xml.Attribute("sizeWindowY", this.sizeWindowY.Meters, false);
			xml.Attribute("textureIndexWindowX", this.textureIndexWindowX, false);
			xml.Attribute("textureIndexWindowY", this.textureIndexWindowY, false);
			xml.Attribute("sizeTopY", this.sizeTopY.Meters, false);
			xml.Attribute("textureIndexTopX", this.textureIndexTopX, false);
			xml.Attribute("sizeRoofY", this.sizeRoofY.Meters, false);
			xml.Attribute("textureIndexRoofX", this.textureIndexRoofX, false);
			xml.Attribute("textureIndexRoofY", this.textureIndexRoofY, false);
            xml.CloseElement("textureIndexRoofZ", this.textureIndexRoofZ);

            xml.CloseElement("GenericBuilding");
            
			return xml.Output;
		}

		/// <summary>
		/// Drawing is not supported for this object; every call throws.
		/// </summary>
		public override ObjectDraw Draw()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Decodes a fixed-layout record after the base decoder has run. The last word read starts
		/// at byte 42, so rawdata must be at least 44 bytes or BitConverter throws. Each field is
		/// first registered by name, offset and data type. The id, size and subType words are
		/// registered but not kept in fields.
		/// </summary>
		public override void Decompile(byte[] rawdata)
		{
			base.Decompile(rawdata);

			addOffset("scale", 0, Enumerations.DataType.Float);
			addOffset("id", 4, Enumerations.DataType.Word);
			addOffset("size", 6, Enumerations.DataType.Word);
			addOffset("subType", 8, Enumerations.DataType.Word);
			addOffset("buildingSides", 10, Enumerations.DataType.Word);
			addOffset("sizeX", 12, Enumerations.DataType.Word);
			addOffset("sizeZ", 14, Enumerations.DataType.Word);
			addOffset("bottomTexture", 16, Enumerations.DataType.Word);
			addOffset("sizeBottomY", 18, Enumerations.DataType.Word);
			addOffset("textureIndexBottomX", 20, Enumerations.DataType.Word);
			addOffset("windowTexture", 22, Enumerations.DataType.Word);
			addOffset("sizeWindowY", 24, Enumerations.DataType.Word);
			addOffset("textureIndexWindowX", 26, Enumerations.DataType.Word);
			addOffset("textureIndexWindowY", 28, Enumerations.DataType.Word);
			addOffset("topTexture", 30, Enumerations.DataType.Word);
			addOffset("sizeTopY", 32, Enumerations.DataType.Word);
			addOffset("textureIndexTopX", 34, Enumerations.DataType.Word);
			addOffset("roofTexture", 36, Enumerations.DataType.Word);
			addOffset("sizeRoofY", 38, Enumerations.DataType.Word);
			addOffset("textureIndexRoofX", 40, Enumerations.DataType.Word);
			addOffset("textureIndexRoofZ", 42, Enumerations.DataType.Word);

			this.scale=BitConverter.ToSingle(b, 0);
			// ToInt16 reads each word as a signed value, so a stored 0xFFFF becomes -1 rather than
			// 65535. For example, bytes 06 00 at offset 10 give buildingSides = 6 on a
			// little-endian machine.
			this.buildingSides=BitConverter.ToInt16(rawdata, 10);
			this.sizeX.Meters=BitConverter.ToInt16(rawdata, 12);
			this.sizeZ.Meters=BitConverter.ToInt16(rawdata, 14);
			this.bottomTexture=BitConverter.ToInt16(rawdata, 16);
			this.sizeBottomY.Meters=BitConverter.ToInt16(rawdata, 18);
			this.textureIndexBottomX=BitConverter.ToInt16(rawdata, 20);
			this.windowTexture=BitConverter.ToInt16(rawdata, 22);
			this.sizeWindowY.Meters=BitConverter.ToInt16(rawdata, 24);
			this.textureIndexWindowX=BitConverter.ToInt16(rawdata, 26);
			this.textureIndexWindowY=BitConverter.ToInt16(rawdata, 28);
			this.topTexture=BitConverter.ToInt16(rawdata, 30);
			this.sizeTopY.Meters=BitConverter.ToInt16(rawdata, 32);
			this.textureIndexTopX=BitConverter.ToInt16(rawdata, 34);
			this.roofTexture=BitConverter.ToInt16(rawdata, 36);
			this.sizeRoofY.Meters=BitConverter.ToInt16(rawdata, 38);
			this.textureIndexRoofX=BitConverter.ToInt16(rawdata, 40);
			this.textureIndexRoofZ=BitConverter.ToInt16(rawdata, 42);
		}

		/// <summary>
		/// Works on this.xmlNode after base.ReadXml(data) has run. Outer attributes starting with
		/// "sde" are skipped as already handled; of the rest, only scale and the four texture
		/// numbers are allowed, and any other name throws. Every child must then be a
		/// MultiSidedBuilding element whose attributes fill the geometry fields. Any other child
		/// tag or attribute name throws.
		/// </summary>
		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml(data);

			// handle attributes of this element (if any)
			int max=this.xmlNode.NumAttributes;
			string name;
			string value;
			for (int i = 0; i < max; i++)
			{
				name=this.xmlNode.GetAttributeName(i);
				if (name.Substring(0,3)=="sde"); // ignore - already proccessed
				else
				{
					value=this.xmlNode.GetAttributeValue(i);
					switch(name)
					{
						case "scale": 
							// Invariant culture makes "1.5" parse as 1.5 whatever the machine's
							// locale. The integer fields use Int32.Parse with the current culture
							// and throw on non-numeric text.
							this.scale=Double.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo); 
							break;
						case "bottomTexture": 
							this.bottomTexture=Int32.Parse(value); 
							break;
						case "roofTexture": 
							this.roofTexture=Int32.Parse(value); 
							break;
						case "topTexture": 
							this.topTexture=Int32.Parse(value); 
							break;
						case "windowTexture": 
							this.windowTexture=Int32.Parse(value); 
							break;
						default:
							throw new Exception("Unknown attribute "+name+" found");
					}
				}
			}

			// handle children of this element (if any)
			max = xmlNode.NumChildren;
			Chilkat.Xml ch;
			SceneryBase sb = new SceneryBase();

			for (int i = 0; i < max; i++)
			{
				ch=xmlNode.GetChild(i);
				switch(ch.Tag)
				{
					// More than one MultiSidedBuilding child is accepted. Each child overwrites
					// only the fields its attributes name, so for a repeated attribute the last
					// child wins.
					case "MultiSidedBuilding":
						// read child xml node
						int chMax=ch.NumAttributes;
						for (int j = 0; j < chMax; j++)
						{
							name=ch.GetAttributeName(j);
							value=ch.GetAttributeValue(j);
							switch(name)
							{
								case "sizeX": 
									// Sizes are handed to FSDimension as text through its Xml
									// setter rather than parsed here.
									this.sizeX.Xml=value; 
									break;
								case "sizeZ": 
									this.sizeZ.Xml=value; 
									break;
								case "sizeBottomY": 
									this.sizeBottomY.Xml=value; 
									break;
								case "textureIndexBottomX": 
									this.textureIndexBottomX=Int32.Parse(value); 
									break;
								case "sizeWindowY": 
									this.sizeWindowY.Xml=value; 
									break;
								case "textureIndexWindowX": 
									this.textureIndexWindowX=Int32.Parse(value); 
									break;
								case "textureIndexWindowY": 
									this.textureIndexWindowY=Int32.Parse(value); 
									break;
								case "sizeTopY": 
									this.sizeTopY.Xml=value; 
									break;
								case "sizeRoofY": 
									this.sizeRoofY.Xml=value; 
									break;
								case "textureIndexTopX": 
									this.textureIndexTopX=Int32.Parse(value); 
									break;
								case "textureIndexRoofX": 
									this.textureIndexRoofX=Int32.Parse(value); 
									break;
								case "textureIndexRoofY": 
									this.textureIndexRoofY=Int32.Parse(value); 
									break;
								case "textureIndexRoofZ": 
									this.textureIndexRoofZ=Int32.Parse(value); 
									break;
								case "buildingSides": 
									this.buildingSides=Int32.Parse(value); 
									break;
								case "smoothing": 
									// The smoothing text becomes a bool through
									// FSConvert.ConvertStBool.
									this.smoothing=Common.FSConvert.ConvertStBool(value); 
									break;
								default:
									throw new Exception("Unknown attribute "+name+" found");
							}
						}									
						break;
					default:
						throw new Exception("Unexpected Type: "+ch.Tag+" Encountered");
				}
			}
		}



		#endregion
		#region Properties

		/// <summary>
		/// The properties below read and write the fields with no range checks; the double-typed
		/// sizes pass through FSDimension.Value.
		/// </summary>
		[Category("Settings")]
		public int BuildingSides
		{
			get { return this.buildingSides; }
			set { this.buildingSides=value; }
		}

		[Category("Settings")]
		public bool Smoothing
		{
			get { return this.smoothing; }
			set { this.smoothing=value; }
		}

		[Category("Settings")]
		public double SizeX
		{
			get { return this.sizeX.Value; }
			set { this.sizeX.Value=value; }
		}

		[Category("Settings")]
		public double SizeZ
		{
			get { return this.sizeZ.Value; }
			set { this.sizeZ.Value=value; }
		}

		[Category("Bottom")]
		public double SizeBottomY
		{
			get { return this.sizeBottomY.Value; }
			set { this.sizeBottomY.Value=value; }
		}

		[Category("Bottom")]
		public int TextureIndexBottomX
		{
			get { return this.textureIndexBottomX; }
			set { this.textureIndexBottomX=value; }
		}

		[Category("Window")]
		public double SizeWindowY
		{
			get { return this.sizeWindowY.Value; }
			set { this.sizeWindowY.Value=value; }
		}

		[Category("Window")]
		public int TextureIndexWindowX
		{
			get { return this.textureIndexWindowX; }
			set { this.textureIndexWindowX=value; }
		}

		[Category("Window")]
		public int TextureIndexWindowY
		{
			get { return this.textureIndexWindowY; }
			set { this.textureIndexWindowY=value; }
		}

		[Category("Top")]
		public double SizeTopY
		{
			get { return this.sizeTopY.Value; }
			set { this.sizeTopY.Value=value; }
		}

		[Category("Top")]
		public int TextureIndexTopX
		{
			get { return this.textureIndexTopX; }
			set { this.textureIndexTopX=value; }
		}

		[Category("Roof")]
		public double SizeRoofY
		{
			get { return this.sizeRoofY.Value; }
			set { this.sizeRoofY.Value=value; }
		}

		[Category("Roof")]
		public int TextureIndexRoofX
		{
			get { return this.textureIndexRoofX; }
			set { this.textureIndexRoofX=value; }
		}

		[Category("Roof")]
		public int TextureIndexRoofY
		{
			get { return this.textureIndexRoofY; }
			set { this.textureIndexRoofY=value; }
		}

		[Category("Roof")]
		public int TextureIndexRoofZ
		{
			get { return this.textureIndexRoofZ; }
			set { this.textureIndexRoofZ=value; }
		}
		#endregion

		#region Old Properties
		/// <summary>
		/// These properties expose the values that come from the outer GenericBuilding element's
		/// attributes.
		/// </summary>
		[Category("Settings")]
		public double Scale
		{
			get { return this.scale; }
			set { this.scale=value; }
		}

		[Category("Bottom")]
		public int BottomTexture
		{
			get { return this.bottomTexture; }
			set { this.bottomTexture=value; }
		}

		[Category("Roof")]
		public int RoofTexture
		{
			get { return this.roofTexture; }
			set { this.roofTexture=value; }
		}

		[Category("Top")]
		public int TopTexture
		{
			get { return this.topTexture; }
			set { this.topTexture=value; }
		}

		[Category("Window")]
		public int WindowTexture
		{
			get { return this.windowTexture; }
			set { this.windowTexture=value; }
		}
		#endregion
	}
}
