namespace WelnoVex.Flightsim.Scenery.SceneryElement {
	using System;
	using WelnoVex.Flightsim.Common;
	using Scenery.SceneryObject;
	using WelnoVex.Flightsim.Enumerations;
	using System.ComponentModel;

	[Serializable()]
	public class RunwayMarkings : SceneryBase {
		private ushort data;
		private bool alternateThreshold;
		private bool alternateTouchdown;
		private bool alternateFixedDistance;
		private bool alternatePrecision;
		private bool leadingZeroIdent;
		private bool noThresholdEndArrows;
		private bool edges;
		private bool threshold;
		private bool fixedDistance;
		private bool touchdown;
		private bool dashes;
		private bool ident;
		private bool precision;
		private bool edgePavement;
		private bool singleEnd;
		private bool primaryClosed;
		private bool secondaryClosed;
		private bool primaryStol;
		private bool secondaryStol;

		private General.Flags flags = new General.Flags();

		public RunwayMarkings(string objectName, SceneryBase parent) {
			this.parent = parent;
			constructor(objectName);
		}

		public RunwayMarkings(string objectName, Chilkat.Xml xmlNode, SceneryBase parent) {
			this.parent = parent;
			constructor(objectName);
			ReadXml(xmlNode);
		}

		private void constructor(string objectName) {
			//Header
			type = SceneryObjectType.RunwayMarkings;
			Constructor(objectName);
			compiler = SceneryFile.FSCompiler.BGLComp;
		}

		/// <summary>
		/// Writes every flag as an attribute in a fixed order that differs from the bit order.
		/// secondaryStol goes through CloseElement, which also ends the element. No base code is
		/// included for any file type.
		/// </summary>
		public override string Code(FSVersion compileVersion, SceneryFile.FileType fileType) {
			XmlCode code = new XmlCode(false);
			code.OpenElement("Markings");
			code.Attribute("alternateThreshold", alternateThreshold, false);
			code.Attribute("alternateTouchdown", alternateTouchdown, false);
			code.Attribute("alternateFixedDistance", alternateFixedDistance, false);
			code.Attribute("alternatePrecision", alternatePrecision, false);
			code.Attribute("leadingZeroIdent", leadingZeroIdent, false);
			code.Attribute("noThresholdEndArrows", noThresholdEndArrows, false);
			code.Attribute("edges", edges, false);
			code.Attribute("threshold", threshold, false);
			code.Attribute("fixedDistance", fixedDistance, false);
			code.Attribute("touchdown", touchdown, false);
			code.Attribute("dashes", dashes, false);
			code.Attribute("ident", ident, false);
			code.Attribute("precision", precision, false);
			code.Attribute("edgePavement", edgePavement, false);
			code.Attribute("singleEnd", singleEnd, false);
			code.Attribute("primaryClosed", primaryClosed, false);
			code.Attribute("secondaryClosed", secondaryClosed, false);
			code.Attribute("primaryStol", primaryStol, false);
			code.CloseElement("secondaryStol", secondaryStol);
			return code.Output;
		}

		public override ObjectDraw Draw() {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Reads two 16-bit words with BitConverter in machine byte order: bytes 0-1 supply sixteen
		/// flags at indexes 0 to 15, and bytes 2-3 supply three more. rawdata needs at least four
		/// bytes, or BitConverter throws.
		/// </summary>
		public override void Decompile(byte[] rawdata) {
			base.Decompile(rawdata);

			data = BitConverter.ToUInt16(rawdata, 0);
			edges = flags.Get(data, 0);
			threshold = flags.Get(data, 1);
			fixedDistance = flags.Get(data, 2);
			touchdown = flags.Get(data, 3);
			dashes = flags.Get(data, 4);
			ident = flags.Get(data, 5);
			precision = flags.Get(data, 6);
			edgePavement = flags.Get(data, 7);
			singleEnd = flags.Get(data, 8);
			primaryClosed = flags.Get(data, 9);
			secondaryClosed = flags.Get(data, 10);
			primaryStol = flags.Get(data, 11);
			secondaryStol = flags.Get(data, 12);
			// Index 14 maps to fixed distance and index 15 to touchdown, the reverse of the field
			// order and of the XML attribute order.
			alternateThreshold = flags.Get(data, 13);
			alternateFixedDistance = flags.Get(data, 14);
			alternateTouchdown = flags.Get(data, 15);

			// Only indexes 5 to 7 of the second word are read, and its other bits are ignored.
			data = BitConverter.ToUInt16(rawdata, 2);
			alternatePrecision = flags.Get(data, 5);
			leadingZeroIdent = flags.Get(data, 6);
			noThresholdEndArrows = flags.Get(data, 7);
		}

		public override void ReadXml(Chilkat.Xml data) {
			base.ReadXml(data);

			int cnt = xmlNode.NumAttributes;
			string name;
			string text;

			for(int i = 0; i < cnt; i++) {
				name = xmlNode.GetAttributeName(i);
				// Names starting with sde are passed over. Any other name outside the nineteen
				// flags stops the read with an exception. Flags with no attribute keep their
				// current value.
				if(name.Substring(0, 3) != "sde") {
					text = xmlNode.GetAttributeValue(i);
					switch(name) {
						case "alternateThreshold":
							alternateThreshold = FSConvert.ConvertStBool(text);
							break;
						case "alternateTouchdown":
							alternateTouchdown = FSConvert.ConvertStBool(text);
							break;
						case "alternateFixedDistance":
							alternateFixedDistance = FSConvert.ConvertStBool(text);
							break;
						case "alternatePrecision":
							alternatePrecision = FSConvert.ConvertStBool(text);
							break;
						case "leadingZeroIdent":
							leadingZeroIdent = FSConvert.ConvertStBool(text);
							break;
						case "noThresholdEndArrows":
							noThresholdEndArrows = FSConvert.ConvertStBool(text);
							break;
						case "edges":
							edges = FSConvert.ConvertStBool(text);
							break;
						case "threshold":
							threshold = FSConvert.ConvertStBool(text);
							break;
						case "fixedDistance":
							fixedDistance = FSConvert.ConvertStBool(text);
							break;
						case "touchdown":
							touchdown = FSConvert.ConvertStBool(text);
							break;
						case "dashes":
							dashes = FSConvert.ConvertStBool(text);
							break;
						case "ident":
							ident = FSConvert.ConvertStBool(text);
							break;
						case "precision":
							precision = FSConvert.ConvertStBool(text);
							break;
						case "edgePavement":
							edgePavement = FSConvert.ConvertStBool(text);
							break;
						case "singleEnd":
							singleEnd = FSConvert.ConvertStBool(text);
							break;
						case "primaryClosed":
							primaryClosed = FSConvert.ConvertStBool(text);
							break;
						case "primaryStol":
							primaryStol = FSConvert.ConvertStBool(text);
							break;
						case "secondaryStol":
							secondaryStol = FSConvert.ConvertStBool(text);
							break;
						case "secondaryClosed":
							secondaryClosed = FSConvert.ConvertStBool(text);
							break;
						default:
							throw new Exception("Unknown attribute " + name + " found");
					}
				}
			}
		}

		#region Properties
		#region Markings
		/// <summary>
		/// Category groups these properties under Markings in a property grid. Each setter only
		/// stores the value, so a change shows up in the next Code call.
		/// </summary>
		[Category("Markings")]
		public bool AlternateThreshold { get { return alternateThreshold; } set { alternateThreshold = value; } }
		[Category("Markings")]
		public bool AlternateTouchdown { get { return alternateTouchdown; } set { alternateTouchdown = value; } }
		[Category("Markings")]
		public bool AlternateFixedDistance { get { return alternateFixedDistance; } set { alternateFixedDistance = value; } }
		[Category("Markings")]
		public bool AlternatePrecision { get { return alternatePrecision; } set { alternatePrecision = value; } }
		[Category("Markings")]
		public bool LeadingZeroIdent { get { return leadingZeroIdent; } set { leadingZeroIdent = value; } }
		[Category("Markings")]
		public bool NoThresholdEndArrows { get { return noThresholdEndArrows; } set { noThresholdEndArrows = value; } }
		[Category("Markings")]
		public bool Edges { get { return edges; } set { edges = value; } }
		[Category("Markings")]
		public bool Threshold { get { return threshold; } set { threshold = value; } }
		[Category("Markings")]
		public bool FixedDistance { get { return fixedDistance; } set { fixedDistance = value; } }
		[Category("Markings")]
		public bool Touchdown { get { return touchdown; } set { touchdown = value; } }
		[Category("Markings")]
		public bool Dashes { get { return dashes; } set { dashes = value; } }
		[Category("Markings")]
		public bool Ident { get { return ident; } set { ident = value; } }
		[Category("Markings")]
		public bool Precision { get { return precision; } set { precision = value; } }
		[Category("Markings")]
		public bool EdgePavement { get { return edgePavement; } set { edgePavement = value; } }
		[Category("Markings")]
		public bool SingleEnd { get { return singleEnd; } set { singleEnd = value; } }
		[Category("Markings")]
		public bool PrimaryClosed { get { return primaryClosed; } set { primaryClosed = value; } }
		[Category("Markings")]
		public bool SecondaryClosed { get { return secondaryClosed; } set { secondaryClosed = value; } }
		[Category("Markings")]
		public bool PrimaryStol { get { return primaryStol; } set { primaryStol = value; } }
		[Category("Markings")]
		public bool SecondaryStol { get { return secondaryStol; } set { secondaryStol = value; } }
		#endregion
		#endregion
	}
}
