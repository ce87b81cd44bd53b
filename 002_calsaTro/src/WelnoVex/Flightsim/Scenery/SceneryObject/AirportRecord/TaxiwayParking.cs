/*
 * Models an airport taxiway parking spot, read either from a raw byte record or from an XML node,
 * and written back as a TaxiwayParking element by Code. The raw record starts with one 32-bit word
 * that packs the name, pushback, type, number and airline-code count, followed by radius and
 * heading floats. After the airline codes are subtracted, the record's length decides whether four
 * tee-offset floats are present, and so where the coordinates sit. Both reading paths finish by
 * naming the object from its type and number. Position is kept either as latitude and longitude or
 * as an X/Z bias, and Code writes one of the two.
 */
using System;
using System.ComponentModel;
using WelnoVex.General;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Scenery.SceneryElement;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
	[Serializable]
	public class TaxiwayParking: SceneryBase 
	{
#region Private Data Area -------------------------------------------------------------------
		
		/// <summary>
		/// Set to FS9 or FSX only by the raw-byte parse, from the record length; objects built from
		/// XML leave it null.
		/// </summary>
		private string fsVersion;
		private FSDimension radius = new FSDimension();

		private FSDimension biasX = new FSDimension();
		private FSDimension biasZ = new FSDimension();

		private ParkingName parkingName;
		private ParkingPushback pushback;
		private ParkingType parkingType;
		private int number;
		private int airlineCodeCount;
		/// <summary>
		/// Starts empty because the raw parse appends each code to it; holds the codes joined by ",
		/// ".
		/// </summary>
		private string airlineCodes=string.Empty;
		private float teeOffset1;
		private float teeOffset2;
		private float teeOffset3;
		private float teeOffset4;
		/// <summary>
		/// Position index supplied by the constructor's caller.
		/// </summary>
		private int index;

#endregion
#region Constructors ------------------------------------------------------------------------
		// Construct from byte array
		public TaxiwayParking(string objectName, int indexer, byte[] rawdata, int offset, SceneryBase parent) 
		{
			this.parent=parent;
			this.offset=offset;
			constructor(objectName, indexer);
			// Records of zero or one byte skip parsing.
			if (rawdata.Length > 1) Decompile(rawdata);
		}

		public TaxiwayParking(string objectName, int indexer, Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent=parent;
			constructor(objectName, indexer);
			ReadXml(xmlNode);
		}

		private void constructor(string objectName, int indexer)
		{
			index=indexer;
			type = SceneryObjectType.TaxiwayParking;
			if (objectName != string.Empty) name =objectName;
			else name = type.ToString();
			compiler = FSCompiler.BGLComp;
		}

#endregion
#region Destructors -------------------------------------------------------------------------
#endregion
#region Internal ----------------------------------------------------------------------------
		
		public override string Code(FSVersion compileVersion, FileType fileType)
		{
			// 1. Construct Xml representation of
			// this object below it's parent tag

			XmlCode data = new XmlCode(false);
			data.OpenElement("TaxiwayParking");
			if (fileType == FileType.SDE ) data.Include(base.Code(compileVersion, fileType));
			data.Attribute("index", index, false);

			// A position of exactly 0,0 is treated as no absolute location, so the bias offsets in
			// meters are written instead of lat and lon.
			if (latitude.Decimal == 0 && longitude.Decimal == 0)
			{
				data.Attribute("biasX", biasX.Meters, false);
				data.Attribute("biasZ", biasZ.Meters, false);
			}
			else
			{
				data.Attribute("lat", latitude.Decimal, false);
				data.Attribute("lon", longitude.Decimal, false);
			}
			data.Attribute("heading", heading, false);
			// The radius is written with its own value and format rather than fixed meters.
			data.Attribute("radius", radius.Value, radius.Format, false);
			data.Attribute("type", this.parkingType.ToString(), false);
			data.Attribute("name", this.parkingName.ToString(), false);
			data.Attribute("number", number, false);
			data.Attribute("airlineCodes", AirlineCodes, true);
			data.Attribute("teeOffset1", teeOffset1, true);
			data.Attribute("teeOffset2", teeOffset2, true);
			data.Attribute("teeOffset3", teeOffset3, true);
			data.Attribute("teeOffset4", teeOffset4, true);
			data.CloseElement("pushBack", this.pushback.ToString());

			return data.Output;
		}

		public override ObjectDraw Draw()
		{

			throw new Exception("The method or operation is not implemented.");
		}

		public override void Decompile(byte[] rawdata)
		{
			base.Decompile (rawdata);

			// Packed first word: bits 0–5 name, 6–7 pushback, 8–11 type, 12–23 number, 24–31
			// airline code count.
			addOffset("name", 0, DataType.PackedDWord, 0, 5);
			addOffset("pushBack",0, DataType.PackedDWord, 6,7);
			addOffset("type", 0, DataType.PackedDWord, 8, 11);
			addOffset("number", 0, DataType.PackedDWord, 12, 23);
			addOffset("airlineCodeCount", 0, DataType.PackedDWord, 24, 31);
			addOffset("radius", 4, DataType.Float);
			addOffset("heading", 8, DataType.Float);

			int v = BitConverter.ToInt32(rawdata,0);

			int p = (int) BitMath.Unpack(v, 0, 5);
			// If the 6-bit name field comes back negative, adding 64 maps it into 0–63, so -1
			// becomes 63.
			if (p < 0) p += 64;
			parkingName = (ParkingName) p;

			pushback = (ParkingPushback) (int) BitMath.Unpack(v, 6, 7);
			parkingType = (ParkingType) (int) BitMath.Unpack(v,8, 11);
			number = (int) BitMath.Unpack(v, 12, 23);
			// The " ####" format adds a space and then the number, so 12 appends " 12", while 0
			// appends only the space because # placeholders drop a lone zero.
			name = parkingType.ToString() + number.ToString(" ####");
			airlineCodeCount = (int) BitMath.Unpack(v,24, 31);
			radius.Meters = BitConverter.ToSingle(rawdata,4);
			heading = BitConverter.ToSingle(rawdata,8);

			fsVersion = "FS9";

			int pos = 12;
			// Subtracting 4 bytes per airline code leaves the fixed part. A value of 36 means the
			// FSX layout, with tee offsets at 12–27 and coordinates at 28. Any other size is read
			// as FS9, with coordinates right after the heading at 12. For example, two codes in a
			// 44-byte record give 36 and select FSX, while 28 bytes give 20 and stay FS9.
			int diff = rawdata.Length - airlineCodeCount * 4;

			if (diff == 36)
			{
				fsVersion = "FSX";
				teeOffset1 = BitConverter.ToSingle(rawdata,12);
				teeOffset2 = BitConverter.ToSingle(rawdata,16);
				teeOffset3 = BitConverter.ToSingle(rawdata,20);
				teeOffset4 = BitConverter.ToSingle(rawdata,24);
				addOffset("teeOffset1", 12, DataType.Float);
				addOffset("teeOffset2", 16, DataType.Float);
				addOffset("teeOffset3", 20, DataType.Float);
				addOffset("teeOffset4", 24, DataType.Float);
				pos = 28;
			}

			// Longitude comes before latitude in the record, each stored as a 32-bit BGL value.
			longitude.Bgl = BitConverter.ToInt32(rawdata, pos);
			latitude.Bgl = BitConverter.ToInt32(rawdata, pos + 4);

			addOffset("longitude", pos, DataType.DWord);
			addOffset("latitude", pos + 4, DataType.DWord);

			pos+=8;

			// Each airline code is a 4-byte block after the coordinates; the codes are converted
			// one by one and joined with ", ", and the final Substring drops the trailing
			// separator, so two codes give "X, Y".
			if (airlineCodeCount > 0)
			{
				addOffset("airlineCodes", pos, DataType.String, ByteArray.Get(rawdata,pos, airlineCodeCount * 4));
				string d;

				for (int i = 0; i < airlineCodeCount; i++, pos+=4)
				{
					d = FSConvert.ConvertBitString(BitConverter.ToString(rawdata, pos, 4), true);
					airlineCodes = airlineCodes + d + ", ";
				}
				airlineCodes = airlineCodes.Substring(0, airlineCodes.Length -2);
			}
			
		}

		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml (data);
			int max = xmlNode.NumAttributes;
			string a;
			string v;

			for (int i=0; i < max; i++)
			{
				a = xmlNode.GetAttributeName(i);
				// sde-prefixed attributes are skipped; an unknown attribute throws.
				if (a.Substring(0,3)=="sde") continue;
				v = xmlNode.GetAttributeValue(i);

				switch (a)
				{
					case "index":
						
						index = int.Parse(v);
						break;

					case "biasX":
						biasX.Xml = v;
						break;

					case "biasZ":
						biasZ.Xml = v;
						break;

					case "lat":
						latitude.Xml = v;
						break;

					case "lon":
						longitude.Xml = v;
						break;

					case "heading":
						// Heading and tee offsets are parsed with invariant culture, so a dot
						// decimal separator is expected regardless of locale; index and number use
						// the current culture.
						heading = double.Parse(v, System.Globalization.NumberFormatInfo.InvariantInfo);
						break;
					
					case "radius":
						radius.Xml = v;
						break;

					case "type":
						// Enum.Parse is case-sensitive here and throws if the text is not a
						// defined member name.
						parkingType = (ParkingType) Enum.Parse(typeof(ParkingType), v);
						break;
					
					case "name":
						parkingName = (ParkingName) Enum.Parse(typeof(ParkingName), v);
						break;

					case "number":
						number = int.Parse(v);
						break;

					case "airlineCodes":
						// Stored as the raw attribute text, whereas the raw parse builds it from
						// the 4-byte blocks.
						airlineCodes = v;
						break;

					case "pushBack":
						pushback = (ParkingPushback) Enum.Parse(typeof(ParkingPushback), v);
						break;
					
					case "teeOffset1":
						teeOffset1 = float.Parse(v, System.Globalization.NumberFormatInfo.InvariantInfo);
						break;

					case "teeOffset2":
						teeOffset2 = float.Parse(v, System.Globalization.NumberFormatInfo.InvariantInfo);
						break;

					case "teeOffset3":
						teeOffset3 = float.Parse(v, System.Globalization.NumberFormatInfo.InvariantInfo);
						break;

					case "teeOffset4":
						teeOffset4 = float.Parse(v, System.Globalization.NumberFormatInfo.InvariantInfo);
						break;

					default:
						throw new Exception("Unknown attribute " + a + " found");

				}
			}
			
			// Same naming rule as the raw parse, applied after all attributes so it uses the final
			// type and number.
			name = parkingType.ToString() + number.ToString(" ####");
		}
#endregion
#region Public ------------------------------------------------------------------------------
#region Properties --------------------------------------------------------------------------

		[CategoryAttribute("Object")]
		public string FSVersion
		{
			get{return fsVersion;}
		}

		[CategoryAttribute("Description")]
		public int Index
		{
			get{return index;}
			set{index = value;}
		}

		[CategoryAttribute("Description")]
		public string AirlineCodes
		{
			get{return airlineCodes;}
			set{airlineCodes = value;}
		}

		[CategoryAttribute("Dimensions")]
		public float TeeOffset1
		{
			get{return teeOffset1;}
			set{teeOffset1 = value;}
		}

		[CategoryAttribute("Dimensions")]
		public float TeeOffset2
		{
			get{return teeOffset2;}
			set{teeOffset2 = value;}
		}

		[CategoryAttribute("Dimensions")]
		public float TeeOffset3
		{
			get{return teeOffset3;}
			set{teeOffset3 = value;}
		}

		[CategoryAttribute("Dimensions")]
		public float TeeOffset4
		{
			get{return teeOffset4;}
			set{teeOffset4 = value;}
		}

		[CategoryAttribute("Dimensions")]
		public double BiasX
		{
			// The property exposes FSDimension.Value, whereas Code writes the bias in Meters.
			get{return biasX.Value;}
			set{biasX.Value = value;}
		}

		[CategoryAttribute("Dimensions")]
		public double BiasZ
		{
			get{return biasZ.Value;}
			set{biasZ.Value = value;}
		}

		[CategoryAttribute("Description")]
		public ParkingName ParkingName
		{
			get{return parkingName;}
			set{parkingName = value;}
		}

		[CategoryAttribute("Description")]
		public ParkingPushback Pushback
		{
			get{return pushback;}
			set{pushback = value;}
		}

		[CategoryAttribute("Description")]
		public ParkingType ParkingType
		{
			get{return parkingType;}
			set{parkingType = value;}
		}

		[CategoryAttribute("Description")]
		public int Number
		{
			get{return number;}
			set{number = value;}
		}

		[CategoryAttribute("Dimensions")]
		public double Radius
		{
			get{return radius.Value;}
			set{radius.Value = value;}
		}

		[CategoryAttribute("Location")]
		public double Heading
		{
			get{return heading;}
			set{heading = value;}
		}

		[CategoryAttribute("Location")]
		public string Latitude
		{
			// latitude and longitude are not declared in this class; these properties expose their
			// string Value.
			get{return latitude.Value;}
			set{latitude.Value = value;}
		}

		[CategoryAttribute("Location")]
		public string Longitude
		{
			get{return longitude.Value;}
			set{longitude.Value = value;}
		}

#endregion
#endregion
	}
}
