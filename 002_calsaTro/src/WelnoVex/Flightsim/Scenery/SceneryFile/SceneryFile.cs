using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Diagnostics;


using Chilkat;

using WelnoVex.General;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using AirportRecord = WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord;

using WelnoVex.Flightsim.Enumerations;


namespace WelnoVex.Flightsim.Scenery.SceneryFile
{
	/// <summary>
	/// A class that represents Microsoft Flight Simulator Scenery Compile File (BGL File or Flight Simulator XML File)
	/// </summary>
	public class SceneryFile : SceneryBase
	{
		#region private data

		private byte[] rawData;
		private int p0;
		private FSVersion compileVersion;
		private FileType fileType;
		private string fsxBglFilepath;
		private FileInfo fileInfo;

		private SceneryBase current = new SceneryBase();
		private StringBuilder stringOutput = new StringBuilder();
		private BglFileHeader Header = new BglFileHeader();

		/// <summary>
		/// sectionPointers collects sections as they are processed; SectionPointers holds every
		/// entry read from the file header.
		/// </summary>
		private ArrayList sectionPointers = new ArrayList();
		private List<FSNameRecord> nameRecords = new List<FSNameRecord>();
		private Version version = new Version();
		private List<SectionPointer> SectionPointers = new List<SectionPointer>();

		private bool verboseLog = true;
		private bool canDecompile = false;

		SceneryObjectComparer.ComparisonType sortBy = SceneryObjectComparer.ComparisonType.Alpha;

		#endregion object Lists

		#region extra children

		private ArrayList excludes = new ArrayList();
		private ArrayList airports = new ArrayList();
		private ArrayList markers = new ArrayList();
		private ArrayList vors = new ArrayList();
		private ArrayList ndbs = new ArrayList();
		private ArrayList waypoints = new ArrayList();
		private ArrayList sceneryObjects = new ArrayList();
		private ArrayList bridges = new ArrayList();
		private ArrayList models = new ArrayList();
		private ArrayList boundaries = new ArrayList();
		private ArrayList geopols = new ArrayList();
		private ArrayList unknowns = new ArrayList();
		private ArrayList taxiwaySignGroups = new ArrayList();
		private ArrayList services = new ArrayList();
		private ArrayList addedAirportData = new ArrayList();
		private ArrayList nameLists = new ArrayList();
		private ArrayList signs = new ArrayList();
		#endregion

		public event ProgressHandler Progress;
		public event ProgressHandler ProgressCompleted;
		public event LogEventHandler LogEntry;


        private SectionSelector sectionFlags = new SectionSelector();
		private DateTime currentDate = new DateTime();

		//===============================================

		#region constructors
		/// <summary>
		/// Simple Constructor for a new object
		/// </summary>
		public SceneryFile() : base()
		{
			version = Assembly.GetExecutingAssembly().GetName(false).Version;
		}
		/// <summary>
		/// A parameterized constructor which loads a BGL file, XML file or Sdk file and converts 
		/// it back to SceneryObjects for editing.
		/// </summary>
		/// <param name="filename">Path and name of XML, SDK or BGL file</param>
		/// <param name="fileType">Source File Type</param>
		public SceneryFile(string filename, FileType fileType)
			: base()
		{
			Trace.WriteLine("SceneryFile created");
			version = Assembly.GetExecutingAssembly().GetName(false).Version;
			fileInfo = new FileInfo(filename);
			this.fileType = fileType;
			name = fileInfo.Name.NthField(".", 1);

			type = SceneryObjectType.SceneryFile;
			compiler = FSCompiler.BGLComp;
			canCompile = true;
			isSortable = true;
			
			loadChildren();

			// ByteArray.RawDataError is static, so it holds a reference to this instance until
			// dispose removes the handler.
			ByteArray.RawDataError += new DecompileLogHandler(byteArray_Error);
			switch (fileType)
			{
				case FileType.NEW:
					break;
				case FileType.BGL:
					break;

				case FileType.SDE:
					{
						xmlNode.LoadXmlFile(filename);
						// SDE files are saved as a zipped tree (see SaveFSXML) and must be
						// unzipped before their elements can be read.
						xmlNode.UnzipTree();
						break;
					}
				case FileType.XML:
					{
						xmlNode.LoadXmlFile(filename);
						break;
					}
			}
		}


		#endregion constructors

		#region public events
		//===============================================

		public override void OnSceneryObjectError(string message, Exception ex)
		{
			base.OnSceneryObjectError(message , ex);
		}

		//===============================================

		private void onLogEntry(int level, string message)
		{
			// Levels 0 and 1 are also kept in stringOutput, which Bgl2Xml returns; level 2
			// per-record lines reach only LogEntry subscribers.
			if (level <= 1) stringOutput.Append(message + Environment.NewLine);
			LogEventArgs args = new LogEventArgs();
			args.Level = level;
			args.Message = message;
			if (LogEntry != null)
			{
				LogEntry(this, args);
			}

		}
		//===============================================

		private void byteArray_Error(string error)
		{
			onLogEntry(0, Environment.NewLine + error + Environment.NewLine);
		}
		//===============================================

		private void onProgressEvent(int minimum, int maximum, int value, string status)
		{
			ProgressEventArgs e = new ProgressEventArgs();
			e.Title = "Progress";
			e.Minimum = minimum;
			e.Maximum = maximum;
			e.Value = value;

			// Value is clamped into the range: minimum 0, maximum 10 and value 12 report 10.
			if (value < minimum) e.Value = minimum;
			if (value > maximum) e.Value = maximum;
			e.Status = status;

			if (Progress != null)
			{
				Progress(this, e);
			}
		}
		//===============================================

		private void onProgressCompleted()
		{
			ProgressEventArgs e = new ProgressEventArgs();
			if (ProgressCompleted != null)
			{
				ProgressCompleted(this, e);
			}
		}

		#endregion public events

		#region children

		protected override void loadChildren()
		{
			base.loadChildren();
			children.Add(MetaDataFactory.New(SceneryObjectType.ExclusionRectangle, 0, -1));
			children.Add(MetaDataFactory.New(SceneryObjectType.Airport, 0, -1));
			children.Add(MetaDataFactory.New(SceneryObjectType.Marker, 0, -1));
			children.Add(MetaDataFactory.New(SceneryObjectType.Vor, 0, -1));
			children.Add(MetaDataFactory.New(SceneryObjectType.Ndb, 0, -1));
			children.Add(MetaDataFactory.New(SceneryObjectType.Boundary, 0, -1));
			children.Add(MetaDataFactory.New(SceneryObjectType.Waypoint, 0, -1));
			children.Add(MetaDataFactory.New(SceneryObjectType.Geopol, 0, -1));
			children.Add(MetaDataFactory.New(SceneryObjectType.ExtrusionBridge, 0, -1));
			children.Add(MetaDataFactory.New(SceneryObjectType.ModelData, 0, -1));
			children.Add(MetaDataFactory.New(SceneryObjectType.SceneryObject, 0, -1));
			// treeOrder also names types not registered as children above, such as Ils and the
			// building types.
			treeOrder = "ExclusionRectangle,Airport,Marker,Vor,Ils,Ndb,Boundary,Waypoint,Geopol,ExtrusionBridge,";
			treeOrder += "ModelData,SceneryObject,AttachedObject,BiasXYZ,Beacon,Effect,FlatRoofBuilding,RidgeRoofBuilding,GenericBuilding,";
			treeOrder += "PeakedRoofBuilding,SlantRoofBuilding,PyramidalBuilding,MultiSidedBuilding,LibraryObject,Trigger,Windsock";
		}

		//===============================================

		protected override void dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					excludes = new ArrayList();
					airports = null;
					markers = null;
					vors = null;
					ndbs = null;
					waypoints = null;
					sceneryObjects = null;
					bridges = null;
					models = null;
					boundaries = null;
					geopols = null;
					unknowns = null;
					taxiwaySignGroups = null;
					services = null;
					addedAirportData = null;
					nameLists = null;
					signs = null;
					// Removing a new delegate works because delegate equality compares target and
					// method, so this detaches the handler added in the constructor.
					ByteArray.RawDataError -= new DecompileLogHandler(byteArray_Error);
				}
			}
			base.dispose(disposing);
		}

		#endregion children

		#region public methods
		/// <summary>
		/// Converts Xml (Scenery file) to Scenery Objects for display and user edit
		/// </summary>
		/// <param name="filename">Full name and path of Scenery File</param>
		/// <param name="xsdName"></param>
		//===============================================

		public void DecodeXmlFile(string filename, string xsdName)
		{
			try
			{
				XmlValidator xmlValidator = new XmlValidator(xsdName);
				ArrayList errors = xmlValidator.Validate(filename);
				if (fileType == FileType.XML && errors.Count > 0)	// a zipped SDE file holds no elements to validate
					throw new Exception("The file does not match the schema:\r\n" + string.Join("\r\n", errors.ToArray()));

				// The root must be FSData, as written by buildXmlCode.
				if (xmlNode.Tag != "FSData")
					throw new Exception("This is not a Scenery File!");
				int children = xmlNode.NumChildren;
				// This local shadows the current field.
				SceneryBase current = new SceneryBase();
				for (int i = 0; i < children; i++)
				{
					onProgressEvent(0, children, i, "Main Sections");
					Chilkat.Xml node = xmlNode.GetChild(i);
					switch (node.Tag)
					{
						case "Airport":
							current = ObjectFactory.New("Airport", node.Tag, node, this);
							break;

						case "Vor":
							current = ObjectFactory.New("Vor", node.Tag, node, this);
							break;

						case "Ils":
							current = ObjectFactory.New("Ils", node.Tag, node, this);
							break;

						case "Ndb":
							current = ObjectFactory.New("Ndb", node.Tag, node, this);
							break;

						case "Marker":
							current = ObjectFactory.New("Marker", node.Tag, node, this);
							break;

						case "Boundary":
							current = ObjectFactory.New("Boundary", node.Tag, node, this);
							break;

						case "Waypoint":
							current = ObjectFactory.New("Waypoint", node.Tag, node, this);
							break;

						case "Geopol":
							current = ObjectFactory.New("Geopol", node.Tag, node, this);
							break;

						case "SceneryObject":
							current = ObjectFactory.New("SceneryObject", node.Tag, node, this);
							break;

						case "ExclusionRectangle":
							current = ObjectFactory.New("ExclusionRectangle", node.Tag, node, this);
							break;

						case "ExtrusionBridge":
							current = ObjectFactory.New("ExtrusionBridge", node.Tag, node, this);
							break;

						case "ModelData":
							current = ObjectFactory.New("ModelData", node.Tag, node, this);
							break;

						default:
							// An unknown top-level tag stops the load; items added before it
							// remain.
							throw new Exception(string.Format("Unexpected Type: {0} Encountered", node.Tag));
					}
					this.items.Add(current);
				}
			}
			catch (Exception ex)
			{
				// Errors are shown to the user, not rethrown, and progress completion is still
				// signalled.
				MessageBox.Show("=======Error Caught========\r\n" + ex.Message + "\r\n" + ex.StackTrace + "\r\n==========\r\n\r\n");
			}
            onProgressCompleted();
		}

		//===============================================

		/// <summary>
		/// Decompile a Scenery file (*.bgl or *.dll)
		/// </summary>
		public void Decompile(DecompileType decompileType)
		{

			try
			{
				onLogEntry(0, "Decompiling......");
				FileStream fileStream = File.OpenRead(fileInfo.FullName);
				// The fixed header is 56 bytes; the three checks below reject anything else before
				// the section table is read.
				int destLen = 56;
				byte[] headerData = new byte[destLen];
				fileStream.Read(headerData, 0, destLen);

				Header.bglID = BitConverter.ToInt16(headerData, 0);
				if (Header.bglID != 513)
				{
					onLogEntry(0, string.Format("BGL ID {0} not correct", Header.bglID));
					return;
				}

				Header.bglVersion = BitConverter.ToInt16(headerData, 2);
				//only continue for BGL version 6546
				if (Header.bglVersion != 6546)
				{
					onLogEntry(0, string.Format("BGL Version Not Correct {0}", Header.bglVersion));
					return;
				}

				Header.sizeOfHeader = BitConverter.ToInt32(headerData, 4);
				if (Header.sizeOfHeader != 56)
				{
					onLogEntry(0, string.Format("Header is wrong Size {0}", Header.sizeOfHeader));
					return;
				}

				onLogEntry(0, "Decompiler Output..." + Environment.NewLine);

				Header.sectionCount = BitConverter.ToInt32(headerData, 20);
				// Each section pointer takes 20 bytes after the header, which bounds the count: a
				// 1056-byte file allows at most (1056 - 56) / 20 = 50 sections.
				if (Header.sectionCount < 0 ||
					Header.sectionCount > (fileStream.Length - Header.sizeOfHeader) / 20)
				{
					onLogEntry(0, string.Format("Section Count Not Correct {0}", Header.sectionCount));
					fileStream.Close();
					return;
				}
				destLen = 20 * Header.sectionCount;
				byte[] sectionPointerData = new byte[destLen];
				fileStream.Read(sectionPointerData, 0, destLen);
				//Get the section pointers
				p0 = 0;
				// Entry layout: type at +0, read as both SectionType and SectionID; subsection
				// count at +8; offset at +12; size at +16. Bytes +4 to +7 are not read.
				for (int i = 0; i < Header.sectionCount; i++, p0 += 20)
				{
					SectionPointer sectionPointer = new SectionPointer();
					sectionPointer.SectionType = (SceneryElementID)BitConverter.ToInt32(sectionPointerData, p0);
					sectionPointer.SectionID = BitConverter.ToInt32(sectionPointerData, p0);
					sectionPointer.subSectionCount = BitConverter.ToInt32(sectionPointerData, p0 + 8);
					sectionPointer.sectionOffset = BitConverter.ToInt32(sectionPointerData, p0 + 12);
					sectionPointer.sectionSize = BitConverter.ToInt32(sectionPointerData, p0 + 16);
					SectionPointers.Add(sectionPointer);
				}
				foreach (SectionPointer section in SectionPointers)
				{
					if (!canDecompile)
					{
						switch (section.SectionType)
						{
							case SceneryElementID.Airport:
								canDecompile = true;
								break;
							case SceneryElementID.Marker:
								canDecompile = true;
								break;
							case SceneryElementID.Ndb:
								canDecompile = true;
								break;
							case SceneryElementID.Vor_Ils:
								canDecompile = true;
								break;
							case SceneryElementID.Waypoint:
								canDecompile = true;
								break;
							case SceneryElementID.AirportSummary:
								canDecompile = true;
								break;
							case SceneryElementID.Boundary:
								canDecompile = true;
								break;
							case SceneryElementID.Exclusion:
								canDecompile = true;
								break;
							case SceneryElementID.Geopol:
								canDecompile = true;
								break;
							case SceneryElementID.Landclass:
								canDecompile = true;
								break;
							case SceneryElementID.ModelData:
								canDecompile = true;
								break;
							case SceneryElementID.SceneryObject:
								canDecompile = true;
								break;
							default:
								break;

						}
					}
				}
				fileStream.Close();
				if (!canDecompile)
				{
					onLogEntry(0, "No Valid Sections Found");
					return;
				}

				//Read the file into memory so that it can be used directly
				rawData = File.ReadAllBytes(fileInfo.FullName);
				recordSize = rawData.Length - 1; ;
				switch (decompileType)
				{
					case DecompileType.Full:
						decompileFull();
						recordSize = rawData.Length;
						break;
					case DecompileType.AirportScan:
						decompileAirportScan();
						break;
				}

			}
			catch (Exception ex)
			{
				// Logged at level 0, so the error also ends up in the text Bgl2Xml returns.
				onLogEntry(0, string.Format("=======Error Caught========\r\n{0}\r\n{1}\r\n==========\r\n\r\n",
					ex.Message, ex.StackTrace));
			}

		}

		//===============================================

		/// <summary>
		/// Returns the TreeNode for a specific Airport or throws an Exception if it
		/// is not found
		/// </summary>
		/// <param name="targetIdent"></param>
		/// <returns></returns>
		public TreeNode GetSingleAirport(string targetIdent)
		{
			foreach (SceneryBase scnItem in items)
			{
				if (scnItem is Airport)
				{
					Airport airport = (Airport)scnItem;
					if (airport.ICAO == targetIdent)
					{
						return airport.Tree;
					}
				}
			}
			throw new Exception(string.Format("Airport {0} not found!", targetIdent));
		}



		/// <summary>
		/// Only name list sections are parsed, and only if SectionFlags allows Airports or
		/// NameLists. This fills NameRecords without building other objects.
		/// </summary>
		private void decompileAirportScan()
		{
			//Decompile sections
			for (int i = 0; i < Header.sectionCount; i++)
			{
				SectionPointer currentSection = SectionPointers[i];
				if (currentSection.SectionType == SceneryElementID.NameList)
				{
					processGeneralSection(currentSection);
				}
				sectionPointers.Add(currentSection);
			}
		}

		//===============================================

		private void decompileFull()
		{
			//Decompile sections
			for (int i = 0; i < Header.sectionCount; i++)
			{
				onProgressEvent(0, Header.sectionCount, i, "Sections");
				SectionPointer currentSection = SectionPointers[i];
				if (currentSection.SectionType == SceneryElementID.Boundary ||
						currentSection.SectionType == SceneryElementID.Geopol)
				{
					processBoundarySection(currentSection);
				}
				else
				{
					processGeneralSection(currentSection);
				}
				sectionPointers.Add(currentSection);
			}
			// Order matters. postProcessAirports needs every section read, because it merges name
			// records, VORs, waypoints and NDBs that may come from later sections. Both post steps
			// read the airports list, which loadItems empties.
			postProcessAirports();
			postProcessTaxiSigns();
			loadItems();
			onProgressCompleted();
		}

        /// <summary>
        /// Moves each collected list into items and clears it, so a second call adds nothing from
        /// those lists. Navaids already attached to an airport or runway (OnAirport) are left out
        /// of the top level.
        /// </summary>
        public void loadItems()
		{
			foreach (ExclusionRectangle exclude in excludes)
			{
				items.Add(exclude);
			}
			excludes.Clear();


			foreach (Airport airport in airports)
			{
				items.Add(airport);
			}
			airports.Clear();


			foreach (Marker marker in markers)
			{
				items.Add(marker);
			}
			markers.Clear();

			foreach (Vor vor in vors)
			{
				if (vor.OnAirport) { }
				else items.Add(vor);
			}
			vors.Clear();


			foreach (Ndb ndb in ndbs)
			{
				if (ndb.OnAirport) { }
				else items.Add(ndb);
			}
			ndbs.Clear();

			foreach (Waypoint waypoint in waypoints)
			{
				if (waypoint.OnAirport) { }
				else items.Add(waypoint);
			}
			waypoints.Clear();

			foreach (SceneryObject.SceneryObject sceneryObject in sceneryObjects)
			{
				items.Add(sceneryObject);
			}
			sceneryObjects.Clear();

			foreach (ExtrusionBridge bridge in bridges)
			{
				items.Add(bridge);
			}

			foreach (Model model in models)
			{
				items.Add(model);
			}
			models.Clear();

			foreach (Boundary boundary in boundaries)
			{
				items.Add(boundary);
			}
			boundaries.Clear();

			foreach (Geopol geopol in geopols)
			{
				items.Add(geopol);
			}
			geopols.Clear();

			foreach (AirportRecord.TaxiwaySign sign in signs)
			{
				items.Add(sign);
			}
			signs.Clear();
			
		}



		private void postProcessTaxiSigns()
		{
			int cnt = 0;
			foreach (AirportRecord.TaxiSignCollection collection in taxiwaySignGroups)
			{
				onProgressEvent(0, taxiwaySignGroups.Count, cnt++, "TaxiSigns");

				double lat = System.Math.Abs(collection.RefLatitude);
				double lon = System.Math.Abs(collection.RefLongitude);
				foreach (Airport airport in airports)
				{
					// Box limits are inclusive. A sign collection inside several overlapping boxes
					// is added to each of those airports.
					if (!(lat > airport.BoundingBox.LatMax || lat < airport.BoundingBox.LatMin ||
						lon > airport.BoundingBox.LonMax || lon < airport.BoundingBox.LonMin))
					{
						airport.Items.Add(collection);
					}
				}
			}
		}



		private void postProcessAirports()
		{
			int cnt = 0;
			foreach (Airport airport in airports)
			{
				onProgressEvent(0, airports.Count, cnt++, "Airport Records");
				//Get City and State and Country etc

				foreach (FSNameRecord nameRecord in nameRecords)
				{
					// When several name records share an ICAO code, the last one wins.
					if (airport.ICAO == nameRecord.ICAO.ID)
					{
						airport.Region = nameRecord.Region;
						airport.Country = nameRecord.Country;
						airport.State = nameRecord.State;
						airport.City = nameRecord.City;
					}
				}
				// These merges set OnAirport, which decides in loadItems whether a navaid stays at
				// the top level.
				mergeILSRecords(airport);
				mergeTerminalWaypoints(airport);
				mergeTerminalNdbs(airport);
			}
		}

		//===============================================

		private void mergeTerminalWaypoints(Airport airport)
		{
			foreach (Waypoint waypoint in waypoints)
			{
				if (waypoint.AirportIdent == airport.ICAO)
				{
					waypoint.Comment = "Terminal Waypoint";
					waypoint.Parent = airport;
					airport.Items.Add(waypoint);
					waypoint.OnAirport = true;
				}
			}
		}

		//===============================================

		private void mergeTerminalNdbs(Airport airport)
		{
			foreach (Ndb ndb in ndbs)
			{
				// Skipping empty idents keeps an airport with an empty ICAO from collecting
				// unassigned NDBs.
				if (ndb.Airport != string.Empty && ndb.Airport == airport.ICAO)
				{
					ndb.Comment = "Terminal Ndb";
					ndb.Parent = airport;
					airport.Items.Add(ndb);
					ndb.OnAirport = true;
				}
			}
		}

		//===============================================

		private void mergeILSRecords(Airport airport)
		{
			/*First pass - use the recorded identifiers*/
			string strID;
			foreach (AirportRecord.Runway runway in airport.Runways)
			{
				foreach (Vor vor in vors)
				{
					// Runway IDs are the airport ICAO plus the runway number: ABCD and 27 give
					// ABCD27.
					strID = airport.ICAO + runway.PrimaryRunwayID;
					// Most Ils have either the I or ILS ident in away it is just a voice and not an ILS
					// we need the runway ID to confirm
					if ((runway.PrimaryILSIdent == vor.Ident) || (vor.RunwayID == strID))
					{
						vor.End = "PRIMARY";
						vor.Parent = runway;
						runway.AddILS(vor);
						vor.OnAirport = true;
					}
					strID = airport.ICAO + runway.SecondaryRunwayID;

					// Most Ils have either the I or ILS ident in away it is just a voice and not an ILS
					// we need the runway ID to confirm
					if ((runway.SecondaryILSIdent == vor.Ident) || (vor.RunwayID == strID))
					{
						vor.End = "SECONDARY";
						vor.Parent = runway;
						runway.AddILS(vor);
						vor.OnAirport = true;
					}
				}
				airport.Items.Add(runway);
			}
			// Runways now live in Items, so a second call finds none.
			airport.Runways.Clear();
		}

		//----------------------------------------------

		private void processBoundarySection(SectionPointer currentSection)
		{
			// The pointer table follows subSectionCount 16-byte headers and holds 8-byte
			// offset/size pairs up to the section end. Offset 1000, one subsection and size 48
			// give entries at 1016, 1024, 1032 and 1040.
			int sectionStart = currentSection.sectionOffset +
				currentSection.subSectionCount * 16;
			int sectionEnd = currentSection.sectionOffset + currentSection.sectionSize;
			int dataOffset, dataSize;
			List<int> connected = new List<int>();
			for (int i = sectionStart; i < sectionEnd; i += 8)
			{
				dataOffset = BitConverter.ToInt32(rawData, i);
				dataSize = BitConverter.ToInt32(rawData, i + 4);
				StringBuilder data = new StringBuilder("." + dataOffset.Pad(-10, " "));
				data.Append(dataSize.Pad(-7, " "));
				data.Append(" ... " + currentSection.SectionType.ToString());
				// Logged before the duplicate check, so repeated offsets still show in the log.
				onLogEntry(1, data.ToString());
				// Offsets shared by several entries are decoded only once.
				if (!connected.Contains(dataOffset))
				{
					connected.Add(dataOffset);
					SceneryBase sceneryObject = new SceneryBase();
					switch (currentSection.SectionType)
					{
						case SceneryElementID.Geopol:
							if (sectionFlags.Geopols)
							{
								// Checked before slicing, so a bad pointer raises
								// InvalidDataException.
								checkRange(dataOffset, dataSize, 0);
								sceneryObject = ObjectFactory.New(SceneryObjectType.Geopol,
																 "",
																 rawData.Get(dataOffset, dataSize),
																 i + dataOffset, this);
								geopols.Add(sceneryObject);
							}
							break;
						case SceneryElementID.Boundary:
							if (sectionFlags.Boundarys)
							{
								checkRange(dataOffset, dataSize, 0);
								sceneryObject = ObjectFactory.New(SceneryObjectType.Boundary,
																	"",
																	rawData.Get(dataOffset, dataSize),
																	i + dataOffset, this);
								boundaries.Add(sceneryObject);
							}
							break;
					}
				}
			}
		}

		//-------------------------------------------------

		private void processGeneralSection(SectionPointer currentSection)
		{
			int i = currentSection.sectionOffset;
			// Subsection headers are 16 bytes: id, record count, offset, size.
			int expectedOffset = i;
			string warning = ".";

			for (int j = 0; j < currentSection.subSectionCount; j++)
			{
				GeneralSectionHeader currentSubSection = new GeneralSectionHeader();
				currentSubSection.sectionID = BitConverter.ToInt32(rawData, i);
				currentSubSection.recordCount = BitConverter.ToInt32(rawData, i + 4);
				currentSubSection.sectionOffset = BitConverter.ToInt32(rawData, i + 8);
				currentSubSection.sectionSize = BitConverter.ToInt32(rawData, i + 12);

				// X marks a subsection that does not start where the previous one ended; offset
				// 2000 with size 300 leads to an expected 2300. The first subsection is never
				// flagged.
				if (expectedOffset != currentSubSection.sectionOffset && j != 0) warning = "X";
				else warning = ".";

				StringBuilder data = new StringBuilder(warning + currentSubSection.sectionOffset.Pad(-10, " "));
				data.Append(currentSubSection.sectionSize.Pad(-7, " "));
				data.Append(currentSubSection.recordCount.Pad(-4, " "));
				data.Append(" ... " + currentSection.SectionType.ToString());
				onLogEntry(1, data.ToString());

				expectedOffset = currentSubSection.sectionOffset + currentSubSection.sectionSize;
				i += 16;
				// A copy: how far the records advance is not carried over, and the next subsection
				// starts from its own header offset.
				int p2 = currentSubSection.sectionOffset;
				processSelectedSection(currentSection, currentSubSection, ref p2);
				currentSection.mySections.Add(currentSubSection);
			}
		}

		//-------------------------------------------------

		private void processSelectedSection(SectionPointer currentSection, GeneralSectionHeader currentSubSection, ref int p2)
		{
			int cnt;
			switch (currentSection.SectionType)
			{
				case SceneryElementID.Airport:
					if (sectionFlags.Airports)
					{
						for (cnt = 0; cnt < currentSubSection.recordCount; cnt++)
						{
							p2 = processAirport(p2);
						}
					}
					break;
				case SceneryElementID.AirportSummary:
					break;
				// The Airports flag also pulls in NDBs, markers, VORs, waypoints and name lists,
				// which postProcessAirports merges into airports.
				case SceneryElementID.Ndb:
					if (sectionFlags.Airports || sectionFlags.Ndbs)
					{
						for (cnt = 0; cnt < currentSubSection.recordCount; cnt++)
						{
							p2 = processNdb(p2);
						}
					}
					break;
				case SceneryElementID.Marker:
					if (sectionFlags.Airports || sectionFlags.Markers)
					{
						for (cnt = 0; cnt < currentSubSection.recordCount; cnt++)
						{
							p2 = processMarker(p2);
						}
					}
					break;
				case SceneryElementID.Vor_Ils:
					if (sectionFlags.Airports || sectionFlags.Vors)
					{
						for (cnt = 0; cnt < currentSubSection.recordCount; cnt++)
						{
							p2 = processVor(p2);
						}
					}
					break;
				case SceneryElementID.Waypoint:
					if (sectionFlags.Airports || sectionFlags.Waypoints)
					{
						for (cnt = 0; cnt < currentSubSection.recordCount; cnt++)
						{
							p2 = processWaypoint(p2);
						}
					}
					break;
				case SceneryElementID.WaypointIcaoIndex:
					break;

				case SceneryElementID.SceneryObject:
					if (sectionFlags.SceneryObjects)
					{
						for (cnt = 0; cnt < currentSubSection.recordCount; cnt++)
						{
							p2 = processSceneryObject(p2);
						}
					}
					break;

				case SceneryElementID.NameList:
					if (sectionFlags.Airports || sectionFlags.NameLists)
					{
						// A name list is read once, whatever its record count.
						p2 = processNamelist(p2);
					}
					break;
				case SceneryElementID.ModelData:
					if (sectionFlags.Models)
					{
						p2 = processModelData(currentSubSection, p2);
					}
					break;
				case SceneryElementID.Exclusion:
					if (sectionFlags.Exclusions)
					{
						for (cnt = 0; cnt < currentSubSection.recordCount; cnt++)
						{
							p2 = processExclude(p2);
						}
					}
					break;
				case SceneryElementID.VorIcaoIndex:
					{
						for (cnt = 0; cnt < currentSubSection.recordCount; cnt++)
						{
							// Index records are 12 bytes each and are skipped whatever the flags.
							p2 += 12;
						}
						break;
					}
				case SceneryElementID.NdbIcaoIndex:
					{
						for (cnt = 0; cnt < currentSubSection.recordCount; cnt++)
						{
							p2 += 12;
						}
						break;
					}
				default:
					// Unknown types are still walked record by record, so p2 keeps advancing.
					OnSceneryObjectError("**Unknown Type Found " + currentSection.SectionType.ToString(), null);
					for (cnt = 0; cnt < currentSubSection.recordCount; cnt++)
					{
						p2 = processUnknown(p2, (int)currentSection.SectionType);
					}
					break;
			}
		}

		//-------------------------------------------------

		private int processModelData(GeneralSectionHeader currentSubSection, int p2)
		{
			// Table entries are 24 bytes: a 16-byte GUID, the model offset relative to the
			// subsection start, and the model size. Offset 200 in a subsection at 5000 puts the
			// model at 5200.
			int escape = currentSubSection.sectionSize;

			int guidTablePointer = p2;

			for (int i = 0; i < currentSubSection.recordCount; i++)
			{
				checkRange(guidTablePointer, 24, 24);
				Guid id = new Guid(rawData.Get(guidTablePointer, 16));
				int offset = BitConverter.ToInt32(rawData, guidTablePointer + 16) + p2;
				int size = BitConverter.ToInt32(rawData, guidTablePointer + 20);
				checkRange(offset, size, 0);

				Model model = new Model("", rawData.Get(offset, size), (this.offset + offset), this);
				model.Guid = id;
				onLogEntry(2, model.Name + " Extracted");
				models.Add(model);


				guidTablePointer += 24;
			}

			// Returns the end of the subsection, not the end of the last model.
			p2 += escape;
			return p2;

		}

		//-------------------------------------------------

		private void checkRange(int offset, int size, int minimumSize)
		{
			// Compared as size > Length - offset rather than offset + size > Length, so a large
			// size cannot overflow int and slip past the check.
			if (offset < 0 || size < minimumSize || size > rawData.Length - offset)
				throw new InvalidDataException(string.Format("Record at {0} with size {1} lies outside the file", offset, size));
		}

		//-------------------------------------------------

		private int processVor(int pointer)
		{
			int recordType = BitConverter.ToInt16(rawData, pointer);
			int recordSize = BitConverter.ToInt32(rawData, pointer + 2);
			// A minimum size of 1 also makes the pointer advance, so a zero size cannot loop in
			// place.
			checkRange(pointer, recordSize, 1);
			SceneryBase vor = ObjectFactory.New(SceneryObjectType.Vor, "", rawData.Get(pointer, recordSize), this.offset + pointer, this);
			vors.Add(vor);
			onLogEntry(2, vor.Name + " Extracted");
			pointer += recordSize;
			return pointer;

		}

		private int processExclude(int pointer)
		{
			checkRange(pointer, 20, 20);
			SceneryBase exclude = ObjectFactory.New(SceneryObjectType.ExclusionRectangle, "", rawData.Get(pointer, 20), this.offset + pointer, this);
			excludes.Add(exclude);
			onLogEntry(2, exclude.Name + " Extracted");
			pointer += 20;
			return pointer;
		}

		private int processAirport(int pointer)
		{
			int recordType = BitConverter.ToInt16(rawData, pointer);
			int recordSize = BitConverter.ToInt32(rawData, pointer + 2);
			checkRange(pointer, recordSize, 1);
			SceneryBase airport = ObjectFactory.New(SceneryObjectType.Airport, "", rawData.Get(pointer, recordSize), this.offset + pointer, this);
			airports.Add(airport);
			onLogEntry(2, airport.Name + " Extracted");
			pointer += recordSize;
			return pointer;
		}
		private int processMarker(int pointer)
		{
			int recordType = BitConverter.ToInt16(rawData, pointer);
			int recordSize = BitConverter.ToInt32(rawData, pointer + 2);
			checkRange(pointer, recordSize, 1);
			SceneryBase marker = ObjectFactory.New(SceneryObjectType.Marker, "", rawData.Get(pointer, recordSize), this.offset + pointer, this);
			markers.Add(marker);
			onLogEntry(2, marker.Name + " Extracted");
			pointer += recordSize;
			return pointer;
		}

		private int processSceneryObject(int pointer)
		{
			int recordType = BitConverter.ToInt16(rawData, pointer);
			// Scenery object sizes are read as 16-bit, unlike the 32-bit sizes of the other
			// records.
			int recordSize = BitConverter.ToInt16(rawData, pointer + 2);
			checkRange(pointer, recordSize, 1);
			// Types 14 and 5 are taxi-sign groups; type 18 is an extrusion bridge added straight
			// to items.
			if (recordType == 14 || recordType == 5)
			{
				pointer = processTaxiSigns(pointer, recordType, recordSize);
			}
			else if (recordType == 18)
			{
				SceneryBase bridge;
				bridge = ObjectFactory.New(SceneryObjectType.ExtrusionBridge,
									"",
									rawData.Get(pointer, recordSize),
									this.offset + pointer, this);
				items.Add(bridge);
				pointer += recordSize;
				return pointer;
			}
			else
			{
				/*There may be a matrix record - type x1000*/
				int p = pointer + recordSize;
				short header, flags, matrixRecordSize, p2, p3;
				if (p < rawData.Length)
				{
					header = BitConverter.ToInt16(rawData, p);
					if (header == 0x1000 || header == 0x1002)
					{
						p += 4;
						flags = BitConverter.ToInt16(rawData, p);
						matrixRecordSize = BitConverter.ToInt16(rawData, p + 2);
						p += matrixRecordSize;
						p2 = BitConverter.ToInt16(rawData, p);
						p3 = 0;
						if (p2 == 4097 || p2 == 4099)
						{
							p3 = BitConverter.ToInt16(rawData, p + 2);
							p += p3;
						}
						// The following record is folded into this one: a 40-byte record with a
						// 24-byte matrix record and no extra block grows to 40 + 4 + 24 = 68.
						recordSize += (4 + matrixRecordSize + p3);
					}
				}
				// Checked again because recordSize may have grown.
				checkRange(pointer, recordSize, 1);
				SceneryObject.SceneryObject sceneryObject = new SceneryObject.SceneryObject("", recordType,
								rawData.Get(pointer, recordSize),
								this.offset + pointer, this);
				sceneryObjects.Add(sceneryObject);
				onLogEntry(2, sceneryObject.Name + " Extracted");
				pointer += recordSize;
				return pointer;

			}

			return pointer;
		}

		private int processTaxiSigns(int pointer, int objectType, int recordSize)
		{

			byte[] data = rawData.Get(pointer, recordSize);
			AirportRecord.TaxiSignCollection taxiwaySign = new AirportRecord.TaxiSignCollection("", data, pointer, this);
			taxiwaySignGroups.Add(taxiwaySign);
			onLogEntry(2, "Taxi Signs Extracted");
			pointer += recordSize;
			return pointer;
		}

		private int processUnknown(int pointer, int type)
		{
			try
			{
				//This is a rough catch all, in reality these are errors but by dropping the first 6
				//bytes it just might produce data!
				recordSize = BitConverter.ToInt32(rawData, pointer + 2);
				SceneryBase unknown = ObjectFactory.New(SceneryObjectType.Unknown,
														"Scenery File" + type.ToString(),
														ByteArray.Empty,
														this.offset + pointer, this);
				// Records of 6 bytes or less yield an empty Unknown object.
				if (recordSize > 6)
				{
					unknown.Decompile(rawData.Get(pointer, recordSize));
				}
				unknowns.Add(unknown);
				pointer += recordSize;
				onLogEntry(2, "Unknown Object Extracted");
				return pointer;
			}
			catch (Exception ex)
			{
				onLogEntry(0, "Unknown Object at " + pointer + " not extracted: " + ex.Message);
				// On failure the pointer comes back unchanged, so the next record of this
				// subsection is read from the same place.
				return pointer;
			}
		}

		private int processNamelist(int pointer)
		{
			int recordType = BitConverter.ToInt16(rawData, pointer);
			// Hands NameList everything up to one byte before the file end; NameList reports how
			// far it read through ReturnPointer.
			recordSize = rawData.Length - 1 - pointer; ;
			NameList nameList = new NameList("",
											 rawData.Get(pointer, recordSize));
			nameLists.Add(nameList);
			// Replaces rather than appends, so a later name list discards earlier records.
			nameRecords = nameList.NameRecords;
			foreach (FSNameRecord nameRecord in nameRecords)
				nameRecord.FileData = fileInfo;
			onLogEntry(2, "Name List Extracted");

			return pointer + nameList.ReturnPointer;
		}

		private int processWaypoint(int pointer)
		{
			int recordType = BitConverter.ToInt16(rawData, pointer);
			int recordSize = BitConverter.ToInt32(rawData, pointer + 2);
			checkRange(pointer, recordSize, 1);
			SceneryBase waypoint = ObjectFactory.New(SceneryObjectType.Waypoint, "", rawData.Get(pointer, recordSize), this.offset + pointer, this);
			waypoints.Add(waypoint);
			onLogEntry(2, waypoint.Name + " Extracted");
			pointer += recordSize;
			return pointer;
		}

		private int processNdb(int pointer)
		{
			int recordType = BitConverter.ToInt16(rawData, pointer);
			int recordSize = BitConverter.ToInt32(rawData, pointer + 2);
			checkRange(pointer, recordSize, 1);
			SceneryBase ndb = ObjectFactory.New(SceneryObjectType.Ndb, "", rawData.Get(pointer, recordSize), this.offset + pointer, this);
			ndbs.Add(ndb);
			onLogEntry(2, ndb.Name + " Extracted");
			pointer += recordSize;
			return pointer;
		}
		#endregion Decompile Methods

		#region properties

		[Browsable(false)]
		public List<FSNameRecord> NameRecords
		{
			get { return nameRecords; }
		}

		public string Filename
		{
			get { return fileInfo.Name; }
		}

		//===============================================

		public string Folder
		{
			get { return fileInfo.DirectoryName; }
		}

		//===============================================

		public FSVersion CompileVersion
		{
			get { return compileVersion; }
			set { compileVersion = value; }
		}

		//===============================================

		[Browsable(false)]
		public string FSXBglFilePath
		{
			get { return fsxBglFilepath; }
			set { fsxBglFilepath = value; }
		}

		//===============================================

		[Browsable(false)]
		public string Version
		{
			get
			{
				// Major 2, minor 5, build 123 gives 02.05.123.
				string version = this.version.Major.ToString("00") + "." +
					this.version.Minor.ToString("00") + "." + this.version.Build.ToString();
				return version;
			}
		}



		[Browsable(false)]
		public SectionSelector SectionFlags
		{
			get { return sectionFlags; }
			set { sectionFlags = value; }
		}

		//===============================================
		[Category("Object")]
		public SceneryObjectComparer.ComparisonType SortBy
		{
			get { return sortBy; }
		}


		#endregion properties

		#region XML Methods
		public string Bgl2Xml(string outfile)
		{
			// The default name keeps the original extension: a.bgl becomes a.bgl.xml, relative to
			// the current directory.
			if (string.IsNullOrEmpty(outfile)) outfile = fileInfo.Name + ".xml";
			Decompile(DecompileType.Full);
			XMLFormat formatter;
			XmlCode builder;

			buildXmlCode(out formatter, out builder, this.Code(FSVersion.FSX, FileType.XML));

			TextWriter writer = new StreamWriter(outfile);
			writer.Write(formatter.Format(builder.Output, 3));
			writer.Flush();
			writer.Close();
			return stringOutput.ToString();
		}

		//===============================================

		private void buildXmlCode(out XMLFormat formatter, out XmlCode xmlCode, string source)
		{
			formatter = new XMLFormat();
			xmlCode = new XmlCode(true);
			xmlCode.Include(Environment.NewLine);
			xmlCode.Comment("Created by Scenery Design Engine (SDE) on " + DateTime.Today.ToShortDateString());
			xmlCode.Include(Environment.NewLine);
			// Wraps source in the FSData root; source must be the inner elements produced by Code.
			xmlCode.OpenElement("FSData");
			xmlCode.Attribute("version", "9.0", false);
			xmlCode.Attribute("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance", false);
			xmlCode.CloseAttribute("xsi:noNamespaceSchemaLocation", "bglcomp.xsd");
			xmlCode.Include(source);
			xmlCode.CloseElement("FSData");
		}

		#endregion

		#region build and convert
		public override string Code(FSVersion compileVersion, FileType fileType)
		{
			XmlCode xmlCode = new XmlCode(false);
			XmlCode xmlAirport = new XmlCode(false);
			XmlCode xmlVor = new XmlCode(false);
			XmlCode xmlNdb = new XmlCode(false);
			XmlCode xmlMarker = new XmlCode(false);
			XmlCode xmlBoundary = new XmlCode(false);
			XmlCode xmlWaypoint = new XmlCode(false);
			XmlCode xmlGeopol = new XmlCode(false);
			XmlCode xmlExclude = new XmlCode(false);
			XmlCode xmlModels = new XmlCode(false);
			XmlCode xmlTimeZones = new XmlCode(false);
			XmlCode xmlTaxiSigns = new XmlCode(false);
			XmlCode xmlOther = new XmlCode(false);
			// Items are grouped by kind and written in the fixed order below, whatever their order
			// in items.
			foreach (SceneryBase item in items)
			{
				string xml = item.Code(compileVersion, fileType);

				switch (item.Type)
				{
					case SceneryObjectType.Airport:
						xmlAirport.Include(xml);
						break;

					case SceneryObjectType.Ils:
					case SceneryObjectType.Vor:
						xmlVor.Include(xml);
						break;

					case SceneryObjectType.Ndb:
						xmlNdb.Include(xml);
						break;

					case SceneryObjectType.Marker:
						xmlMarker.Include(xml);
						break;

					case SceneryObjectType.Boundary:
						xmlBoundary.Include(xml);
						break;

					case SceneryObjectType.Waypoint:
						xmlWaypoint.Include(xml);
						break;

					case SceneryObjectType.Geopol:
						xmlGeopol.Include(xml);
						break;

					case SceneryObjectType.ExclusionRectangle:
						xmlExclude.Include(xml);
						break;

					case SceneryObjectType.ModelData:
						xmlModels.Include(xml);
						break;

					case SceneryObjectType.TimeZone:
						xmlTimeZones.Include(xml);
						break;

					case SceneryObjectType.Beacon:
					case SceneryObjectType.Effect:
					case SceneryObjectType.ExtrusionBridge:
					case SceneryObjectType.GenericBuilding:
					case SceneryObjectType.LibraryObject:
					case SceneryObjectType.Trigger:
					case SceneryObjectType.Windsock:
					case SceneryObjectType.TaxiwaySign:
					case SceneryObjectType.SceneryObject:
						xmlOther.Include(xml);
						break;
					default:
						// A type with no bucket, Unknown among them, stops the whole compile.
						throw new Exception(string.Format("Unexpected Type {0} found in Scenery Compile", item.Type));
				}
			}
			xmlCode.Include(xmlExclude.Output);
			xmlCode.Include(xmlOther.Output);
			xmlCode.Include(xmlModels.Output);
			xmlCode.Include(xmlTimeZones.Output);
			xmlCode.Include(xmlAirport.Output);
			xmlCode.Include(xmlTaxiSigns.Output);
			xmlCode.Include(xmlMarker.Output);
			xmlCode.Include(xmlWaypoint.Output);
			xmlCode.Include(xmlVor.Output);
			xmlCode.Include(xmlNdb.Output);
			xmlCode.Include(xmlBoundary.Output);
			xmlCode.Include(xmlGeopol.Output);

			return xmlCode.Output;
		}

		#endregion build and convert

		#region XML Compile

		public string CompileBgl(string compilerPath, string path, string source, string name)
		{

			// Always saved as plain XML before compiling, whatever format the file was loaded
			// from.
			string filename = SaveFSXML(source, path, name, FileType.XML);

			BglCompiler compiler = new BglCompiler();
			return compiler.Compile(compilerPath, filename);

		}

		//===============================================

		public string SaveFSXML(string source, string path, string name, FileType fileType)
		{			
			currentDate = DateTime.Today;
            // illegal file name chars
			name = name.Replace(@"\", "_");
			name = name.Replace(@"/", "_");
			name = name.Replace("&", "_");

			XMLFormat formatter;
			XmlCode xmlCode;
			buildXmlCode(out formatter, out xmlCode, source);

			string savefile;
            string fileExt;
            switch (fileType)
			{
				case FileType.SDE:
                    fileExt = ".sde";
                    Chilkat.Xml oxml = new Chilkat.Xml();
					oxml.LoadXml(xmlCode.Output);
					// Zipped to match the UnzipTree done when an SDE file is opened.
					oxml.ZipTree();
					// path is joined as is, so it must end with a directory separator.
					savefile = path + name + fileExt;
					oxml.SaveXml(savefile);
					break;
				case FileType.XML:
					fileExt = ".xml";
					savefile = path + name + fileExt;
					TextWriter writer = new StreamWriter(savefile);
					writer.Write(formatter.Format(xmlCode.Output, 3));
					writer.Flush();
					writer.Close();
					break;
				default:
					throw new Exception("Attempt to save invalid file type");
			}
			return savefile;
		}
		#endregion XML Compile
	}
}
