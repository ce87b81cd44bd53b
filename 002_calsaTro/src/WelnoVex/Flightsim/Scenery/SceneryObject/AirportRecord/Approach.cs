using System;
using System.Xml;
using System.ComponentModel;

using WelnoVex.General;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
	[Serializable]
	public class Approach : SceneryBase
	{
		private RunwayNumber runwayNumber;
		private ApproachType approachType;
		private RunwayDesignator runwayDesignator;
		private bool gpsOverlay = false;
		private char suffix = ' ';
        private General.Flags flags = new General.Flags();
		private int transitionCount = 0;
		private int approachLegCount = 0;
		private int missedApproachLegCount = 0;
		private FixType fixType;
		private FSIdent fixIdent = new FSIdent(false);
		private FSRegion fixRegion = new FSRegion();
		private FSIdent airportICAO = new FSIdent(false);
		private FSAltitude missedAltitude = new FSAltitude();
		

		/// <summary>
		/// A rawdata of one byte or less skips decoding. The offset is kept so that children can be
		/// given absolute offsets of their own bytes.
		/// </summary>
		public Approach(string objectName, System.Byte[] rawdata, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;
			constructor(objectName);

		    //decompile the record into it's constituent parts
			if (rawdata.Length > 1) Decompile(rawdata);
		}
		
		public Approach(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent = parent;
			constructor(objectName);
			ReadXml(xmlNode);
		}
		
		private void constructor(string objectName)
		{
			type = SceneryObjectType.Approach;
			if (objectName != string.Empty) name = objectName; else name = type.ToString();
			compiler = FSCompiler.BGLComp;
			isSortable = false;
			loadChildren();
		}

		protected override void loadChildren()
		{
			base.loadChildren();
			// Declares the child types that may sit under an approach, one entry per type, in the
			// same order that treeOrder lists them.
			children.Add(MetaDataFactory.New(SceneryObjectType.ApproachLeg, 1, -1));
			children.Add(MetaDataFactory.New(SceneryObjectType.MissedApproachLeg, 0, -1));
			children.Add(MetaDataFactory.New(SceneryObjectType.Transition, 0, -1));
			treeOrder = "ApproachLeg,MissedApproachLeg,Transition";
		}
		/// <summary>
		/// Returns the XML underlying the Branch Node (basically the XML represented by the parent)
		/// </summary>

		public override string Code(FSVersion compileVersion, FileType fileType)
		{
            XmlCode xml = new XmlCode(false);
            XmlCode appLegs = new XmlCode(false);
            XmlCode missLegs = new XmlCode(false);
            XmlCode tranLegs = new XmlCode(false);


			xml.OpenElement("Approach");
			if (fileType == FileType.SDE) xml.Include(base.Code(compileVersion, fileType)); //if an export file include meta-data

			xml.Attribute("type", approachType.ToString());

			// Runway values below 37 are written with the first character of their enum name
			// dropped; values of 37 and above are written by their full name.
			if ((int)runwayNumber < 37)
			{
				xml.Attribute("runway", runwayNumber.ToString().Substring(1));
			}
			else
			{
				xml.Attribute("runway", runwayNumber.ToString());
			}
			xml.Attribute("designator", runwayDesignator.ToString());
			xml.Attribute("suffix", suffix.ToString(), true);
			xml.Attribute("gpsOverlay", gpsOverlay);
			xml.Attribute("fixType", fixType.ToString());
			xml.Attribute("fixRegion", fixRegion.ID);
			xml.Attribute("fixIdent", fixIdent.ID);
			xml.Attribute("altitude", altitude.Value, altitude.Format);
			// Heading is written through the Heading property, which returns the heading field
			// unchanged.
			xml.Attribute("heading", Heading);
			xml.CloseAttribute("missedAltitude", missedAltitude.Value, missedAltitude.Format);

            SceneryObjectType objectType;
            string output;
            // Children are sorted into three buffers by type, so each group is written together
            // whatever order items holds. Any other child type is left out of the output.
            foreach (SceneryBase node in items)
            {
                objectType = node.Type;
                output = node.Code(compileVersion, fileType);
                if (objectType == SceneryObjectType.ApproachLeg) 
                    appLegs.Include(output);
                else if (objectType == SceneryObjectType.MissedApproachLeg) 
                    missLegs.Include(output);
                else if (objectType == SceneryObjectType.Transition) 
                    tranLegs.Include(output);
            }
            // A wrapper element is written only when its group has content, so an approach without
            // missed-approach legs gets no empty MissedApproachLegs element.
            if (appLegs.Output.Length > 0)
            {
                xml.Include("<ApproachLegs>");
                xml.Include(appLegs.Output);
                xml.CloseElement("ApproachLegs");
            }
            if (missLegs.Output.Length > 0)
            {
                xml.Include("<MissedApproachLegs>");
                xml.Include(missLegs.Output);
                xml.CloseElement("MissedApproachLegs");
            }
            // Transitions are written directly under Approach with no wrapper, which matches
            // ReadXml expecting Transition children there.
            xml.Include(tranLegs.Output);

            xml.CloseElement("Approach");
			return xml.Output;
		}

		public override ObjectDraw Draw()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override void Decompile(System.Byte[] rawdata)
		{
			base.Decompile (rawdata);
			int dataValue;
			// addOffset records where each field sits in the record, including bit ranges for
			// packed bytes and words. The reads below follow the same layout.
			addOffset("id", 0, DataType.Word);
			addOffset("size", 2, DataType.DWord);
			addOffset("suffix", 6, DataType.Byte);
			addOffset("runwayNumber", 7, DataType.Byte);
			addOffset("type", 8, DataType.PackedByte, 0, 3);
			addOffset("runwayDesignator", 8, DataType.PackedByte, 4, 6);
			addOffset("gpsOverlayFlag", 8, DataType.PackedByte, 7, 7);
			addOffset("transitionCount", 9, DataType.Byte);
			addOffset("apprLegCount", 10, DataType.Byte);
			addOffset("missedapprLegCount", 11, DataType.Byte);
			addOffset("fixType", 12, DataType.PackedDWord, 0, 4);
			addOffset("fixIdent", 12, DataType.PackedDWord, 5, 31);
			addOffset("fixRegion", 16, DataType.PackedDWord, 0, 10);
			addOffset("airportIcao", 16, DataType.PackedDWord, 11, 31);
			addOffset("altitude", 20, DataType.Float);
			addOffset("heading", 24, DataType.Float);
			addOffset("missedAltitude", 28, DataType.Float);

			// recordSize comes from bytes 2–5 and limits the sub-record walk further down.
			recordSize = BitConverter.ToInt32(rawdata, 2);
			suffix = (Char)rawdata[6];
			runwayNumber = (RunwayNumber)rawdata[7];
			// Byte 8 packs three fields: bits 0–3 hold the approach type, bits 4–6 the runway
			// designator and bit 7 the GPS overlay flag. Reading these ranges as inclusive, as the
			// addOffset entries lay them out, a byte of 0x95 gives type 5, designator 1 and the
			// overlay set.
			dataValue =	BitMath.Unpack(rawdata[8], 0, 3);
			approachType = (ApproachType)dataValue;
			dataValue = BitMath.Unpack(rawdata[8], 4, 6);
			runwayDesignator = (RunwayDesignator)dataValue;
            gpsOverlay = flags.Get(rawdata[8], 7);
            string dName;
			dName = runwayDesignator.ToString();
			// A designator of NONE adds nothing, so the name is then just the runway number, a
			// colon and the approach type.
			if (dName == "NONE") dName = string.Empty;
			name = runwayNumber.ToString() + dName + ": " +  approachType.ToString();
			transitionCount = rawdata[9];
			approachLegCount = rawdata[10];
			missedApproachLegCount = rawdata[11];
			// Bytes 12–15 hold fixType in bits 0–4 and fixIdent in bits 5–31. Bytes 16–19 hold
			// fixRegion in bits 0–10 and the airport ident in bits 11–31.
			dataValue = BitConverter.ToInt32(rawdata, 12);
			uint uidataValue = BitMath.Unpack(dataValue, 0, 4);
			fixType = (FixType)uidataValue;
			fixIdent.Bgl = BitMath.Unpack(dataValue, 5, 31);
			dataValue = BitConverter.ToInt32(rawdata, 16);
			fixRegion.Bgl = (int)BitMath.Unpack(BitConverter.ToUInt32(rawdata, 16), 0, 10);
			airportICAO.Bgl = BitMath.Unpack(BitConverter.ToUInt32(rawdata, 16), 11, 31);
			// Both altitudes are read as metres through the Meters setter, and the heading at
			// bytes 24–27 is stored as read.
			altitude.Meters = BitConverter.ToSingle(rawdata, 20);
			heading = BitConverter.ToSingle(rawdata, 24);
			missedAltitude.Meters = BitConverter.ToSingle(rawdata, 28);
			
			// Sub-records start right after the 32-byte header, and the walk stops once fewer than
			// 6 bytes remain. Using the smaller of recordSize and the buffer length keeps an
			// oversized recordSize from reading past the array.
			int localPointer = 32;
			int totalRecordSize = Math.Min(this.recordSize, rawdata.Length);
			int subRecordID;
			int subRecordSize;

			while (localPointer + 6 <= totalRecordSize) 
			{
				subRecordID = BitConverter.ToInt16(rawdata, localPointer);
				subRecordSize = BitConverter.ToInt32(rawdata, localPointer + 2);
				// For a transition, a size below its own 6-byte header or one reaching past the
				// record end ends the walk, because that size is used to cut out and skip the
				// whole sub-record.
				if (subRecordID == 44 && (subRecordSize < 6 || subRecordSize > totalRecordSize - localPointer)) break;
				// The 6-byte header is consumed here, so an unknown ID skips only those bytes and
				// the walk continues directly after them.
				localPointer += 6;
				switch(subRecordID) 
				{
					case 45: 
						// Leg sub-records are not skipped by their declared size; the helper
						// returns the position after the legs it actually read. For example, a
						// header at 32 with ID 45 moves the pointer to 38, the count 2 sits at
						// 38–39, the legs occupy 40–83 and 84–127, and the walk resumes at 128.
						localPointer = analyzeApproachLegs(rawdata, localPointer);
						break;
					case 46: 
						localPointer = analyzeMissedApproachLegs(rawdata, localPointer);
						break;
					case 44: 
						// The transition is handed its own 6-byte header, so the pointer goes back
						// to where that header began and then advances by the full subRecordSize.
						localPointer = analyzeTransitions(rawdata, localPointer - 6, subRecordSize);
						break;		
					default: break;
				}
			}
		}
		
		private int analyzeTransitions(byte[] rawdata, int localPointer, int subRecordSize)
		{
			// The child receives the transition's bytes and an offset made absolute by adding this
			// record's own offset.
			items.Add(ObjectFactory.New(SceneryObjectType.Transition, "", ByteArray.Get(rawdata, localPointer, subRecordSize), this.offset + localPointer, this));
			localPointer += subRecordSize;
			return localPointer;
		}

		private int analyzeMissedApproachLegs(byte[] rawdata, int localPointer)
		{
			// With no room for the 16-bit leg count, the full buffer length is returned, which
			// ends the caller's loop.
			if (localPointer + 2 > rawdata.Length) return rawdata.Length;
			int legCount = BitConverter.ToInt16(rawdata, localPointer);
			localPointer += 2;
			// Each leg is a fixed 44 bytes. Reading stops at the stated count or when a whole leg
			// no longer fits in the buffer, and a negative count reads no legs.
			for (int i = 0; i < legCount && localPointer + 44 <= rawdata.Length; i++) 
			{
				SceneryBase mal = ObjectFactory.New(SceneryObjectType.MissedApproachLeg, "", ByteArray.Get(rawdata, localPointer, 44), this.offset + localPointer, this);
				items.Add(mal);
				localPointer += 44;
			}
			return localPointer;
		}
		
		private int analyzeApproachLegs(byte[] rawdata, int localPointer)
		{
			// Approach legs use the same layout as missed-approach legs, a 16-bit count followed
			// by 44-byte legs, with the same end-of-buffer guards.
			if (localPointer + 2 > rawdata.Length) return rawdata.Length;
			int legCount = BitConverter.ToInt16(rawdata, localPointer);
			localPointer += 2;
			for (int i = 0; i < legCount && localPointer + 44 <= rawdata.Length; i++) 
			{
				SceneryBase apLeg = ObjectFactory.New(SceneryObjectType.ApproachLeg, "", ByteArray.Get(rawdata, localPointer, 44), this.offset + localPointer, this);
				items.Add(apLeg);
				localPointer += 44;
			}
			return localPointer;
		}

		/*************************************************
		 * ReadXml
		 * Interprets the XML back to the physical representation of the Branch
		 *************************************************/

		public override void ReadXml(Chilkat.Xml data)
		{
            base.ReadXml(data); //parse all metadata

			bool isLoaded;
			
			int atts = xmlNode.NumAttributes;
			string attName;
			string attValue;
			for (int i = 0; i < atts; i++)
			{
				attName = xmlNode.GetAttributeName(i);
				// Attributes starting with "sde" are skipped here; any other name outside the
				// listed set throws.
				if (attName.Substring(0, 3) != "sde")
				{
					attValue = xmlNode.GetAttributeValue(i);
					switch(attName)
					{
						case "type":
							approachType = (ApproachType)Enum.Parse(typeof(ApproachType), attValue);
							break;
						case "runway":
							// Enum.Parse accepts either the enum member's name or its number as
							// text and throws on anything else.
							runwayNumber = (RunwayNumber)Enum.Parse(typeof(RunwayNumber), attValue);
							break;
						case "designator":
							runwayDesignator = (RunwayDesignator)Enum.Parse(typeof(RunwayDesignator), attValue);
							break;
						case "suffix":
							suffix = char.Parse(attValue);
							break;
						case "gpsOverlay":
							gpsOverlay = FSConvert.ConvertStBool(attValue);
							break;
						case "fixType":
							fixType = (FixType)Enum.Parse(typeof(FixType), attValue);
							break;
						case "fixRegion":
							fixRegion.ID = attValue;
							break;
						case "fixIdent":
							fixIdent.ID = attValue;
							break;
						case "altitude":
							altitude.Xml = attValue;
							break;
						case "heading": 
							// Heading is parsed with the invariant culture, so a dot is the
							// decimal separator whatever the machine's locale.
							heading = double.Parse(attValue, System.Globalization.NumberFormatInfo.InvariantInfo);
							break;
						case "missedAltitude":
							missedAltitude.Xml = attValue;
							break;							
						default:
							throw (new Exception("Unknown attribute " + attName + " found"));
					}
				}
			}
			
			string dName;
			dName = runwayDesignator.ToString();
			if (dName == "NONE") dName = string.Empty;
			// The name is rebuilt only after all attributes are read, because it needs runway,
			// designator and type together.
			name = runwayNumber.ToString() + dName + ": " +  approachType.ToString();

			int numNodes = xmlNode.NumChildren;
			SceneryBase item = new SceneryBase();
			
			for (int i = 0; i < numNodes; i++)
			{
				Chilkat.Xml node = xmlNode.GetChild(i);
				isLoaded = false;
				// A Transition child is added once, after the switch. The two wrapper tags add
				// each of their own children directly and set isLoaded, so the last one is not
				// added a second time. Any other tag throws.
				switch(node.Tag)
				{
					case "Transition": 
						item = ObjectFactory.New("Transition", node.Tag , node, this);
						break;
					case "ApproachLegs": 
						int legCount = node.NumChildren;
						for (int j = 0; j < legCount; j++)
						{
							Chilkat.Xml leg = node.GetChild(j);
							item = ObjectFactory.New("ApproachLeg", "Approach Leg" ,leg, this);
							items.Add(item);
						}
						isLoaded = true;
						break;
					case "MissedApproachLegs":
						int missedLegCount = node.NumChildren;
						for (int j = 0; j < missedLegCount; j++)
						{
							Chilkat.Xml leg = node.GetChild(j);
							item = ObjectFactory.New("MissedApproachLeg", "Missed Approach Leg" ,leg, this);
							items.Add(item);
						}
						isLoaded = true;
						break;
					default:
						throw(new Exception("Unexpected Type: " + node.Tag + " Encountered"));
				}
				if (!isLoaded) items.Add(item);
			}
		}

		#region Properties
		/// <summary>
		/// Region reads and writes the fix's region code.
		/// </summary>
		[Category("Location")]
		public string Region
		{
			get 
			{
				return fixRegion.ID;
			}
			set 
			{
				fixRegion.ID = value;
			}
		}

		[Category("Location")]
		public string AirportID
		{
			get 
			{
				return airportICAO.ID;
			}
		}
		
		[Category("Description")]
		public double Altitude
		{
			get 
			{
				return altitude.Value;
			}
			set 
			{
				altitude.Value = value;
			}
		}

		[Category("Description")]
		public double Heading
		{
			get 
			{
				return heading;
			}
			set 
			{
				heading = value;
			}
		}

		[Category("Description")]
		public double MissedAltitude
		{
			get 
			{
				return missedAltitude.Value;
			}
			set 
			{
				missedAltitude.Value = value;
			}
		}

		[Category("Description")]
		public FixType FixType
		{
			get 
			{
				return fixType;
			}
			set 
			{
				fixType = value;
			}
		}

		[Category("Description")]
		public string FixIdent
		{
			get 
			{
				return fixIdent.ID;
			}
			set 
			{
				fixIdent.ID = value;
			}
		}

		[Category("Description")]
		public RunwayNumber RunwayNumber
		{
			get 
			{
				return runwayNumber;
			}
			set 
			{
				runwayNumber = value;
			}
		}

		[Category("Description")]
		public ApproachType ApproachType
		{
			get 
			{
				return approachType;
			}
			set 
			{
				approachType = value;
			}
		}

		[Category("Description")]
		public char Suffix
		{
			get 
			{
				return suffix;
			}
			set 
			{
				suffix = value;
			}
		}

		[Category("Description")]
		public bool GpsOverlay
		{
			get 
			{
				return gpsOverlay;
			}
			set 
			{
				gpsOverlay = value;
			}
		}

		[Category("Counts")]
		public int Transitions
		{
			get 
			{
				return transitionCount;
			}
		}

		[Category("Counts")]
		public int ApproachLegs
		{
			get 
			{
				return approachLegCount;
			}
		}

		[Category("Counts")]
		public int MissedApproachLegs
		{
			get 
			{
				return missedApproachLegCount;
			}
		}
		#endregion
	}
}
