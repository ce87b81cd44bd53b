using System;
using System.ComponentModel;
using WelnoVex.Flightsim.Enumerations;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
	[Serializable]
	public class Com : SceneryBase
	{
		#region Variables

		private WelnoVex.Flightsim.Enumerations.ComType comType;
		private double frequency = 0;
		private string comName = string.Empty;
		#endregion

		#region Constructor
		public Com( string objectName, byte[] rawdata, int offset, SceneryBase parent)
		{
			this.parent = parent;	
			this.offset = offset;
			constructor( objectName);
			// An empty or one-byte array leaves the defaults: frequency 0 and an empty name.
			if (rawdata.Length > 1) Decompile( rawdata);
		}

		public Com( string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent = parent;	
			constructor( objectName);
			ReadXml( xmlNode);
		}

		private void constructor( string objectName)
		{
			type = WelnoVex.Flightsim.Enumerations.SceneryObjectType.Com;
			// An empty object name falls back to the type name.
			if (objectName != String.Empty) name = objectName;
			else name = type.ToString();
			compiler = SceneryFile.FSCompiler.BGLComp;
		}
		#endregion

		public override string Code(WelnoVex.Flightsim.Enumerations.FSVersion compileVersion, WelnoVex.Flightsim.Scenery.SceneryFile.FileType fileType)
		{
			Common.XmlCode code = new Common.XmlCode(false);

			code.OpenElement("Com");

			if (fileType == SceneryFile.FileType.SDE) code.Include(base.Code(compileVersion, fileType));

			// The format 000.0000 writes 118.7 as 118.7000. The name is written upper-cased
			// whatever case it was read in.
			code.Attribute("frequency", frequency, "000.0000", false);
			code.Attribute("type", comType.ToString(), false);
			code.CloseElement("name", comName.ToUpper());

			return code.Output;
		}

		public override ObjectDraw Draw()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override void Decompile(byte[] rawdata)
		{
			base.Decompile(rawdata);

			// Record layout: a word id at 0, a dword total size at 2, a word type at 6, a dword
			// frequency at 8, then the name from byte 12 to the end of the record.
			addOffset("id", 0, DataType.Word);
			addOffset("size", 2, DataType.DWord);
			addOffset("type", 6, DataType.Word);
			addOffset("frequency", 8, DataType.DWord);

			int size = BitConverter.ToInt32(rawdata, 2);
			comType = (WelnoVex.Flightsim.Enumerations.ComType) BitConverter.ToInt16(rawdata, 6);
			frequency = Common.FSConvert.BglFreqToDecimal(BitConverter.ToInt32(rawdata, 8));
			// The name takes size − 12 bytes, so a size of 20 gives eight name bytes at offsets
			// 12–19. A size of 12 or less means no name, and comName keeps its previous value.
			if (size > 12)
			{		
				comName = Common.FSConvert.ConvertBitString(BitConverter.ToString(rawdata, 12, size - 12), true);
				addOffset("name", 12, DataType.String, Common.ByteArray.Get(rawdata, 12, size - 12));
			}
			// A frequency of 118.7 formats as 118.700 here, giving "COM <type> 118.700".
			name = "COM " + comType.ToString() + " " + frequency.ToString("###.000");
		}

		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml(data);

			int count = xmlNode.NumAttributes;
			string att, val;
			for (int i = 0; i < count; i ++)
			{
				att = xmlNode.GetAttributeName(i);
				if (att.Substring(0,3) != "sde")
				{
					val = xmlNode.GetAttributeValue(i);
					switch (att)
					{
						case "frequency":
							// Invariant culture makes a dot decimal separator work under any
							// locale.
							frequency = double.Parse(val, System.Globalization.NumberFormatInfo.InvariantInfo);
							break;
						case "type":
							// Enum.Parse is case-sensitive here and throws for a value that names
							// no ComType member.
							comType = (WelnoVex.Flightsim.Enumerations.ComType) Enum.Parse(typeof(WelnoVex.Flightsim.Enumerations.ComType), val);
							break;
						case "name":
							comName = val;
							break;
						default:
							throw new Exception("Unknown attribute " + att + " found");
					}
				}
			}
			// The name is rebuilt after the loop, so attribute order in the XML does not matter.
			name = "COM " + comType.ToString() + " " + frequency.ToString("###.000");
		}

		#region Properties

		[Description("Comms Type")]
		[Category("Description")]
		public WelnoVex.Flightsim.Enumerations.ComType ComType
		{
			get { return comType; }
			set { comType = value; }
		}

		[Category("Description")]
		[Description("Frequency for comms")]
		public double Frequency
		{
			get { return frequency; }
			set { frequency = value; }
		}

		[Category("Description")]
		[Description("Name of Comms")]
		public string ComName
		{
			get { return comName; }
			set { comName = value; }
		}

		#endregion
	}
}
