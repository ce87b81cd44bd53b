/*
 * Models one runway of an airport record, built either from a binary record or from an XML
 * element, and written back out as XML by Code. The binary path reads a fixed 52-byte head into
 * fields and passes the markings bytes and the lights byte to the RunwayMarkings and RunwayLights
 * helpers. It then walks the trailing sub-records and turns each one into a child object. The XML
 * path reads attributes, derives the opposite end's number and designator, and builds children
 * through ObjectFactory. Both paths finish by computing the two runway IDs and the object name
 * from the number and designator fields, while the six pattern properties share the bits of one
 * byte.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
    using System;
	using System.ComponentModel;
	using System.Text;

	using Chilkat;
	
	using WelnoVex.Flightsim.Common;
	using WelnoVex.Flightsim.Enumerations;
	using WelnoVex.Flightsim.Scenery.SceneryElement;
	using WelnoVex.Flightsim.Scenery.SceneryFile;
	using WelnoVex.Flightsim.Types;
	using WelnoVex.General;

	#region Runway
	/// <summary>
	/// Children live in the inherited items list; Code emits them grouped by type, so their order
	/// in items does not change the order of the output.
	/// </summary>
	[Serializable]
	public class Runway : SceneryBase
	{
		/// <summary>
		/// Code rewrites UNKNOWN1 and UNKNOWN2 in this field to UNKNOWN before writing it.
		/// </summary>
		private RunwaySurface		runwaySurface;
		/// <summary>
		/// The secondary pair below is read from bytes 10 and 11 of a record or, from XML, derived
		/// from the primary number and designator attributes.
		/// </summary>
		private RunwayNumber		primaryRunwayNumber;
		private RunwayDesignator	primaryRunwayDesignator;
		private RunwayNumber		secondaryRunwayNumber;
		private RunwayDesignator	secondaryRunwayDesignator;

		/// <summary>
		/// ILS idents of each end, loaded from bytes 12 and 16 of a record and reached through
		/// PrimaryILSIdent and SecondaryILSIdent.
		/// </summary>
		private FSIdent				primaryILSIdent   = new FSIdent(true);
		private FSIdent				secondaryILSIdent = new FSIdent(true);

		private FSDimension			runwayLength      = new FSDimension();
		private FSDimension			runwayWidth       = new FSDimension();
		private FSDimension			primaryMarkingBias = new FSDimension();
		private FSDimension			secondaryMarkingBias = new FSDimension();
	    
		private RunwayMarkings		runwayMarkings;
		
		private RunwayLights		runwayLights;

		/// <summary>
		/// Helper used to read and set single bits of runwayPatternFlags.
		/// </summary>
		private Flags				flags = new Flags();
		private byte				runwayPatternFlags;
		private FSAltitude			patternAltitude = new FSAltitude();
		
		/// <summary>
		/// Display IDs built by generateRunwayID from number and designator; the primary one also
		/// forms the object name.
		/// </summary>
		private string				primaryRunwayID;
		private string				secondaryRunwayID;

		private RunwayElementID		subRecordType;
		private int					subRecordSize;


		#region constructor - Runway()
		/// <summary>
		/// constructor - use this version when decompiling bgl object
		/// </summary>
		public Runway(string objectName, byte[] rawdata, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;

			constructor(objectName);

			if (rawdata.Length > 1)
				Decompile(rawdata);
		}
		#endregion

		#region contructor - Runway()
		/// <summary>
		/// constructor - use this when compiling xml file
		/// </summary>
		public Runway(string objectName, Xml xmlNode, SceneryBase parent)
		{
			// No offset is set on this path because nothing is read from a binary buffer.
			this.parent = parent;

			constructor(objectName);

			// ReadXml runs after constructor, so the empty markings and lights objects exist, but
			// it adds the children it finds in the XML rather than those two.
			ReadXml(xmlNode);
		}
		#endregion

		#region constructor(string objectName)
		/// <summary>
		/// Shared setup for both constructors: an empty name falls back to the type's name, and the
		/// child metadata is loaded before the helper objects are created.
		/// </summary>
		private void constructor(string objectName)
		{
			// type
			type = SceneryObjectType.Runway;

			// object name
			if (objectName != string.Empty)
				name = objectName; 
			else
				name = type.ToString();

			// dev kit 
			compiler = FSCompiler.BGLComp;

			loadChildren();

			runwayMarkings = new RunwayMarkings(string.Empty, this);
			runwayLights = new RunwayLights(string.Empty, this);
		}
		#endregion

		#region loadChildren()
		/// <summary>
		/// Declares which child types a runway may hold, each with two numbers passed to
		/// MetaDataFactory as given, and the order in which children appear in the tree.
		/// </summary>
		protected override void loadChildren()
		{
			base.loadChildren ();

			// children
			children.Add(MetaDataFactory.New(SceneryObjectType.RunwayMarkings,1,1));
			children.Add(MetaDataFactory.New(SceneryObjectType.RunwayLights,0,1));
			children.Add(MetaDataFactory.New(SceneryObjectType.OffsetThreshold,0,2));
			children.Add(MetaDataFactory.New(SceneryObjectType.BlastPad,0,2));
			children.Add(MetaDataFactory.New(SceneryObjectType.Overrun,0,2));
			children.Add(MetaDataFactory.New(SceneryObjectType.ApproachLights,0,1));
			children.Add(MetaDataFactory.New(SceneryObjectType.Vasi,0,2));
			children.Add(MetaDataFactory.New(SceneryObjectType.Ils,0,2));
			children.Add(MetaDataFactory.New(SceneryObjectType.RunwayStart,0,-1));		// ref to other objects

			// tree order
			treeOrder =  "RunwayMarkings,RunwayLights,OffsetThreshold,BlastPad,Overrun,ApproachLights,RunwayStart,";
			// The tree order puts RunwayStart before Vasi and Ils, unlike the children list above;
			// Code writes children in this same order.
			treeOrder += "Vasi,Ils";
			
		}
		#endregion


		#region Code(compileVersion, fileType)
		/// <summary>
		/// Builds the Runway element: attributes from the fields, then each child's code collected
		/// into one buffer per type, then the buffers joined in a fixed order. Example: items
		/// holding a Vasi, the markings and an Ils, in that order, still come out as markings,
		/// Vasi, Ils.
		/// </summary>
		public override string Code(FSVersion compileVersion, FileType fileType)
		{
			StringBuilder		code			= new StringBuilder();

			// this codes element
			XmlCode				xmlCode			= new XmlCode(false);

			XmlCode				xmlRunwayMarkings = new XmlCode(false);
			XmlCode				xmlRunwayLights = new XmlCode(false);
			XmlCode				xmlApproachLights = new XmlCode(false);
			XmlCode				xmlBlastPad = new XmlCode(false);
			XmlCode				xmlOverrun = new XmlCode(false);
			XmlCode				xmlOffsetThreshold = new XmlCode(false);
			XmlCode				xmlIls = new XmlCode(false);
			XmlCode				xmlVasi = new XmlCode(false);
			XmlCode				xmlRunwayStart = new XmlCode(false);

			xmlCode.OpenElement("Runway");
			// The base class's code is included only for SDE output.
			if (fileType == FileType.SDE)
				xmlCode.Include(base.Code (compileVersion, fileType));
			xmlCode.Attribute("lat",latitude.Decimal,false);
			xmlCode.Attribute("lon",longitude.Decimal,false);
			xmlCode.Attribute("alt",altitude.Value,altitude.Format,false);
			// This assignment changes the stored field as well as the output, so a later read of
			// RunwaySurface returns UNKNOWN.
			if ((runwaySurface == RunwaySurface.UNKNOWN1) || (runwaySurface == RunwaySurface.UNKNOWN2))
			{
				runwaySurface = RunwaySurface.UNKNOWN;
			}
			xmlCode.Attribute("surface",runwaySurface.ToString(),false);
			xmlCode.Attribute("heading",heading,false);
			xmlCode.Attribute("length",runwayLength.Value,runwayLength.Format,false);
			xmlCode.Attribute("width",runwayWidth.Value,runwayWidth.Format,false);
			// Values below 37 drop the first character of their enum member name, the same rule
			// generateRunwayID uses; larger values are written as the full name.
			if ((int)primaryRunwayNumber < 37)
			{
				xmlCode.Attribute("number",primaryRunwayNumber.ToString().Substring(1),false);
			}
			else
			{
				xmlCode.Attribute("number",primaryRunwayNumber.ToString(),false);
			}
			// Only the primary end's number and designator are written; ReadXml derives the
			// secondary end from them when the element is read back.
			xmlCode.Attribute("designator",primaryRunwayDesignator.ToString(),false);
			xmlCode.Attribute("patternAltitude",patternAltitude.Value,patternAltitude.Format,false);
			xmlCode.Attribute("primaryTakeoff",PrimaryTakeoff.ToString(),false);
			xmlCode.Attribute("primaryLanding",PrimaryLanding.ToString(),false);
			xmlCode.Attribute("primaryPattern",PrimaryPattern.ToString(),false);
			xmlCode.Attribute("secondaryTakeoff",SecondaryTakeoff.ToString(),false);
			xmlCode.Attribute("secondaryLanding",SecondaryLanding.ToString(),false);
			// CloseAttribute is used for the last attribute, before the child elements are
			// included.
			xmlCode.CloseAttribute("secondaryPattern",SecondaryPattern.ToString());
			
			// Each child generates its own code first; an item whose Type matches no case below is
			// left out of the output.
			foreach(SceneryBase item in items)
			{
				string	itemCode = item.Code(compileVersion,fileType);
				switch(item.Type)
				{
					case SceneryObjectType.RunwayMarkings:
						xmlRunwayMarkings.Include(itemCode);
						break;
					case SceneryObjectType.RunwayLights:
						xmlRunwayLights.Include(itemCode);
						break;
					case SceneryObjectType.BlastPad:
						xmlBlastPad.Include(itemCode);
						break;
					case SceneryObjectType.Overrun:
						xmlOverrun.Include(itemCode);
						break;
					case SceneryObjectType.OffsetThreshold:
						xmlOffsetThreshold.Include(itemCode);
						break;
					case SceneryObjectType.ApproachLights:
						xmlApproachLights.Include(itemCode);
						break;
					case SceneryObjectType.Vasi:
						xmlVasi.Include(itemCode);
						break;
					case SceneryObjectType.Ils:
						xmlIls.Include(itemCode);
						break;
					case SceneryObjectType.RunwayStart:
						xmlRunwayStart.Include(itemCode);
						break;
				}
			}

			// The buffers are joined in treeOrder's sequence, whatever order the children were
			// added in.
			xmlCode.Include(xmlRunwayMarkings.Output);
			xmlCode.Include(xmlRunwayLights.Output);
			xmlCode.Include(xmlOffsetThreshold.Output);
			xmlCode.Include(xmlBlastPad.Output);
			xmlCode.Include(xmlOverrun.Output);
			xmlCode.Include(xmlApproachLights.Output);
			xmlCode.Include(xmlRunwayStart.Output);
			xmlCode.Include(xmlVasi.Output);
			xmlCode.Include(xmlIls.Output);

			xmlCode.CloseElement("Runway");
			return xmlCode.Output;
		}
		#endregion
		
		#region Draw()
		public override ObjectDraw Draw()
		{
			throw(new Exception("The method or operation is not implemented."));
		}
		#endregion

		#region Decompile
		/// <summary>
		/// Reads a runway record: the fixed head at bytes 0 to 51, then any sub-records up to the
		/// size stored at byte 2. Multi-byte values are read with BitConverter.
		/// </summary>
		public override void Decompile(byte[] rawdata)
		{
			base.Decompile (rawdata);

			// Registers the name, byte offset and data type of each head field; packed entries
			// also give the first and last bit within the word or byte at that offset. Byte 50 is
			// shared: bits 5 to 7 belong to markings and bits 0 to 4 to lights.
			addOffset("id"						,0,		DataType.Word);
			addOffset("size"					,2,		DataType.DWord);
			addOffset("surface"					,6,		DataType.Word);
			addOffset("primaryNumber"			,8,		DataType.Byte);
			addOffset("primaryDesignator"		,9,		DataType.Byte);
			addOffset("secNumber"				,10,	DataType.Byte);
			addOffset("secDesignator"			,11,	DataType.Byte);
			addOffset("primaryIlsIdent"			,12,	DataType.DWord);
			addOffset("secondaryIlsIdent"		,16,	DataType.DWord);
			addOffset("longitude"				,20,	DataType.DWord);
			addOffset("latitude"				,24,	DataType.DWord);
			addOffset("altitude"				,28,	DataType.DWord);
			addOffset("length"					,32,	DataType.Float);
			addOffset("width"					,36,	DataType.Float);
			addOffset("heading"					,40,	DataType.Float);
			addOffset("patternAltitude"			,44,	DataType.Float);
			addOffset("markEdge"				,48,	DataType.PackedWord,	0,0);
			addOffset("markThreshold"			,48,	DataType.PackedWord,	1,1);
			addOffset("markFixedDistance"		,48,	DataType.PackedWord,	2,2);
			addOffset("markTouchdown"			,48,	DataType.PackedWord,	3,3);
			addOffset("markDashes"				,48,	DataType.PackedWord,	4,4);
			addOffset("markIdent"				,48,	DataType.PackedWord,	5,5);
			addOffset("markPrecision"			,48,	DataType.PackedWord,	6,6);
			addOffset("markEdgePavement"		,48,	DataType.PackedWord,	7,7);
			addOffset("markSingleEnd"			,48,	DataType.PackedWord,	8,8);
			addOffset("markPrimaryClosed"		,48,	DataType.PackedWord,	9,9);
			addOffset("markSecondaryClosed"		,48,	DataType.PackedWord,	10,10);
			addOffset("markPrimaryStol"			,48,	DataType.PackedWord,	11,11);
			addOffset("markSecondaryStol"		,48,	DataType.PackedWord,	12,12);
			addOffset("markAltThreshold"		,48,	DataType.PackedWord,	13,13);
			addOffset("markAltFixedDistance"	,48,	DataType.PackedWord,	14,14);
			addOffset("markAltTouchdown"		,48,	DataType.PackedWord,	15,15);
			addOffset("markAltPrecision"		,50,	DataType.PackedByte,	5,5);
			addOffset("markLeadZeroIdent"		,50,	DataType.PackedByte,	6,6);
			addOffset("markNoThreshEndArrow"	,50,	DataType.PackedByte,	7,7);
			addOffset("lightsEdge"				,50,	DataType.PackedByte,	0,1);
			addOffset("lightsCenter"			,50,	DataType.PackedByte,	2,3);
			addOffset("lightsCenterRed"			,50,	DataType.PackedByte,	4,4);
			addOffset("primaryTakeoff"			,51,	DataType.PackedByte,	0,0);
			addOffset("primaryLanding"			,51,	DataType.PackedByte,	1,1);
			addOffset("primaryPattern"			,51,	DataType.PackedByte,	2,2);
			addOffset("secondaryTakeoff"		,51,	DataType.PackedByte,	3,3);
			addOffset("secondaryLanding"		,51,	DataType.PackedByte,	4,4);
			addOffset("secondaryPattern"		,51,	DataType.PackedByte,	5,5);
			addOffset("unknown1"				,51,	DataType.PackedByte,	6,6);
			addOffset("unknown2"				,51,	DataType.PackedByte,	7,7);

			// Size of the whole record including its sub-records; it bounds the loop below.
			recordSize				= BitConverter.ToInt32(rawdata,2);

			runwaySurface			= (RunwaySurface)BitConverter.ToInt16(rawdata,6);
			
			// values 37 ands 38 are mirror of 35 and 36 with direction reversed so used 00-36
			// to indicate heading
			primaryRunwayNumber		= (RunwayNumber)rawdata[8];
			primaryRunwayDesignator	= (RunwayDesignator)rawdata[9];
			secondaryRunwayNumber	= (RunwayNumber)rawdata[10];
			secondaryRunwayDesignator= (RunwayDesignator)rawdata[11];

			// The IDs need numbers and designators, so those are read first; the name then uses
			// the primary ID.
			generateRunwayID();

			name					= "Runway " + primaryRunwayID;

			// Ident, coordinate and altitude values are handed over in their raw record form
			// through each helper's Bgl setter.
			primaryILSIdent.Bgl		= BitConverter.ToUInt32(rawdata,12);
			secondaryILSIdent.Bgl	= BitConverter.ToUInt32(rawdata,16);
			longitude.Bgl			= BitConverter.ToInt32(rawdata,20);
			latitude.Bgl			= BitConverter.ToInt32(rawdata,24);
			altitude.Bgl			= BitConverter.ToInt32(rawdata,28);
			
			runwayLength.Bgl		= BitConverter.ToSingle(rawdata,32);
			runwayWidth.Bgl			= BitConverter.ToSingle(rawdata,36);
			heading					= BitConverter.ToSingle(rawdata,40);
			// Pattern altitude goes to its helper as meters, not through a Bgl setter like
			// altitude above.
			patternAltitude.Meters	= BitConverter.ToSingle(rawdata,44);

			// The four bytes from offset 48 are passed whole to the markings object; byte 50 is
			// also read below as the lights byte, since the two share it.
			runwayMarkings.Decompile(ByteArray.Get(rawdata,48,4));
			items.Add(runwayMarkings);

			runwayLights.Bgl		= rawdata[50];
			items.Add(runwayLights);

			// Keeps the whole pattern byte; the Takeoff, Landing and Pattern properties read its
			// bits.
			runwayPatternFlags		= rawdata[51];

			// A record of 52 bytes or fewer has no sub-records.
			if (rawdata.Length <= 52)
				return;
			// additional records
			SceneryBase		element = new SceneryBase();

			// n points at the next sub-record's header: a 2-byte type and a 4-byte size that
			// counts the header too. Example: recordSize 68 with one 16-byte sub-record at 52: the
			// header moves n to 58, bytes 52 to 67 are taken, n becomes 68, and 68 is not below
			// 62, so the loop ends.
			int				n		= 52;
			// The loop stops once 6 or fewer bytes remain before recordSize.
			while(n < recordSize - 6)
			{
				// first 2 bytes
				subRecordType		= (RunwayElementID)BitConverter.ToInt16(rawdata,n);
				n += 2;

				// next 4 bytes
				subRecordSize		= BitConverter.ToInt32(rawdata,n);
				n += 4;

				// The right side counts the bytes from the sub-record's start at n - 6 to the end
				// of the buffer; a larger size moves n to six before the buffer's end, which ends
				// the loop whenever recordSize is no larger than the buffer.
				if (subRecordSize > rawdata.Length - n + 6)
				{
					n = rawdata.Length - 6;
					continue;
				}

				// Each child gets the whole sub-record including its header, and its position is
				// offset + n - 6, the start of that header.
				byte[] subRecord	= ByteArray.Get(rawdata,n-6,subRecordSize);

				// Primary and secondary variants produce the same kind of object; the sub-record
				// handed to each still contains the type field that tells them apart.
				switch(subRecordType)
				{
					case RunwayElementID.PrimaryOffsetThreshold:
						element = new RunwayExtension(string.Empty,SceneryObjectType.OffsetThreshold,subRecord,offset + n - 6,this);
						break;
					case RunwayElementID.SecondaryOffsetThreshold:
						element = new RunwayExtension(string.Empty,SceneryObjectType.OffsetThreshold,subRecord,offset + n - 6,this);
						break;
					case RunwayElementID.PrimaryBlastpad:
						element = new RunwayExtension(string.Empty,SceneryObjectType.BlastPad,subRecord,offset + n - 6,this);
						break;
					case RunwayElementID.SecondaryBlastpad:
						element = new RunwayExtension(string.Empty,SceneryObjectType.BlastPad,subRecord,offset + n - 6,this);
						break;
					case RunwayElementID.PrimaryOverrun:
						element = new RunwayExtension(string.Empty,SceneryObjectType.Overrun,subRecord,offset + n - 6,this);
						break;
					case RunwayElementID.SecondaryOverrun:
						element = new RunwayExtension(string.Empty,SceneryObjectType.Overrun,subRecord,offset + n - 6,this);
						break;
					case RunwayElementID.PrimaryVasiLeft:
						element = new Vasi(string.Empty,subRecord,offset + n - 6,this);
						break;
					case RunwayElementID.PrimaryVasiRight:
						element = new Vasi(string.Empty,subRecord,offset + n - 6,this);
						break;
					case RunwayElementID.SecondaryVasiLeft:
						element = new Vasi(string.Empty,subRecord,offset + n - 6,this);
						break;
					case RunwayElementID.SecondaryVasiRight:
						element = new Vasi(string.Empty,subRecord,offset + n - 6,this);
						break;
					case RunwayElementID.PrimaryApproachLights:
						element = new ApproachLight(string.Empty,subRecord,offset + n - 6,this);	
						break;
					case RunwayElementID.SecondaryApproachLights:
						element = new ApproachLight(string.Empty,subRecord,offset + n - 6,this);	
						break;
					// Types not listed are kept as UnknownObject, named after the type value, so
					// their bytes still appear among the children.
					default:
						element = new UnknownObject("Unknown Record " + subRecordType.ToString(),subRecord,offset + n - 6, this);
						break;
				}

				items.Add(element);
				
				// The six header bytes were already consumed, so only the rest of the size is
				// added.
				n += subRecordSize - 6;
			}
		}
		#endregion

		/// <summary>
		/// Builds the display IDs. A number value below 37 drops the first character of its enum
		/// member name, while higher values keep the whole name; a designator other than NONE adds
		/// its first letter, so LEFT or L both add L.
		/// </summary>
		private void generateRunwayID()
		{
			if ((int)primaryRunwayNumber < 37)
				primaryRunwayID = primaryRunwayNumber.ToString().Substring(1);
			else
				primaryRunwayID = primaryRunwayNumber.ToString();

			if (primaryRunwayDesignator != RunwayDesignator.NONE)
				primaryRunwayID += primaryRunwayDesignator.ToString().Substring(0,1);
		
			if ((int)secondaryRunwayNumber < 37)
				secondaryRunwayID = secondaryRunwayNumber.ToString().Substring(1);
			else
				secondaryRunwayID = secondaryRunwayNumber.ToString();

			if (secondaryRunwayDesignator == RunwayDesignator.NONE)
				return;

			secondaryRunwayID += secondaryRunwayDesignator.ToString().Substring(0,1);
		}


		#region Public Functions

		#region AddILS()
		/// <summary>
		/// Adds an already built Vor to the children; Code writes it only if its Type is one that
		/// Code's switch handles.
		/// </summary>
		public void AddILS(Vor ils)
		{
			items.Add(ils);
		}
		#endregion

		#endregion

		#region ReadXml(data)
		/// <summary>
		/// Reads a Runway element: attributes into fields, then each child element into a new child
		/// object. An unknown attribute or child tag throws, and attributes whose name starts with
		/// sde are skipped here.
		/// </summary>
		public override void ReadXml(Xml data)
		{
			base.ReadXml (data);

			int numberOfAttributes = xmlNode.NumAttributes;

			for(int n=0; n<numberOfAttributes; n++)
			{
				string attributeName	= xmlNode.GetAttributeName(n);
				if (attributeName.Substring(0,3) == "sde")
				{
					continue;
				}
				string attributeValue	= xmlNode.GetAttributeValue(n);
				switch(attributeName)
				{
					case "lat":
						latitude.Xml			= attributeValue;
						break;
					case "lon":
						longitude.Xml			= attributeValue;
						break;
					case "alt":
						altitude.Xml			= attributeValue;
						break;
					case "surface":
						runwaySurface			= (RunwaySurface)Enum.Parse(typeof(RunwaySurface),attributeValue);
						break;
					case "heading":
						heading					= double.Parse(attributeValue, System.Globalization.NumberFormatInfo.InvariantInfo);
						break;
					case "length":
						runwayLength.Xml		= attributeValue;
						break;
					case "width":
						runwayWidth.Xml			= attributeValue;
						break;
					case "number":
						// Worked on the enum values: 9 gives (9 + 17) % 36 + 1 = 27, 27 gives 9
						// and 18 gives 36; values 37 to 44 pick from the table at index value -
						// 37, and higher values leave the secondary number as it was.
						primaryRunwayNumber		= (RunwayNumber)Enum.Parse(typeof(RunwayNumber),attributeValue);
						// the other end: 18 on from the number, or the opposite compass point
						if ((int)primaryRunwayNumber < 37)
							secondaryRunwayNumber	= (RunwayNumber)(((int)primaryRunwayNumber + 17) % 36 + 1);
						else if ((int)primaryRunwayNumber < 45)
							secondaryRunwayNumber	= new RunwayNumber[] {RunwayNumber.SOUTH, RunwayNumber.SOUTHWEST, RunwayNumber.WEST, RunwayNumber.EAST,
								RunwayNumber.NORTH, RunwayNumber.SOUTHEAST, RunwayNumber.NORTHWEST, RunwayNumber.NORTHEAST}[(int)primaryRunwayNumber - 37];
						break;
					case "designator":
						// The shift by one needs each right designator to be declared directly
						// after its matching left one in RunwayDesignator; any other designator is
						// copied to the other end unchanged.
						primaryRunwayDesignator	= (RunwayDesignator)Enum.Parse(typeof(RunwayDesignator),attributeValue);
						// the other end of a left runway is the right one, and the other way round
						secondaryRunwayDesignator	= primaryRunwayDesignator;
						if (primaryRunwayDesignator == RunwayDesignator.LEFT || primaryRunwayDesignator == RunwayDesignator.L)
							secondaryRunwayDesignator	= primaryRunwayDesignator + 1;
						if (primaryRunwayDesignator == RunwayDesignator.RIGHT || primaryRunwayDesignator == RunwayDesignator.R)
							secondaryRunwayDesignator	= primaryRunwayDesignator - 1;
						break;
					case "primaryDesignator":
						// These explicit per-end designators and the ones derived from designator
						// write the same fields, so whichever attribute comes later in the element
						// wins.
						primaryRunwayDesignator	= (RunwayDesignator)Enum.Parse(typeof(RunwayDesignator),attributeValue);
						break;
					case "secondaryDesignator":
						secondaryRunwayDesignator	= (RunwayDesignator)Enum.Parse(typeof(RunwayDesignator),attributeValue);
						break;
					case "patternAltitude":
						patternAltitude.Xml		= attributeValue;
						break;
					
					case "primaryTakeoff":
						PrimaryTakeoff			= (YesNo)Enum.Parse(typeof(YesNo),attributeValue);
						break;
					case "primaryLanding":
						PrimaryLanding			= (YesNo)Enum.Parse(typeof(YesNo),attributeValue);
						break;
					case "primaryPattern":
						PrimaryPattern			= (LeftRight)Enum.Parse(typeof(LeftRight),attributeValue);
						break;
					case "secondaryTakeoff":
						SecondaryTakeoff		= (YesNo)Enum.Parse(typeof(YesNo),attributeValue);
						break;
					case "secondaryLanding":
						SecondaryLanding		= (YesNo)Enum.Parse(typeof(YesNo),attributeValue);
						break;
					case "secondaryPattern":
						SecondaryPattern		= (LeftRight)Enum.Parse(typeof(LeftRight),attributeValue);
						break;

					case "primaryMarkingBias":
						primaryMarkingBias.Xml	= attributeValue;
						break;
					case "secondaryMarkingBias":
						secondaryMarkingBias.Xml= attributeValue;
						break;

					default:
						throw(new Exception("Unknown attribute " + attributeName + " found"));
				}
			}

			// Runs after all attributes, so the IDs reflect the final number and designator values
			// whatever order the attributes came in.
			generateRunwayID();

			name					= "Runway " + primaryRunwayID;

			// The same counter variable is reused for the number of child elements.
			numberOfAttributes = xmlNode.NumChildren;

			SceneryBase			element;

			for(int n=0; n<numberOfAttributes; n++)
			{
				Xml childNode		= xmlNode.GetChild(n);
				// The tags Markings and Lights map to the RunwayMarkings and RunwayLights types;
				// children are added in document order, and Code regroups them on output.
				switch(childNode.Tag)
				{
					case "Markings":
						element		= ObjectFactory.New("RunwayMarkings",childNode.Tag,childNode,this);
						break;
					case "Lights":
						element		= ObjectFactory.New("RunwayLights",childNode.Tag,childNode,this);
						break;
					case "OffsetThreshold":
						element		= ObjectFactory.New("OffsetThreshold",childNode.Tag,childNode,this);
						break;
					case "BlastPad":
						element		= ObjectFactory.New("BlastPad",childNode.Tag,childNode,this);
						break;
					case "Overrun":
						element		= ObjectFactory.New("Overrun",childNode.Tag,childNode,this);
						break;
					case "ApproachLights":
						element		= ObjectFactory.New("ApproachLights",childNode.Tag,childNode,this);
						break;
					case "Vasi":
						element		= ObjectFactory.New("Vasi",childNode.Tag,childNode,this);
						break;
					case "Ils":
						element		= ObjectFactory.New("Ils",childNode.Tag,childNode,this);
						break;
					case "RunwayStart":
						element		= ObjectFactory.New("RunwayStart",childNode.Tag,childNode,this);
						break;
					default:
						throw(new Exception("Unexpected Type: " + childNode.Tag + " Encountered"));
				}
				items.Add(element);
			}
		}
		#endregion

		#region Public Properties

		#region PrimaryRunwayID
		/// <summary>
		/// Hidden from property grids; it is recomputed only when a record or an XML element is
		/// read.
		/// </summary>
		[Browsable(false)]
		public string PrimaryRunwayID
		{
			get
			{
				return primaryRunwayID;
			}
		}
		#endregion

		#region SecondaryRunwayID
		[Browsable(false)]
		public string SecondaryRunwayID
		{
			get
			{
				return secondaryRunwayID;
			}
		}
		#endregion

		#region PrimaryILSIdent
		[Category("Description")]
		public string PrimaryILSIdent
		{
			get
			{
				// Text form of the ident held by the FSIdent helper.
				return primaryILSIdent.ID;
			}
			set
			{
				primaryILSIdent.ID = value;
			}
		}
		#endregion

		#region SecondaryILSIdent
		[Category("Description")]
		public string SecondaryILSIdent
		{
			get
			{
				return secondaryILSIdent.ID;
			}
			set
			{
				secondaryILSIdent.ID = value;
			}
		}
		#endregion
		
		#region Longitude
		[Category("Location")]
		public string Longitude
		{
			get
			{
				// Coordinates are exposed as strings through the helpers' Value.
				return longitude.Value;
			}
			set
			{
				longitude.Value = value;
			}
		}
		#endregion
		#region Latitude
		[Category("Location")]
		public string Latitude
		{
			get
			{
				return latitude.Value;
			}
			set
			{
				latitude.Value = value;
			}
		}
		#endregion
		
		#region Altitude
		[Category("Location")]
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
		#endregion
		#region Width
		[Category("Dimensions")]
		public double Width
		{
			get
			{
				return runwayWidth.Value;
			}
			set
			{
				runwayWidth.Value = value;
			}
		}
		#endregion
		#region Length
		[Category("Dimensions")]
		public double Length
		{
			get
			{
				return runwayLength.Value;
			}
			set
			{
				runwayLength.Value = value;
			}
		}
		#endregion

		#region PrimaryMarkingBias
		[Category("Dimensions")]
		public double PrimaryMarkingBias
		{
			get
			{
				return primaryMarkingBias.Value;
			}
			set
			{
				primaryMarkingBias.Value = value;
			}
		}
		#endregion
		#region SecondaryMarkingBias
		[Category("Dimensions")]
		public double SecondaryMarkingBias
		{
			get
			{
				return secondaryMarkingBias.Value;
			}
			set
			{
				secondaryMarkingBias.Value = value;
			}
		}
		#endregion
		
		#region RunwaySurface
		[Category("Description")]
		public RunwaySurface RunwaySurface
		{
			get
			{
				return runwaySurface;
			}
			set
			{
				runwaySurface = value;
			}
		}
		#endregion
		#region PrimaryRunwayNumber
		[Category("Description")]
		public RunwayNumber PrimaryRunwayNumber
		{
			get
			{
				return primaryRunwayNumber;
			}
			set
			{
				primaryRunwayNumber = value;
			}
		}
		#endregion
		#region Heading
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
		#endregion
		#region PrimaryRunwayDesignator
		[Category("Description")]
		public RunwayDesignator PrimaryRunwayDesignator
		{
			get
			{
				return primaryRunwayDesignator;
			}
			set
			{
				primaryRunwayDesignator = value;
			}
		}
		#endregion
		#region SecondaryRunwayNumber
		[Category("Description")]
		public RunwayNumber SecondaryRunwayNumber
		{
			
			// Read-only: it is filled from byte 10 of a record or derived from the number
			// attribute in ReadXml.
			get { return secondaryRunwayNumber; }
				  
		}
		#endregion
		#region SecondaryRunwayDesignator
		[Category("Description")]
		public RunwayDesignator SecondaryRunwayDesignator
		{
			get
			{
				return secondaryRunwayDesignator;
			}
			set
			{
				secondaryRunwayDesignator = value;
			}
		}
		#endregion
		#region PrimaryTakeoff
		/// <summary>
		/// A set bit 0 means takeoff is not allowed from the primary end, so a clear bit reads as
		/// YES. Example: a pattern byte of 0x05 has bits 0 and 2 set, giving PrimaryTakeoff NO,
		/// PrimaryLanding YES and PrimaryPattern RIGHT.
		/// </summary>
		[Category("Pattern")]
		public YesNo PrimaryTakeoff
		{
			get
			{
				if (flags.Get(runwayPatternFlags,0) == true)
					return YesNo.NO;
				return YesNo.YES;
			}
			set
			{
				// YES clears the bit and NO sets it, the inverse of the getter.
				if (value == YesNo.YES)
					flags.Set(ref runwayPatternFlags,0,false);
				else
					flags.Set(ref runwayPatternFlags,0,true);
			}
		}
		#endregion
		#region PrimaryLanding
		/// <summary>
		/// Bit 1, with the same inverted sense: set means NO.
		/// </summary>
		[Category("Pattern")]
		public YesNo PrimaryLanding
		{
			get
			{
				if (flags.Get(runwayPatternFlags,1) == true)
					return YesNo.NO;
				return YesNo.YES;
			}
			set
			{
				if (value == YesNo.YES)
					flags.Set(ref runwayPatternFlags,1,false);
				else
					flags.Set(ref runwayPatternFlags,1,true);
			}
		}
		#endregion
		#region PrimaryPattern
		/// <summary>
		/// Bit 2: set means RIGHT, clear means LEFT.
		/// </summary>
		[Category("Pattern")]
		public LeftRight PrimaryPattern
		{
			get
			{
				if (flags.Get(runwayPatternFlags,2) == true)
					return LeftRight.RIGHT;
				return LeftRight.LEFT;
			}
			set
			{
				if (value == LeftRight.LEFT)
					flags.Set(ref runwayPatternFlags,2,false);
				else
					flags.Set(ref runwayPatternFlags,2,true);
			}
		}
		#endregion
		#region SecondaryTakeoff
		/// <summary>
		/// Bit 3, same sense as PrimaryTakeoff but for the secondary end.
		/// </summary>
		[Category("Pattern")]
		public YesNo SecondaryTakeoff
		{
			get
			{
				if (flags.Get(runwayPatternFlags,3) == true)
					return YesNo.NO;
				return YesNo.YES;
			}
			set
			{
				if (value == YesNo.YES)
					flags.Set(ref runwayPatternFlags,3,false);
				else
					flags.Set(ref runwayPatternFlags,3,true);
			}
		}
		#endregion
		#region SecondaryLanding
		/// <summary>
		/// Bit 4: set means landing NO at the secondary end.
		/// </summary>
		[Category("Pattern")]
		public YesNo SecondaryLanding
		{
			get
			{
				if (flags.Get(runwayPatternFlags,4) == true)
					return YesNo.NO;
				return YesNo.YES;
			}
			set
			{
				if (value == YesNo.YES)
					flags.Set(ref runwayPatternFlags,4,false);
				else
					flags.Set(ref runwayPatternFlags,4,true);
			}
		}
		#endregion
		#region SecondaryPattern
		/// <summary>
		/// Bit 5: set means RIGHT, as for PrimaryPattern.
		/// </summary>
		[Category("Pattern")]
		public LeftRight SecondaryPattern
		{
			get
			{
				if (flags.Get(runwayPatternFlags,5) == true)
					return LeftRight.RIGHT;
				return LeftRight.LEFT;
			}
			set
			{
				if (value == LeftRight.LEFT)
					flags.Set(ref runwayPatternFlags,5,false);
				else
					flags.Set(ref runwayPatternFlags,5,true); 
			}
		}
		#endregion
		#region PatternAltitude
		[Category("Pattern")]
		public double PatternAltitude
		{
			get
			{
				return patternAltitude.Value;
			}
			set
			{
				patternAltitude.Value = value;
			}
		}
		#endregion

		#endregion
	}

	#endregion
}
