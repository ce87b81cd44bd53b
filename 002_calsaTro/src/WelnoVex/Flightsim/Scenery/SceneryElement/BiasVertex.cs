using System;
using WelnoVex.Flightsim.Enumerations;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
	public class BiasVertex : SceneryObject.SceneryBase
	{
		#region Variables
		private Types.FSDimension biasX = new WelnoVex.Flightsim.Types.FSDimension();
		private Types.FSDimension biasZ = new WelnoVex.Flightsim.Types.FSDimension();
		#endregion Variables

		#region Constructor

		public BiasVertex(string objectName, byte[] rawdata, int offset, WelnoVex.Flightsim.Scenery.SceneryObject.SceneryBase parent) 
		{
			this.parent = parent;	
			this.offset = offset;
			constructor(objectName);

			// An empty or one-byte array skips decoding and leaves both biases at their defaults.
			if (rawdata.Length > 1) Decompile(rawdata);
		}

		public BiasVertex(string objectName, Chilkat.Xml xmlCode, WelnoVex.Flightsim.Scenery.SceneryObject.SceneryBase parent)
		{
			this.parent = parent;	
			constructor(objectName);
			ReadXml(xmlCode);
		}

		private void constructor(string objectName)
		{
			type = WelnoVex.Flightsim.Enumerations.SceneryObjectType.BiasVertex;
			Constructor(objectName);

			compiler = WelnoVex.Flightsim.Scenery.SceneryFile.FSCompiler.BGLComp;
		}
		#endregion

		#region Methods
		public override string Code(
			WelnoVex.Flightsim.Enumerations.FSVersion compileVersion, 
			WelnoVex.Flightsim.Scenery.SceneryFile.FileType fileType)
		{
			Common.XmlCode code = new Common.XmlCode(false);

			code.OpenElement("Vertex");

			// Only SDE output includes the base class's own XML inside the element.
			if (fileType == SceneryFile.FileType.SDE) code.Include(base.Code(compileVersion, fileType));

			code.Attribute("biasX", biasX.Value, biasX.Format, false);
			// biasZ is written last because CloseElement ends the tag, so it must stay after
			// biasX.
			code.CloseElement("biasZ", biasZ.Value, biasZ.Format);

			return code.Output;
		}

		public override WelnoVex.Flightsim.Scenery.SceneryObject.ObjectDraw Draw()
		{
			return base.Draw ();
		}

		public override void Decompile(byte[] rawdata)
		{
			base.Decompile(rawdata);

			// biasX is read as a float from bytes 0–3 and biasZ from bytes 4–7, matching the
			// offsets recorded here.
			addOffset("biasX", 0, DataType.DWord);
			addOffset("biasZ", 4, DataType.DWord);
			biasX.Meters = BitConverter.ToSingle(rawdata, 0);
			biasZ.Meters = BitConverter.ToSingle(rawdata, 4);
			
		}

		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml(data);

			int count = xmlNode.NumAttributes;
			string att, val;
			for (int i = 0; i < count; i ++)
			{
				att = xmlNode.GetAttributeName(i);
				// Names starting with "sde" are left to the base class, and any other name besides
				// biasX or biasZ throws. A name shorter than three characters makes Substring
				// throw.
				if (att.Substring(0,3) != "sde")
				{
					val = xmlNode.GetAttributeValue(i);
					switch (att)
					{
						case "biasX":
							biasX.Xml = val;
							break;
						case "biasZ":
							biasZ.Xml = val;
							break;
						default:
							throw new Exception("Unknown attribute " + att + " found");
					}
				}
			}
		}
		#endregion Methods

		#region Properties
		public double BiasX
		{
			get { return biasX.Value; }
			set { biasX.Value = value; }
		}
		public double BiasZ
		{
			get { return biasZ.Value; }
			set { biasZ.Value = value; }
		}
		#endregion
	}
}
