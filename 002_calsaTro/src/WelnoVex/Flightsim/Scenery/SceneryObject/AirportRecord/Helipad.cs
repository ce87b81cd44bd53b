/*
 * Reads a helipad record from a 36-byte binary block or from XML attributes, and writes it as a
 * Helipad XML element with no children. In the binary form, byte 6 is the surface and byte 7 packs
 * the helipad type with the transparent and closed flags. Position integers sit at 12, 16 and 20,
 * and length, width and heading floats at 24, 28 and 32. Color bytes 8–11 appear only in the
 * offset map: no field stores them and Code writes none. Latitude, longitude and altitude come
 * from the base class and are converted through their Bgl, Xml and Decimal members.
 */
using System;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.General;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Types;
using Chilkat;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
	public class Helipad : SceneryBase
	{
		private RunwaySurface		surface;
		private HelipadType			helipadType;
		private FSDimension			length  = new FSDimension();
		private FSDimension			width = new FSDimension();
		private bool				transparent;
		private bool				closed;

		#region constructors...
		public Helipad(string objectName, byte[] rawdata, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;
			constructor(objectName);
			if (rawdata.Length > 1) Decompile(rawdata);
		}

		public Helipad(string objectName, Xml xmlNode, SceneryBase parent)
		{
			this.parent = parent;
			constructor(objectName);
			ReadXml(xmlNode);
		}

		private void constructor(string objectName)
		{
			type = SceneryObjectType.Helipad;
			// An empty name falls back to the type's name.
			if (objectName != string.Empty) name = objectName;
			else name = type.ToString();
			compiler = SceneryFile.FSCompiler.BGLComp;
		}
		#endregion constructors...

		#region CODE
		public override string Code(FSVersion compileVersion, SceneryFile.FileType fileType)
		{
			XmlCode xml = new XmlCode();
			
			xml.OpenElement("Helipad");
			// Base attributes are written only for SDE output.
			if (fileType == SceneryFile.FileType.SDE) xml.Include(base.Code(compileVersion, fileType));
			xml.Attribute("lat", latitude.Decimal);
			xml.Attribute("lon", longitude.Decimal);
			// Altitude, length and width each pass their value together with their own format.
			xml.Attribute("alt", altitude.Value, altitude.Format);
			xml.Attribute("surface", surface.ToString());
			xml.Attribute("heading", heading);
			xml.Attribute("length", length.Value, length.Format);
			xml.Attribute("width", width.Value, width.Format);
			xml.Attribute("type", helipadType.ToString());
			xml.Attribute("closed", closed);
			// The element has no children, so the last attribute closes it.
			xml.CloseElement("transparent", transparent);

			return(xml.Output);
		}
		#endregion CODE
        
		#region DECOMPILE HELPERS...
		public override void Decompile(byte[] rawdata)
		{
			base.Decompile (rawdata);
			// Each addOffset entry records a field's name, byte offset, data type and, for packed
			// fields, its bit range. The reads below use the same offsets.
			addOffset("id", 0, DataType.Word);
			addOffset("size", 2, DataType.DWord);
			addOffset("surface", 6, DataType.Byte);
			// Byte 7 holds the type in bits 0–3, transparent in bit 4 and closed in bit 5. For
			// example, 0x23 gives type 3, transparent false and closed true.
			addOffset("type", 7, DataType.PackedByte, 0, 3);
			addOffset("transparent", 7, DataType.PackedByte, 4, 4);
			addOffset("closed", 7, DataType.PackedByte, 5, 5);
			addOffset("unused", 7, DataType.PackedByte, 6, 7);
			// The color bytes are mapped but never read into a field.
			addOffset("colorR", 8, DataType.Byte);
			addOffset("colorG", 9, DataType.Byte);
			addOffset("colorB", 10, DataType.Byte);
			addOffset("colorA", 11, DataType.Byte);
			addOffset("longitude", 12, DataType.DWord);
			addOffset("latitude", 16, DataType.DWord);
			addOffset("altitude", 20, DataType.DWord);
			addOffset("length", 24, DataType.Float);
			addOffset("width", 28, DataType.Float);
			addOffset("heading", 32, DataType.Float);

			//go build the variables...
			surface = (RunwaySurface) rawdata[6];
			byte temp = rawdata[7];
			helipadType = (HelipadType) BitMath.Unpack(temp, 0, 3);
			Flags flags = new Flags();
			transparent = flags.Get(temp, 4);
			closed = flags.Get(temp, 5);
			// The Bgl setters take the raw stored integers or floats and do their own conversion.
			longitude.Bgl = BitConverter.ToInt32(rawdata, 12);
			latitude.Bgl = BitConverter.ToInt32(rawdata, 16);
			altitude.Bgl = BitConverter.ToInt32(rawdata, 20);
			length.Bgl = BitConverter.ToSingle(rawdata, 24);
			width.Bgl = BitConverter.ToSingle(rawdata, 28);
			heading = BitConverter.ToSingle(rawdata, 32);
		}
		#endregion decompile helpers...

		#region READ XML...
		public override void ReadXml(Xml data)
		{
			base.ReadXml (data);
			int iAttributes = xmlNode.NumAttributes;
			string att, val;

			for(int i = 0; i < iAttributes; ++i)
			{
				att = xmlNode.GetAttributeName(i);
				// Attributes prefixed "sde" are skipped.
				if (att.Substring(0,3) == "sde") continue;
				val = xmlNode.GetAttributeValue(i);
				
				switch (att)
				{
					case "lat":
						latitude.Xml = val;
						break;
					case "lon":
						longitude.Xml = val;
						break;
					case "alt":
						altitude.Xml = val;
						break;
					case "surface":
						surface = (RunwaySurface) Enum.Parse(typeof(RunwaySurface), val);
						break;
					case "heading":
						heading = double.Parse(val, System.Globalization.NumberFormatInfo.InvariantInfo);
						break;
					case "length":
						length.Xml = val;
						break;
					case "width":
						width.Xml = val;
						break;
					case "type":
						helipadType = (HelipadType) Enum.Parse(typeof(HelipadType), val);
						break;
					case "closed":
						// Both boolean attributes go through ConvertStBool.
						closed = FSConvert.ConvertStBool(val);
						break;
					case "transparent":
						transparent = FSConvert.ConvertStBool(val);
						break;
					default:
						// Any other attribute aborts the read.
						throw new Exception("Unknown attribute " + att + " found");
				}
			}
		}
		#endregion read xml...

		#region PROPERTIES...
		/// <summary>
		/// The Category attributes group these properties under headings in a property grid.
		/// </summary>
		[System.ComponentModel.Category("Description")]
		public RunwaySurface Surface
		{
			get {return (surface);}
			set {surface = value;}
		}

		[System.ComponentModel.Category("Description")]
		public HelipadType HelipadType
		{
			get {return (helipadType);}
			set {helipadType = value;}
		}

		[System.ComponentModel.Category("Description")]
		public bool Transparent
		{
			get {return (transparent);}
			set {transparent = value;}
		}

		[System.ComponentModel.Category("Description")]
		public bool Closed
		{
			get {return (closed);}
			set {closed = value;}
		}

		[System.ComponentModel.Category("Location")]
		public string Longitude
		{
			// The coordinate is exposed as its string Value rather than the raw stored integer.
			get {return (longitude.Value);}
			set {longitude.Value = value;}
		}

		[System.ComponentModel.Category("Location")]
		public string Latitude
		{
			get {return (latitude.Value);}
			set {latitude.Value = value;}
		}

		[System.ComponentModel.Category("Location")]
		public double Altitude
		{
			get {return (altitude.Value);}
			set {altitude.Value = value;}
		}

		[System.ComponentModel.Category("Dimensions")]
		public double Length
		{
			get {return (length.Value);}
			set {length.Value = value;}
		}

		[System.ComponentModel.Category("Dimensions")]
		public double Width
		{
			get {return (width.Value);}
			set {width.Value = value;}
		}

		[System.ComponentModel.Category("Description")]
		public double Heading
		{
			get {return (heading);}
			set {heading = value;}
		}
		#endregion properties...
	}
}
