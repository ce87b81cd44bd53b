/*
 * Represents a circle scenery element that can be built from a binary record or from an XML node,
 * and can write itself back out as XML. Both constructors store the parent, run the shared setup,
 * then hand the input to the matching reader. The properties edit the same fields that Code later
 * writes. The binary path fills only the radius, while the XML path can set every field, so values
 * absent from the source keep their defaults.
 */
using System;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Scenery.SceneryObject;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
	public class Circle:SceneryBase
	{
		#region Class Member Declarations
		private int index;
		private FSDistance radius						= new FSDistance();
		private BoundaryAltitudeType minimumAltitudeType;
		private FSAltitude altitudeMinimum				= new FSAltitude();
		private BoundaryAltitudeType maximumAltitudeType;
		private FSAltitude altitudeMaximum				= new FSAltitude();
		#endregion
		#region Constructors
		/// <summary>
		/// Raw data of length 0 or 1 skips byte parsing, leaving radius zero and the other fields
		/// at their defaults.
		/// </summary>
		public Circle(string objectName, byte [] rawdata, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;

			constructor(objectName);
			if (rawdata.Length > 1) Decompile(rawdata);
		}
		public Circle(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent = parent;
			
			constructor(objectName);
			ReadXml(xmlNode);
		}


		/// <summary>
		/// Shared setup for both constructors: fixes the object type to Circle before the base
		/// helper receives the name, then selects BGLComp.
		/// </summary>
		private void constructor(string objectName)
		{
			this.type = SceneryObjectType.Circle;

			Constructor(objectName);
			this.compiler = SceneryFile.FSCompiler.BGLComp;
		}
		#endregion
		#region Overridden Behaviours
		/// <summary>
		/// Builds one Circle element. The SDE file type first includes the base object's output.
		/// Each field is then written as an attribute, with altitudeMaximum passed to CloseElement
		/// as the last one.
		/// </summary>
		public override string Code(FSVersion compileVersion, SceneryFile.FileType fileType)
		{
			Common.XmlCode sb = new WelnoVex.Flightsim.Common.XmlCode(false);

			sb.OpenElement("Circle");
			if (fileType == SceneryFile.FileType.SDE) sb.Include(base.Code(compileVersion, fileType));

			sb.Attribute("index", this.index, false);
			sb.Attribute("radius", this.radius.Meters, false);
			sb.Attribute("minimumAltitudeType", this.minimumAltitudeType.ToString(), false);
			// Altitudes are written with their own Format string, while radius is written as a
			// plain meter value.
			sb.Attribute("altitudeMinimum", this.altitudeMinimum.Value, this.altitudeMinimum.Format, false);
			sb.Attribute("maximumAltitudeType", this.maximumAltitudeType.ToString(), false);
			sb.CloseElement("altitudeMaximum", this.altitudeMaximum.Value, this.altitudeMaximum.Format);

			//output
			return sb.Output;
		}
		public override ObjectDraw Draw()
		{
			return base.Draw ();
		}
		/// <summary>
		/// Registers the record layout for the base class, then reads only the radius. The layout
		/// is byte 0 type, byte 1 index, a four-byte field at 2, and a 32-bit float radius at 6, so
		/// at least 10 bytes are needed or BitConverter throws; index keeps its current value.
		/// </summary>
		public override void Decompile(byte [] rawdata)
		{
			base.Decompile (rawdata);

			addOffset("type", 0, DataType.Byte);
			addOffset("index", 1, DataType.Byte);
			addOffset("unknown", 2, DataType.DWord);
			addOffset("radius", 6, DataType.Float);

			// Bytes 6 to 9 are read in the machine's byte order, as BitConverter always does.
			this.radius.Meters = BitConverter.ToSingle(rawdata, 6);
		}
		/// <summary>
		/// The loop reads the stored xmlNode field, not the data parameter, so it relies on
		/// base.ReadXml having stored the node there.
		/// </summary>
		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml (data);

			int nodecount = this.xmlNode.NumAttributes;
			string name, value;
			for (int i = 0; i < nodecount; i++)
			{
				name = xmlNode.GetAttributeName(i);
				// Attributes whose names start with sde are skipped here; a name shorter than
				// three characters makes Substring throw ArgumentOutOfRangeException.
				if (name.Substring(0, 3) == "sde") continue;

				value = xmlNode.GetAttributeValue(i);
				switch (name)
				{
					case "index":
						this.index								= int.Parse(value);
						break;
					case "radius":
						this.radius.Xml							= value;
						break;
					case "altitudeMinimum":
						this.altitudeMinimum.Xml				= value;
						break;
					case "minimumAltitudeType":
						// Enum.Parse is case-sensitive here and throws ArgumentException for a
						// name that is not a BoundaryAltitudeType member.
						this.minimumAltitudeType				= (BoundaryAltitudeType) Enum.Parse(typeof(BoundaryAltitudeType), value);
						break;
					case "maximumAltitudeType":
						this.maximumAltitudeType				= (BoundaryAltitudeType) Enum.Parse(typeof(BoundaryAltitudeType), value);
						break;
					case "altitudeMaximum":
						this.altitudeMaximum.Xml				= value;
						break;
					default:
						// Any attribute that is not listed and not prefixed with sde aborts
						// reading, so a new attribute needs a case here.
						throw new Exception("Unknown attribute " + name + " found");
				}
			}
		}
		#endregion
		#region Public Behaviours
		[System.ComponentModel.Category("Description")]
		public int Index
		{
			get { return this.index; }
			set { this.index = value; }
		}
		[System.ComponentModel.Category("Description")]
		public double Radius
		{
			get { return this.radius.Value; }
			set { this.radius.Value = value; }
		}
		[System.ComponentModel.Category("Description")]
		public BoundaryAltitudeType MinimumAltitudeType
		{
			get { return this.minimumAltitudeType; }
			set { this.minimumAltitudeType = value; }
		}
		[System.ComponentModel.Category("Description")]
		public double AltitudeMinimum
		{
			get { return this.altitudeMinimum.Value; }
			set { this.altitudeMinimum.Value = value; }
		}
		[System.ComponentModel.Category("Description")]
		public BoundaryAltitudeType MaximumAltitudeType
		{
			get { return this.maximumAltitudeType; }
			set { this.maximumAltitudeType = value; }
		}
		[System.ComponentModel.Category("Description")]
		public double AltitudeMaximum
		{
			get { return this.altitudeMaximum.Value; }
			set { this.altitudeMaximum.Value = value; }
		}
		#endregion
	}
}
