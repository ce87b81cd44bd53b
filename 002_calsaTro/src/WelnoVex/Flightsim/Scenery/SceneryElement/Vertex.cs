using System;
using System.Xml;

using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
	/// <summary>
	/// Summary description for Vertex.
	/// </summary>
	public class Vertex : SceneryBase
	{
		private bool useBias = false;
		private FSDimension biasX = new FSDimension();
		private FSDimension biasZ = new FSDimension();

		/// <summary>
		/// A rawdata of one byte or less skips decoding, which leaves the coordinates at their
		/// defaults.
		/// </summary>
		public Vertex(string objectName, System.Byte[] rawdata, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;
			constructor(objectName);

		    //decompile the record into it's constituent parts
			if (rawdata.Length > 1) Decompile(rawdata);
		}
		
		public Vertex(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent = parent;
			constructor(objectName);
			ReadXml(xmlNode);
		}
		
		private void constructor(string objectName)
		{
			type = SceneryObjectType.Vertex;
			Constructor(objectName);
			compiler = FSCompiler.BGLComp;
		}

		/// <summary>
		/// Returns the XML underlying the Branch Node (basically the XML represented by the parent)
		/// </summary>

		public override string Code(FSVersion compileVersion, FileType fileType)
		{
            XmlCode xml = new XmlCode(false);

			xml.OpenElement("Vertex");
			// Only SDE export output carries the base class's meta-data inside the element.
			if (fileType == FileType.SDE) xml.Include(base.Code (compileVersion, fileType)); //if an export file include meta-data
			// The flag decides which pair is written; the pair is emitted with Attribute followed
			// by CloseElement.
			if (!useBias)
			{
				xml.Attribute("lat", latitude.Decimal);
				xml.CloseElement("lon", longitude.Decimal);
			}
			else
			{
				xml.Attribute("biasX", biasX.Value, biasX.Format);
				xml.CloseElement("biasZ", biasZ.Value, biasZ.Format);
			}
			return xml.Output;
		}

		public override ObjectDraw Draw()
		{
			return base.Draw ();
		}

		public override void Decompile(System.Byte[] rawdata)
		{
			base.Decompile (rawdata);
			if(!useBias)
			{
				addOffset("longitude", 0, DataType.DWord);
				addOffset("latitude", 4, DataType.DWord);

				// Bytes 0–3 hold longitude and bytes 4–7 latitude as 32-bit integers, the reverse
				// of the lat-then-lon order that Code writes.
				longitude.Bgl = BitConverter.ToInt32(rawdata, 0);
				latitude.Bgl = BitConverter.ToInt32(rawdata, 4);
			}
			else
			{
				addOffset("biasX", 0, DataType.DWord);
				addOffset("biasZ", 4, DataType.DWord);

				// In bias mode the same eight bytes are read as two 32-bit floats in metres.
				biasX.Meters = BitConverter.ToSingle(rawdata, 0);
				biasZ.Meters = BitConverter.ToSingle(rawdata, 4);
			}
		}
		
		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml (data);
			int atts = xmlNode.NumAttributes;
			string attName;
			string attValue;
			for (int i = 0; i < atts; i++)
			{
				attName = xmlNode.GetAttributeName(i);
				// Attributes whose names start with "sde" are skipped here. Every other attribute
				// must be one of the four listed, or reading stops with an exception.
				if (attName.Substring(0, 3) != "sde")
				{
					attValue = xmlNode.GetAttributeValue(i);
					switch(attName)
					{
						case "lat":
							latitude.Xml = attValue;
							break;
						case "lon":
							longitude.Xml = attValue;
							break;
						case "biasX":
							biasX.Xml = attValue;
							break;
						case "biasZ":
							biasZ.Xml = attValue;
							break;						
						default:
							throw (new Exception("Unknown attribute " + attName + " found"));
					}
				}
			}
		}

		
		#region properties

		public bool UseBias
		{
			get 
			{
				return useBias;
			}
			set 
			{
				useBias = value;
			}
		}
		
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

		public double BiasX
		{
			get 
			{
				return biasX.Value;
			}
			set 
			{
				biasX.Value = value;
			}
		}

		public double BiasZ
		{
			get 
			{
				return biasZ.Value;
			}
			set 
			{
				biasZ.Value = value;
			}
		}

		#endregion
	}	
}
