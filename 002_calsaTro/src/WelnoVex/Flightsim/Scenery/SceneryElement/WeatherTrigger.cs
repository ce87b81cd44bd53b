/*
 * Reads a weather-trigger record either from a binary block or from an XML node, and writes it
 * back out as a TriggerWeatherData XML element. A binary record starts with a fixed 14-byte header
 * holding type, heading, scalar and vertex count. It is followed by 8 bytes per vertex, and each
 * vertex becomes a BiasVertex child in items. Code writes the header values and then each child's
 * own code in list order. ReadXml accepts only type, heading and scalar, so the vertex count is
 * known only after a binary decode.
 */
using System;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
	public class WeatherTrigger : SceneryBase
	{
		WeatherTriggerType		weatherType;
		double					scalar;
		int						vertexCount;

		#region constructors...
		public WeatherTrigger(string objectName, byte[] rawdata, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;
			constructor(objectName);
			// Decoding runs only when rawdata holds more than one byte; otherwise every field
			// keeps its default.
			if (rawdata.Length > 1) Decompile(rawdata);
		}

		public WeatherTrigger(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent = parent;
			constructor(objectName);
			ReadXml(xmlNode);
		}

		private void constructor(string objectName)
		{
			type = SceneryObjectType.WeatherTrigger;
			base.Constructor(objectName);
			compiler = SceneryFile.FSCompiler.BGLComp;
		}
		#endregion constructors...

		#region loaders....
		protected override void loadChildren()
		{
			base.loadChildren();
			children.Add(MetaDataFactory.New(SceneryObjectType.BiasVertex, 3, -1));
			treeOrder = "BiasVertex";
		}
		#endregion loaders...

		#region code generators...
		public override string Code(FSVersion compileVersion, SceneryFile.FileType fileType)
		{
			XmlCode xml = new XmlCode();
			
			//we don't want to use the immediate name when opening the element..	
			xml.OpenElement("TriggerWeatherData");

			// Base attributes are included only for SDE output.
			if (fileType == SceneryFile.FileType.SDE) xml.Include(base.Code(compileVersion, fileType));
			xml.Attribute("type", weatherType.ToString());
			xml.Attribute("heading", heading);

			// scalar goes through CloseElement rather than Attribute, and this call comes before
			// the children are included.
			xml.CloseElement("scalar", scalar);

			//now iterate through and get the children.
			foreach (SceneryBase element in items)
			{
				xml.Include(element.Code(compileVersion, fileType));
			}

			return(xml.Output);
		}

		#endregion code generators...

		#region decompiling code...
		
		public override void Decompile(byte[] rawdata)
		{
			base.Decompile (rawdata);
			//figure out the decompile data..
			addOffset("type", 0, DataType.Word);
			addOffset("heading", 2, DataType.Float);
			addOffset("scalar", 6, DataType.Float);
			addOffset("vertexCount", 10, DataType.DWord);

			//go decompile the data...
			weatherType = (WeatherTriggerType) BitConverter.ToInt16(rawdata, 0);
			heading = BitConverter.ToSingle(rawdata, 2);
			scalar = BitConverter.ToSingle(rawdata, 6);
			vertexCount = BitConverter.ToInt32(rawdata, 10);

			//now go run through the vertex's and build the individual data...
			int offset = 14;
			for(int i = 0; i < vertexCount; ++i)
			{
				SceneryBase vertex = ObjectFactory.New(SceneryObjectType.BiasVertex, "Vertex " + i.ToString(),
					ByteArray.Get(rawdata, offset, 8), this.offset + offset, this);
				items.Add(vertex);
				offset += 8;
			}
		}
		#endregion decompile code...

		#region xml to bgl...
		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml (data);
			int iAttributes = xmlNode.NumAttributes;
			string att, val;

			for(int i = 0; i < iAttributes; ++i)
			{
				att = xmlNode.GetAttributeName(i);
				// Attributes prefixed "sde" are skipped here.
				if (att.Substring(0, 3) == "sde") continue;
				val = xmlNode.GetAttributeValue(i);
				
				switch (att)
				{
					case "type":
						weatherType = (WeatherTriggerType) Enum.Parse(typeof(WeatherTriggerType), val);
						break;
					case "heading":
						// The invariant culture makes "1.5" parse the same under any locale.
						heading = double.Parse(val, System.Globalization.NumberFormatInfo.InvariantInfo);
						break;
					case "scalar":
						scalar = double.Parse(val, System.Globalization.NumberFormatInfo.InvariantInfo);
						break;
					default:
						// Any other attribute aborts the whole read.
						throw new Exception("Unknown attribute " + att + " found");
				}
			}
		}
		#endregion xml to bgl...

		#region PROPERTIES....
		
		public WeatherTriggerType WeatherType
		{
			get {return(weatherType);}
			set {weatherType = value;}
		}

		public double Heading
		{
			get {return (heading);}
			set {heading = value;}
		}

		public double Scalar
		{
			get {return(scalar);}
			set {scalar = value;}
		}

		#endregion PROPERTIES...
	}
}
