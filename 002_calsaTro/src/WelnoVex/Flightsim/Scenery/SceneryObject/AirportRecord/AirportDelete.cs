using System;
using System.ComponentModel;
using System.Xml;

using WelnoVex.Flightsim;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.General;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
	public class AirportDelete : SceneryBase
	{

		/// <summary>
		/// Arrays of one byte or fewer skip decoding, so every flag keeps its default of false.
		/// </summary>
		public AirportDelete (string objectName, byte[] rawdata, string fsVersion, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;
			constructor (objectName);
			if (rawdata.Length > 1)
				Decompile (rawdata, fsVersion);
		}

		/// <summary>
		/// The offset is not set on this path, since the record comes from XML rather than from a
		/// byte position.
		/// </summary>
		public AirportDelete (string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent = parent;
			constructor (objectName);
			ReadXml (xmlNode);
		}

		/// <summary>
		/// Shared by both constructors. An empty name falls back to the enum member's text, so the
		/// object is named "DeleteAirport".
		/// </summary>
		private void constructor (string objectName)
		{
			type = SceneryObjectType.DeleteAirport;
			compiler = FSCompiler.BGLComp;
			if (objectName != string.Empty)
				name = objectName;
			else
				name = type.ToString ();
		}

		/// <summary>
		/// Base code is included only for SDE output. The jetway flag is passed to CloseElement,
		/// which also ends the element, so it is written after the control tower flag even though
		/// its bit comes before it.
		/// </summary>
		public override string Code (FSVersion compileVersion, FileType fileType)
		{
			XmlCode outCode = new XmlCode (false);
			
			outCode.OpenElement ("DeleteAirport");
			if (fileType == FileType.SDE)
				outCode.Include (base.Code (compileVersion, fileType));
			outCode.Attribute ("deleteAllApproaches", deleteApproaches, false);
			outCode.Attribute ("deleteAllApronLights", deleteApronLights, false);
			outCode.Attribute ("deleteAllAprons", deleteAprons, false);
			outCode.Attribute ("deleteAllFrequencies", deleteFrequencies, false);
			outCode.Attribute ("deleteAllHelipads", deleteHelipads, false);
			outCode.Attribute ("deleteAllRunways", deleteRunways, false);
			outCode.Attribute ("deleteAllStarts", deleteStarts, false);
			outCode.Attribute ("deleteAllTaxiways", deleteTaxiways, false);
			outCode.Attribute ("deleteAllBlastFences", deleteBlastFences, false);
			outCode.Attribute ("deleteAllBoundaryFences", deleteBoundaryFences, false);
			outCode.Attribute ("deleteAllControlTowers", deleteControlTowers, false);
			outCode.CloseElement ("deleteAllJetways", deleteJetways);
			return outCode.Output;
		}

		public override void Decompile (byte[] rawdata, string fsVersion)
		{
			// The base sees the raw bytes before any offsets are registered. The DWord size at
			// bytes 2 to 5 puts the flag word at byte 6, and each flag is registered as a one-bit
			// range of that word, from bit n to bit n.
			base.Decompile (rawdata);
			// ID
			addOffset ("id", 0, DataType.Word);
			addOffset ("size", 2, DataType.DWord);
			addOffset ("AllApproaches", 6, DataType.PackedWord, 0, 0);
			addOffset ("AllApproachLights", 6, DataType.PackedWord, 1, 1);
			addOffset ("AllAprons", 6, DataType.PackedWord, 2, 2);
			addOffset ("AllFrequencies", 6, DataType.PackedWord, 3, 3);
			addOffset ("AllHelipads", 6, DataType.PackedWord, 4, 4);
			addOffset ("AllRunways", 6, DataType.PackedWord, 5, 5);
			addOffset ("AllStarts", 6, DataType.PackedWord, 6, 6);
			addOffset ("AllTaxiways", 6, DataType.PackedWord, 7, 7);
			addOffset ("AllBlastFences", 6, DataType.PackedWord, 8, 8);
			addOffset ("AllBoundaryFences", 6, DataType.PackedWord, 9, 9);
			addOffset ("AllJetways", 6, DataType.PackedWord, 10, 10);
			addOffset ("AllControlTowers", 6, DataType.PackedWord, 11, 11);
			// Index 10 is only valid when Length is greater than 10. A 12-byte FS9 record
			// therefore gets entries for bytes 8 to 11, while a 10-byte record gets none of them.
			if (rawdata.Length > 10 && fsVersion == "FS9") {
				addOffset ("runwayCount", 8, DataType.Byte);
				addOffset ("startCount", 9, DataType.PackedByte);
				addOffset ("frequencyCount", 10, DataType.Byte);
				addOffset ("unused", 11, DataType.Byte);
			}
			
			Flags flag = new Flags ();
			// This needs at least 8 bytes, because the word is read from bytes 6 and 7 in the
			// machine's byte order. The bit numbers passed to Get match the positions registered
			// above.
			UInt16 flags = BitConverter.ToUInt16 (rawdata, 6);
			deleteApproaches = flag.Get (flags, 0);
			deleteApronLights = flag.Get (flags, 1);
			deleteAprons = flag.Get (flags, 2);
			deleteFrequencies = flag.Get (flags, 3);
			deleteHelipads = flag.Get (flags, 4);
			deleteRunways = flag.Get (flags, 5);
			deleteStarts = flag.Get (flags, 6);
			deleteTaxiways = flag.Get (flags, 7);
			// Bits 8 to 11 are read only for FSX, so for FS9 and other versions these four flags
			// keep their current values.
			if (fsVersion == "FSX") {
				deleteBlastFences = flag.Get (flags, 8);
				deleteBoundaryFences = flag.Get (flags, 9);
				deleteJetways = flag.Get (flags, 10);
				deleteControlTowers = flag.Get (flags, 11);
			}
			// Byte 11 is registered as unused and is never read. The start count is registered as
			// a packed byte but is stored here as the whole byte.
			if (rawdata.Length > 10 && fsVersion == "FS9") {
				runwayCount = rawdata [8];
				startCount = rawdata [9];
				frequencyCount = rawdata [10];
			}
		}

		public override void ReadXml (Chilkat.Xml data)
		{
			base.ReadXml (data);
			// fill in custom fields
			int attributeCount = xmlNode.NumAttributes;
			string name;
			string val;
			
			// Attributes whose names start with "sde" belong to the base and are skipped. A name
			// shorter than three characters makes Substring throw.
			for (int counter = 0; counter < attributeCount; counter++) {
				name = xmlNode.GetAttributeName (counter);
				if (name.Substring (0, 3) == "sde")
					continue;
				val = xmlNode.GetAttributeValue (counter);
				
				switch (name) {
					case "deleteAllApproaches":
						deleteApproaches = FSConvert.ConvertStBool (val);
						break;
					case "deleteAllApronLights":
						deleteApronLights = FSConvert.ConvertStBool (val);
						break;
					case "deleteAllAprons":
						deleteAprons = FSConvert.ConvertStBool (val);
						break;
					case "deleteAllFrequencies":
						deleteFrequencies = FSConvert.ConvertStBool (val);
						break;
					case "deleteAllHelipads":
						deleteHelipads = FSConvert.ConvertStBool (val);
						break;
					case "deleteAllRunways":
						deleteRunways = FSConvert.ConvertStBool (val);
						break;
					case "deleteAllStarts":
						deleteStarts = FSConvert.ConvertStBool (val);
						break;
					case "deleteAllTaxiways":
						deleteTaxiways = FSConvert.ConvertStBool (val);
						break;
					case "deleteAllBlastFences":
						deleteBlastFences = FSConvert.ConvertStBool (val);
						break;
					case "deleteAllBoundaryFences":
						deleteBoundaryFences = FSConvert.ConvertStBool (val);
						break;
					case "deleteAllControlTowers":
						deleteControlTowers = FSConvert.ConvertStBool (val);
						break;
					case "deleteAllJetways":
						deleteJetways = FSConvert.ConvertStBool (val);
						break;
					default:
						// Any attribute that is not listed stops the read with an exception, so
						// XML carrying extra attributes cannot be loaded.
						throw (new Exception ("Unknown attribute " + name + " found"));
				}
			}
		}

		#region Properties

		/// <summary>
		/// These are plain wrappers with no checks. A value set here is what Code writes next.
		/// </summary>
		[Category ("Flags")]
		public bool DeleteApproaches {
			get {
				return deleteApproaches;
			}
			set {
				deleteApproaches = value;
			}
		}

		[Category ("Flags")]
		public bool DeleteApronLights {
			get {
				return deleteApronLights;
			}
			set {
				deleteApronLights = value;
			}
		}

		[Category ("Flags")]
		public bool DeleteAprons {
			get {
				return deleteAprons;
			}
			set {
				deleteAprons = value;
			}
		}

		[Category ("Flags")]
		public bool DeleteFrequencies {
			get {
				return deleteFrequencies;
			}
			set {
				deleteFrequencies = value;
			}
		}

		[Category ("Flags")]
		public bool DeleteHelipads {
			get {
				return deleteHelipads;
			}
			set {
				deleteHelipads = value;
			}
		}

		[Category ("Flags")]
		public bool DeleteRunways {
			get {
				return deleteRunways;
			}
			set {
				deleteRunways = value;
			}
		}

		[Category ("Flags")]
		public bool DeleteStarts {
			get {
				return deleteStarts;
			}
			set {
				deleteStarts = value;
			}
		}

		[Category ("Flags")]
		public bool DeleteTaxiways {
			get {
				return deleteTaxiways;
			}
			set {
				deleteTaxiways = value;
			}
		}

		[Category ("Flags")]
		public bool DeleteBlastFences {
			get {
				return deleteBlastFences;
			}
			set {
				deleteBlastFences = value;
			}
		}

		[Category ("Flags")]
		public bool DeleteBoundaryFences {
			get {
				return deleteBoundaryFences;
			}
			set {
				deleteBoundaryFences = value;
			}
		}

		[Category ("Flags")]
		public bool DeleteControlTowers {
			get {
				return deleteControlTowers;
			}
			set {
				deleteControlTowers = value;
			}
		}

		[Category ("Flags")]
		public bool DeleteJetways {
			get {
				return deleteJetways;
			}
			set {
				deleteJetways = value;
			}
		}
		#endregion

		#region Variables

		/// <summary>
		/// These counts are filled only from FS9 records. Nothing shown writes them out or exposes
		/// them.
		/// </summary>
		private int runwayCount;
		private int startCount;
		private int frequencyCount;
		/// <summary>
		/// Each flag starts as false. A flag that is missing from both the bytes and the XML
		/// therefore stays false when written.
		/// </summary>
		private bool deleteApproaches = false;
		private bool deleteApronLights = false;
		private bool deleteAprons = false;
		private bool deleteFrequencies = false;
		private bool deleteHelipads = false;
		private bool deleteRunways = false;
		private bool deleteStarts = false;
		private bool deleteTaxiways = false;
		private bool deleteBlastFences = false;
		private bool deleteBoundaryFences = false;
		private bool deleteJetways = false;
		private bool deleteControlTowers = false;


		#endregion
	}
}
