/*
 * Holds an X/Y/Z offset made of three FSDimension values and converts it between XML input and a
 * BiasXYZ element. The raw-data constructor keeps only the parent and offset and does not read the
 * bytes, so that path leaves all three biases at zero. The XML constructor fills them through
 * ReadXml. The properties read and write in whatever unit DefinedUnits currently selects, while
 * Code always writes meters.
 */
using System;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
	public class BiasXYZ:SceneryBase
	{
		#region Class Member Declarations

		private FSDimension biasX = new FSDimension();
		private FSDimension biasY = new FSDimension();
		private FSDimension biasZ = new FSDimension();

		#endregion

		#region Constructors

		public BiasXYZ(string objectName, byte [] rawdata, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;

			constructor(objectName);
		}
		public BiasXYZ(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent = parent;
			constructor(objectName);
			ReadXml(xmlNode);
		}
		private void constructor(string objectName)
		{
			this.type = SceneryObjectType.BiasXYZ;

			// An empty name falls back to the type name, giving "BiasXYZ".
			if (objectName != string.Empty) this.name = objectName;
			else this.name = type.ToString();
			this.compiler = SceneryFile.FSCompiler.BGLComp;
		}

		#endregion

		#region Overridden Methods

		/// <summary>
		/// Writes the three biases in meters, rounded to two decimals by FSDimension; SDE output
		/// also includes the base object's code first.
		/// </summary>
		public override string Code(FSVersion compileVersion, SceneryFile.FileType fileType)
		{
			Common.XmlCode sb = new WelnoVex.Flightsim.Common.XmlCode(false);

			sb.OpenElement("BiasXYZ");
			if (fileType == SceneryFile.FileType.SDE) sb.Include(base.Code(compileVersion, fileType));

			sb.Attribute("biasX", this.biasX.Meters, false);
			sb.Attribute("biasY", this.biasY.Meters, false);
			sb.CloseElement("biasZ", this.biasZ.Meters);

			return sb.Output;
		}
		public override ObjectDraw Draw()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		public override void Decompile(byte [] rawdata)
		{
			base.Decompile (rawdata);
		}
		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml (data);

			int nodecount = this.xmlNode.NumAttributes;
			string name, value;
			for (int i = 0; i < nodecount; i++)
			{
				name = xmlNode.GetAttributeName(i);
				// sde-prefixed attributes are skipped. Each bias accepts a value with an F, N or M
				// suffix, or none, as parsed by FSDimension.Xml; for example, biasX="10F" stores
				// 3.048 m.
				if (name.Substring(0, 3) == "sde") continue;

				value = xmlNode.GetAttributeValue(i);
				switch (name)
				{
					case "biasX":
						this.biasX.Xml				= value;
						break;
					case "biasY":
						this.biasY.Xml				= value;
						break;
					case "biasZ":
						this.biasZ.Xml				= value;
						break;
					default:
						throw new Exception("Unknown attribute " + name + " found");
				}
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Value follows the global unit, so a stored bias of 1 m shows as 1 in meters or 3.28 in
		/// feet.
		/// </summary>
		[System.ComponentModel.Category("Dimensions")]
		public double BiasX
		{
			get{return this.biasX.Value;}
			set{this.biasX.Value = value;}
		}
		[System.ComponentModel.Category("Dimensions")]
		public double BiasY
		{
			get{return this.biasY.Value;}
			set{this.biasY.Value = value;}
		}
		[System.ComponentModel.Category("Dimensions")]
		public double BiasZ
		{
			get{return this.biasZ.Value;}
			set{this.biasZ.Value = value;}
		}

		#endregion
	}
}
