using System;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.General;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Types;
using Chilkat;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{

	/// <summary>
	/// Holds the decoded path fields, and a single Flags helper is reused for bit tests.
	/// </summary>
	[Serializable]
	public class TaxiwayPath : SceneryBase
	{
		private int						pathStart;
		private int						pathEnd;
		private RunwayDesignator		pathDesignator;
		private TaxiPathType			pathType;
		private RunwayNumber			runwayNumber;
		private int						taxiNameIndex;
		private bool					centerLine;
		private bool					centerLineLighted;
		private TaxiPathLine			leftEdge;
		private bool					leftEdgeLighted;
		private TaxiPathLine			rightEdge;
		private bool					rightEdgeLighted;
		private RunwaySurface			surface;
		private FSDimension				width = new FSDimension();
		private int						weightLimit;
		private Flags					flags = new Flags();
		private bool					drawSurface;
		private bool					drawDetail;
	
		#region constructors...	
		public TaxiwayPath(string objectName, byte[] rawdata, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;
			constructor(objectName);
			if (rawdata.Length > 1) Decompile(rawdata);
		}

		public TaxiwayPath(string objectName, Xml xmlNode, SceneryBase parent)
		{
			this.parent = parent;
			constructor(objectName);
			ReadXml(xmlNode);
		}

		private void constructor(string objectName)
		{
			type = SceneryObjectType.TaxiwayPath;
			if (objectName != string.Empty) name = objectName;
			else name = type.ToString();
			compiler = SceneryFile.FSCompiler.BGLComp;
		}
		#endregion constructors...

		#region code generators....

		public override string Code(FSVersion compileVersion, SceneryFile.FileType fileType)
		{
			XmlCode xml = new XmlCode();
			
			xml.OpenElement("TaxiwayPath");
			if (fileType == SceneryFile.FileType.SDE) xml.Include(base.Code(compileVersion, fileType));
			xml.Attribute("type", pathType.ToString());
			xml.Attribute("start", pathStart);
			xml.Attribute("end", pathEnd);
			xml.Attribute("width", width.Value, width.Format);
			xml.Attribute("weightLimit", weightLimit);
			xml.Attribute("surface", surface.ToString());
			// Runway paths write number and designator, while all other types write the name index
			// instead.
			if (pathType == TaxiPathType.RUNWAY)
			{
				// Number names for values below 37 are written without their first character, and
				// higher values use the full name.
				if (((int) runwayNumber) < 37)
				{
					xml.Attribute("number", runwayNumber.ToString().Substring(1));
				}
				else
				{
					xml.Attribute("number", runwayNumber.ToString());
				}
				xml.Attribute("designator", pathDesignator.ToString());
			}
			else
			{
				xml.Attribute("name", taxiNameIndex);
			}
			// Each optional attribute is written only when it is true or not NONE, so default
			// values are omitted from the output.
			if (centerLine) xml.Attribute("centerLine", centerLine);
			if (centerLineLighted) xml.Attribute("centerLineLighted", centerLineLighted);
			if (leftEdge != TaxiPathLine.NONE) xml.Attribute("leftEdge", leftEdge.ToString());
			if (leftEdgeLighted) xml.Attribute("leftEdgeLighted", leftEdgeLighted);
			if (rightEdge != TaxiPathLine.NONE) xml.Attribute("rightEdge", rightEdge.ToString());
			if (rightEdgeLighted) xml.Attribute("rightEdgeLighted", rightEdgeLighted);
			xml.CloseElement();

			return(xml.Output);
		}
		#endregion code generators...

		#region decompiler...

		public override void Decompile(byte[] rawdata)
		{
			base.Decompile (rawdata);
			// The layout is start (word at 0), a packed word at 2, type (4), runway number or name
			// index (5), line bits (6), surface (7), width (float at 8) and weight (12). The
			// unknown DWord at 16 is never read.
			addOffset("pathStart", 0, DataType.Word);
			addOffset("pathEnd", 2, DataType.PackedWord, 0, 11);
			addOffset("runwayDesignator", 2, DataType.PackedWord, 12, 15);
			addOffset("type", 4, DataType.Byte);
			addOffset("rwy#/nameIndex", 5, DataType.Byte);
			addOffset("centerLine", 6, DataType.PackedByte,  0, 0);
			addOffset("centerLineLighted", 6, DataType.PackedByte,  1, 1);
			addOffset("leftEdge", 6, DataType.PackedByte,  2, 3);
			addOffset("leftEdgeLighted", 6, DataType.PackedByte,  4, 4);
			addOffset("rightEdge", 6, DataType.PackedByte,  5, 6);
			addOffset("rightEdgeLighted", 6, DataType.PackedByte,  7, 7);
			addOffset("surface", 7, DataType.Byte);
			addOffset("width", 8, DataType.Float);
			addOffset("weightLimit", 12, DataType.DWord);
			addOffset("unknown", 16, DataType.DWord);

			//go build the variables...
			pathStart = BitConverter.ToInt16(rawdata, 0);
			// The word at 2 splits into end in bits 0–11 and designator in bits 12–15. For
			// example, 0x3005 gives end 5 and designator 3.
			short dvTemp = BitConverter.ToInt16(rawdata, 2);
			pathEnd = BitMath.Unpack(dvTemp, 0, 11);
			pathDesignator = (RunwayDesignator) BitMath.Unpack(dvTemp, 12, 15);
			// Only the low four bits of byte 4 form the type, so 0x21 yields type 1.
			pathType = (TaxiPathType) (rawdata[4] & 0x0f);
			// Byte 5 means a runway number only for RUNWAY paths. For other types it is the name
			// index, and the designator unpacked above is replaced with NOT_APP.
			if (pathType == TaxiPathType.RUNWAY)
			{
				runwayNumber = (RunwayNumber) rawdata[5];
				taxiNameIndex = -1;
			}
			else
			{
				taxiNameIndex = rawdata[5];
				runwayNumber = RunwayNumber.NOT_APP;
				pathDesignator = RunwayDesignator.NOT_APP;
			}
			// Byte 6 packs centerLine (bit 0), centerLineLighted (1), leftEdge (2–3),
			// leftEdgeLighted (4), rightEdge (5–6) and rightEdgeLighted (7). For example, 0x95
			// gives centerLine, leftEdge 1, leftEdgeLighted and rightEdgeLighted.
			byte temp = rawdata[6];
			centerLine = flags.Get(temp, 0);
			centerLineLighted = flags.Get (temp, 1);
			leftEdgeLighted = flags.Get(temp, 4);
			rightEdgeLighted = flags.Get(temp, 7);
			leftEdge = (TaxiPathLine) BitMath.Unpack(temp, 2, 3);
			rightEdge = (TaxiPathLine) BitMath.Unpack(temp,5,6);
			surface = (RunwaySurface) rawdata[7];
			// The width is stored through Meters here, not through Bgl.
			width.Meters = BitConverter.ToSingle(rawdata, 8);
			weightLimit = BitConverter.ToInt32(rawdata, 12);
		}
		#endregion decompiler...

		#region read xml...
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
					case "type":
						pathType = (TaxiPathType) Enum.Parse(typeof(TaxiPathType), val);
						break;
					case "start":
						pathStart = int.Parse(val);
						break;
					case "end":
						pathEnd = int.Parse(val);
						break;
					case "width":
						width.Xml = val;
						break;
					case "weightLimit":
						weightLimit = int.Parse(val);
						break;
					case "surface":
						surface = (RunwaySurface) Enum.Parse(typeof(RunwaySurface), val);
						break;
					// These two flags are accepted on input even though Code never writes them.
					case "drawSurface":
						drawSurface = FSConvert.ConvertStBool(val);
						break;
					case "drawDetail":
						drawDetail = FSConvert.ConvertStBool(val);
						break;
					case "centerLine":
						centerLine = FSConvert.ConvertStBool(val);
						break;
					case "centerLineLighted":
						centerLineLighted = FSConvert.ConvertStBool(val);
						break;
					case "leftEdge":
						leftEdge = (TaxiPathLine) Enum.Parse(typeof(TaxiPathLine), val);
						break;
					case "leftEdgeLighted":
						leftEdgeLighted = FSConvert.ConvertStBool(val);
						break;
					case "rightEdge":
						rightEdge = (TaxiPathLine) Enum.Parse(typeof(TaxiPathLine), val);
						break;
					case "rightEdgeLighted":
						rightEdgeLighted = FSConvert.ConvertStBool(val);
						break;
					// The number and designator are stored whatever the path type; on output, the
					// type alone decides which identity attributes Code writes.
					case "number":
						runwayNumber = (RunwayNumber) Enum.Parse(typeof(RunwayNumber), val);
						break;
					case "designator":
						pathDesignator = (RunwayDesignator) Enum.Parse(typeof(RunwayDesignator), val);
						break;
					case "name":
						taxiNameIndex = int.Parse(val);
						break;
					default:
						// Any other attribute aborts the read.
						throw new Exception("Unknown attribute " + att + " found");
				}
			}
		}
		#endregion read xml...

		#region properties...
		/// <summary>
		/// Grouped under "Temp" in the property grid, apart from the record's own fields.
		/// </summary>
		[System.ComponentModel.Category("Temp")]
		public bool DrawSurface
		{
			get { return (drawSurface); }
			set {drawSurface = value;}
		}

		[System.ComponentModel.Category("Temp")]
		public bool DrawDetail
		{
			get {return (drawDetail);}
			set {drawDetail = value;}
		}


		[System.ComponentModel.Category("Description")]
		public double Width
		{
			get { return (width.Value); } 
			set { width.Value = value; }
		}


		[System.ComponentModel.Category("Description")]
		public int WeightLimit
		{
			get {return (weightLimit);}
			set {weightLimit = value;}
		}


		[System.ComponentModel.Category("Description")]
		public bool CenterLine
		{
			get {return (centerLine);}
			set {centerLine = value;}
		}

		[System.ComponentModel.Category("Description")]
		public bool CenterLineLighted
		{
			get {return (centerLineLighted);}
			set {centerLineLighted = value;}
		}

		[System.ComponentModel.Category("Description")]
		public TaxiPathLine LeftEdge
		{
			get {return (leftEdge);}
			set {leftEdge = value;}
		}

		[System.ComponentModel.Category("Description")]
		public bool LeftEdgeLighted
		{
			get {return (leftEdgeLighted);}
			set {leftEdgeLighted = value;}
		}
	
		[System.ComponentModel.Category("Description")]
		public TaxiPathLine RightEdge
		{
			get {return (rightEdge);}
			set {rightEdge = value;}
		}

		[System.ComponentModel.Category("Description")]
		public bool RightEdgeLighted
		{
			get {return (rightEdgeLighted);}
			set {rightEdgeLighted = value;}
		}

		[System.ComponentModel.Category("Description")]
		public RunwaySurface Surface
		{
			get {return (surface);}
			set {surface = value;}
		}

		[System.ComponentModel.Category("Description")]
		public RunwayNumber RunwayNumber
		{
			get {return (runwayNumber);}
			set 
			{
				// The value is ignored unless the path is already RUNWAY, so set PathType first.
				if (pathType == TaxiPathType.RUNWAY) runwayNumber = value;
			}
		}

		[System.ComponentModel.Category("Description")]
		public int TaxiNameIndex
		{
			get {return (taxiNameIndex);}
			set 
			{
				// The value is ignored for RUNWAY paths, so set PathType first.
				if (pathType != TaxiPathType.RUNWAY) taxiNameIndex = value;
			}
		}

		[System.ComponentModel.Category("Description")]
		public int PathStart
		{
			get {return (pathStart);}
			set {pathStart = value;}
		}

		[System.ComponentModel.Category("Description")]
		public int PathEnd
		{
			get {return (pathEnd);}
			set {pathEnd = value;}
		}

		[System.ComponentModel.Category("Description")]
		public TaxiPathType PathType
		{
			get {return (pathType);}
			// Changing the type does not clear the number, designator or name index; Code picks
			// which ones to write from the current type.
			set {pathType = value;}
		}

		[System.ComponentModel.Category("Description")]
		public RunwayDesignator RunwayDesignator
		{
			get {return (pathDesignator);}
			set 
			{
				// As with RunwayNumber, the value is kept only for RUNWAY paths.
				if (pathType == TaxiPathType.RUNWAY) pathDesignator = value;
			}
		}
		#endregion properties...

	}
}
