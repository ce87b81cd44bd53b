using System;
using System.Collections.Generic;
using System.ComponentModel;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.General;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    /// <summary>
    /// Shown in a property grid with Name as the default property; the Category, Description and
    /// Browsable attributes on the properties below decide whether and where each value appears
    /// there.
    /// </summary>
    [Serializable]
    [DefaultProperty("Name")]
    public class Airport : SceneryBase
    {
        // recordSize is defined in base class
        int indexer = 0;
        string fsVersion = string.Empty;
        /// <summary>
        /// These three counts are copied from header bytes 6, 7 and 8 of a binary record and are
        /// only reported; nothing compares them with the sub-records actually found.
        /// </summary>
        int runwayCount = 0;
        int comCount = 0;
        int startCount = 0;
        /// <summary>
        /// Taken from bit 7 of header byte 10.
        /// </summary>
        bool deleteRecord = false;
        FSMagVar magVar = new FSMagVar();
        FSDimension airportTestRadius = new FSDimension();
        FSIdent icao = new FSIdent(true);
        string airportName = string.Empty;
        List<AirportRecord.Runway> runways = new List<WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord.Runway>();
        AirportRecord.Tower tower;
        string region = string.Empty;
        string country = string.Empty;
        string state = string.Empty;
        string city = string.Empty;
        int trafficScalar;
        /// <summary>
        /// Set only when a binary record contains an AirportDelete sub-record.
        /// </summary>
        AirportRecord.AirportDelete deleteAirport;
        /// <summary>
        /// The object most recently made in readChildren or a process method; readChildren adds it
        /// to items after the switch unless multiple is set.
        /// </summary>
        SceneryBase current = new SceneryBase();
        /// <summary>
        /// Taxiway objects read from XML collect in these lists while the children are read;
        /// addTaxiCollections later wraps each non-empty list in one collection object.
        /// </summary>
        List<SceneryBase> localTaxiPointCollection = new List<SceneryBase>();
        List<SceneryBase> localTaxiParkingCollection = new List<SceneryBase>();
        List<SceneryBase> localTaxiPathCollection = new List<SceneryBase>();
        List<SceneryBase> localTaxiNamesCollection = new List<SceneryBase>();
        List<SceneryBase> localTaxiSignCollection = new List<SceneryBase>();

        short recordType;
        AirportRecord.AirportElementID subRecordType;
        int subRecordSize;
        /// <summary>
        /// Set by the process methods so that readChildren does not add current to items a second
        /// time.
        /// </summary>
        bool multiple;

        /// <summary>
        /// Airports contains an ARP object
        /// </summary>
        [Browsable(false)]
        public FSPoint ARP
        {
            // Builds a new point on each call from the decimal latitude and longitude; altitude is
            // not copied into it.
            get
            {
                FSPoint loc = new FSPoint();
                loc.Latitude.Decimal = latitude.Decimal;
                loc.Longitude.Decimal = longitude.Decimal;
                return loc;
            }
        }

        [Category("Location")]
        public string Region { get { return region; } set { region = value; } }

        [Category("Location")]
        public string Country { get { return country; } set { country = value; } }

        [Category("Location")]
        public string State { get { return state; } set { state = value; } }

        [Category("Location")]
        public string City { get { return city; } set { city = value; } }

        [Category("Debug"), Browsable(false)]
        public bool DeleteRecord { get { return deleteRecord; } set { deleteRecord = value; } }

        [Category("Object")]
        public string FSVersion { get { return fsVersion; } }

        /// <summary>
        /// latitude, longitude and altitude are inherited fields; these properties read and write
        /// them through their Value form.
        /// </summary>
        [Category("Location")]
        [Description("Latitude of Airport")]
        public string Latitude { get { return latitude.Value; } set { latitude.Value = value; } }

        [Category("Location")]
        [Description("Longitude of Airport")]
        public string Longitude { get { return longitude.Value; } set { longitude.Value = value; } }


        /// <summary>
        /// altitude of airport
        /// </summary>
        [Category("Location")]
        [Description("Altitude of Airport in the defined altitude units")]
        public double Altitude { get { return altitude.Value; } set { altitude.Value = value; } }

        /// <summary>
        /// magnetic variation of airport
        /// </summary>
        [Category("Location")]
        [Description("Magnetic Variation of Airport")]
        public double MagVar { get { return magVar.Degrees; } set { magVar.Degrees = value; } }

        [Category("Description")]
        [Description("Name of Airport")]
        public string AirportName { get { return airportName; } set { airportName = value; } }

        /// <summary>
        /// The Debug counts are filled only from a binary header and stay zero for an airport read
        /// from XML.
        /// </summary>
        [Category("Debug")]
        [Browsable(false)]
        [Description("number of runways as defined in the airport record")]
        public int RunwayCount { get { return runwayCount; } }

        [Category("Debug")]
        [Browsable(false)]
        [Description("number of starts as defined in the airport record")]
        public int StartCount { get { return startCount; } }

        [Category("Debug")]
        [Browsable(false)]
        [Description("number of com records as defined in the airport record")]
        public int ComCount { get { return comCount; } }

        [Browsable(false)]
        public List<AirportRecord.Runway> Runways { get { return runways; } }

        [Category("Description")]
        public string ICAO { get { return icao.ID; } set { icao.ID = value; } }

        /// <summary>
        /// Held as an integer scaled by 65535. Example: the FS9 default 45875 reads as 45875 /
        /// 65535 = 0.70002, rounded to 0.7. Setting 0.7 stores (int)45874.5 = 45874, because the
        /// cast truncates.
        /// </summary>
        [Category("Description")]
        public double TrafficScalar { get { return System.Math.Round(trafficScalar / 65535.0, 2); } set { trafficScalar = (int)(value * 65535.0); } }

        [Category("Description")]
        public double AirportTestRadius { get { return airportTestRadius.Value; } set { airportTestRadius.Value = value; } }

        [Browsable(false)]
        public AirportRecord.AirportDelete DeleteAirport { get { return deleteAirport; } }

        [Browsable(false)]
        public AirportRecord.Tower Tower { get { return tower; } }

        /// <summary>
        /// public constructor for an Airport
        /// </summary>
        /// <param name="objectName">name of airport object</param>
        /// <param name="rawdata">byte[] of raw airport data</param>
        /// <param name="offset">integer of offset of this airport in file</param>
        /// <param name="parent">parent of this airport object (WelnoVex.FlightSim.Scenery.SceneryFile object)</param>
        public Airport(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            // A rawdata of zero or one byte skips decoding and leaves the field defaults.
            if (rawdata.Length > 1) Decompile(rawdata);
        }

        /// <summary>
        /// No offset is set on the XML path.
        /// </summary>
        public Airport(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
        {
            this.parent = parent;
            constructor(objectName);
            ReadXml(xmlNode);
        }

        private void constructor(string objectName)
        {
            type = SceneryObjectType.Airport;
            Constructor(objectName);
            compiler = SceneryFile.FSCompiler.BGLComp;
            canCompile = true;
            loadChildren();
            OnObjectChange(ObjectChangedType.Created);
        }

        /// <summary>
        /// load the properties for this object
        /// </summary>
        protected override void loadChildren()
        {
            // Registers through MetaDataFactory the kinds of child this airport accepts. Tower,
            // Services and DeleteAirport get 1 as the last argument; every other kind gets -1.
            base.loadChildren();
            children.Add(MetaDataFactory.New(SceneryObjectType.TaxiwayPoints, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.TaxiwayParkings, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.TaxiwayPaths, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.TaxiwayName, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.Tower, 0, 1));
            children.Add(MetaDataFactory.New(SceneryObjectType.Services, 0, 1));
            children.Add(MetaDataFactory.New(SceneryObjectType.Com, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.Runway, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.RunwayAlias, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.Apron, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.ApronEdgeLights, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.TaxiwaySign, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.Waypoint, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.Approach, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.Ndb, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.Helipad, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.Start, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.Jetway, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.BlastFence, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.BoundaryFence, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.DeleteAirport, 0, 1));
            children.Add(MetaDataFactory.New(SceneryObjectType.DeleteFrequency, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.DeleteRunway, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.DeleteStart, 0, -1));
            // treeOrder is one comma-separated list built in pieces, so each piece except the last
            // must end with a comma or two names would run together.
            treeOrder = "DeleteAirport,DeleteFrequency,DeleteRunway,DeleteStart,Tower,Services,Com,Runway,";
            treeOrder += "RunwayAlias,Helipad,Start,Apron,ApronEdgeLights,Approach,Jetway,";
            treeOrder += "TaxiwayPoints,TaxiwayParkings,TaxiwayPaths,TaxiwayNames,TaxiwaySigns,";
            treeOrder += "Waypoint,Ndb,BlastFence,BoundaryFence";
        }
            
        public override ObjectDraw Draw()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override string Code(WelnoVex.Flightsim.Enumerations.FSVersion compileVersion, SceneryFile.FileType fileType)
        {
            // Each child kind gets its own buffer, so the output order below is fixed whatever
            // order the children have in items.
            XmlCode output = new XmlCode(false);
            XmlCode runwayCode = new XmlCode(false);
            XmlCode helipadCode = new XmlCode(false);
            XmlCode startCode = new XmlCode(false);
            XmlCode comCode = new XmlCode(false);
            XmlCode apronCode = new XmlCode(false);
            XmlCode apronLightCode = new XmlCode(false);
            XmlCode taxiNameCode = new XmlCode(false);
            XmlCode taxiParkingCode = new XmlCode(false);
            XmlCode taxiPathCode = new XmlCode(false);
            XmlCode taxiPointCode = new XmlCode(false);
            XmlCode approachCode = new XmlCode(false);
            XmlCode waypointCode = new XmlCode(false);
            XmlCode ndbCode = new XmlCode(false);
            XmlCode taxiSignCode = new XmlCode(false);
            XmlCode fenceCode = new XmlCode(false);
            XmlCode jetwayCode = new XmlCode(false);
            XmlCode deleteCode = new XmlCode(false);

            output.OpenElement("Airport");
            // Only SDE files get the base class XML, included right after the opening tag and
            // ahead of the attributes written below.
            if (fileType == SceneryFile.FileType.SDE) output.Include(base.Code(compileVersion, fileType));
            output.Attribute("region", region, true);
            output.Attribute("country", country, true);
            output.Attribute("state", state, true);
            output.Attribute("city", city, true);
            // Only the name has & escaped, so "A & B" is written as "A &amp; B"; the other text
            // attributes are written as they are.
            string tempName = airportName.Replace("&", "&amp;");
            output.Attribute("name", tempName, true);
            output.Attribute("lat", latitude.Decimal, false);
            output.Attribute("lon", longitude.Decimal, false);
            output.Attribute("alt", altitude.Value, altitude.Format, false);
            output.Attribute("magvar", magVar.Degrees, true);
            // Uses the TrafficScalar property rather than the raw field, so the scaled integer is
            // written as a two-decimal fraction such as 0.7.
            output.Attribute("trafficScalar", TrafficScalar, true);
            output.Attribute("airportTestRadius", airportTestRadius.Value, airportTestRadius.Format, true);
            output.Attribute("ident", icao.ID, false);
            output.CloseAttribute();

            string childOutput;
            // Tower, DeleteAirport and Services are written straight into output, so they follow
            // the attributes in their items order; every other kind waits in its buffer. A child
            // type with no case throws, which stops the whole airport.
            foreach (SceneryBase o in items)
            {
                childOutput = o.Code(compileVersion, fileType);
                SceneryObjectType childType = o.Type;

                switch (o.Type)
                {
                    case SceneryObjectType.Tower:
                        output.Include(childOutput);
                        break;

                    case SceneryObjectType.DeleteAirport:
                        output.Include(childOutput);
                        break;

                    case SceneryObjectType.DeleteFrequency:
                        deleteCode.Include(childOutput);
                        break;

                    case SceneryObjectType.DeleteRunway:
                        deleteCode.Include(childOutput);
                        break;

                    case SceneryObjectType.DeleteStart:
                        deleteCode.Include(childOutput);
                        break;

                    case SceneryObjectType.Runway:
                        runwayCode.Include(childOutput);
                        break;

                    case SceneryObjectType.Helipad:
                        helipadCode.Include(childOutput);
                        break;

                    case SceneryObjectType.Start:
                        startCode.Include(childOutput);
                        break;

                    case SceneryObjectType.Com:
                        comCode.Include(childOutput);
                        break;

                    case SceneryObjectType.Apron:
                        apronCode.Include(childOutput);
                        break;

                    case SceneryObjectType.ApronEdgeLights:
                        apronLightCode.Include(childOutput);
                        break;

                    case SceneryObjectType.TaxiwayName:
                        taxiNameCode.Include(childOutput);
                        break;

                    // Both the single objects and the collection objects of a taxiway kind map to
                    // one buffer, because XML-read airports hold collections and other children
                    // may be single.
                    case SceneryObjectType.TaxiwayNames:
                        taxiNameCode.Include(childOutput);
                        break;

                    case SceneryObjectType.TaxiwayParkings:
                        taxiParkingCode.Include(childOutput);
                        break;

                    case SceneryObjectType.TaxiwayParking:
                        taxiParkingCode.Include(childOutput);
                        break;

                    case SceneryObjectType.TaxiwayPath:
                        taxiPathCode.Include(childOutput);
                        break;

                    case SceneryObjectType.TaxiwayPaths:
                        taxiPathCode.Include(childOutput);
                        break;

                    case SceneryObjectType.TaxiwayPoints:
                        taxiPointCode.Include(childOutput);
                        break;

                    case SceneryObjectType.TaxiwayPoint:
                        taxiPointCode.Include(childOutput);
                        break;

                    case SceneryObjectType.Approach:
                        approachCode.Include(childOutput);
                        break;

                    case SceneryObjectType.Waypoint:
                        waypointCode.Include(childOutput);
                        break;

                    case SceneryObjectType.Ndb:
                        ndbCode.Include(childOutput);
                        break;

                    case SceneryObjectType.TaxiwaySign:
                        taxiSignCode.Include(childOutput);
                        break;

                    case SceneryObjectType.TaxiwaySigns:
                        taxiSignCode.Include(childOutput);
                        break;

                    // Services is the only child wrapped in its tag pair here, at the point where
                    // it occurs in items.
                    case SceneryObjectType.Services:
                        output.Include("<Services>");
                        output.Include(childOutput);
                        output.Include("</Services>");
                        break;

                    case SceneryObjectType.BoundaryFence:
                        fenceCode.Include(childOutput);
                        break;

                    case SceneryObjectType.BlastFence:
                        fenceCode.Include(childOutput);
                        break;

                    case SceneryObjectType.Jetway:
                        jetwayCode.Include(childOutput);
                        break;

                    default:
                        throw new Exception("Invalid type in Airport Compiler");
                }
            }
            // Buffers are appended in this fixed order. Aprons are the only group given a wrapper
            // element, and only when their buffer is non-empty.
            output.Include(deleteCode.Output);
            output.Include(runwayCode.Output);
            output.Include(helipadCode.Output);
            output.Include(startCode.Output);
            output.Include(comCode.Output);
            if (apronCode.Output.Length > 0)
            {
                output.Include("<Aprons>");
                output.Include(apronCode.Output);
                output.Include("</Aprons>");
            }
            output.Include(apronLightCode.Output);
            output.Include(taxiPointCode.Output);
            output.Include(taxiParkingCode.Output);
            output.Include(taxiNameCode.Output);
            output.Include(taxiPathCode.Output);
            output.Include(approachCode.Output);
            output.Include(waypointCode.Output);
            output.Include(ndbCode.Output);
            output.Include(taxiSignCode.Output);
            output.Include(fenceCode.Output);
            output.Include(jetwayCode.Output);
            output.CloseElement("Airport");
            return output.Output;
        }

        /// <summary>
        /// decompiles bytecode data into an airport elements
        /// </summary>
        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);
            // The header is read at fixed offsets: ID word at 0, size at 2, counts at 6 to 11,
            // position at 12 to 23. Each addOffset call records a field name with its byte
            // position and data type, including fields such as approachCount that this class does
            // not store.
            recordType = BitConverter.ToInt16(rawdata, 0);
            addOffset("id", 0, DataType.Word);
            RecordSize = BitConverter.ToInt32(rawdata, 2);
            addOffset("size", 2, DataType.DWord);
            runwayCount = rawdata[6];
            addOffset("runwayCount", 6, DataType.Byte);
            comCount = rawdata[7];
            addOffset("comCount", 7, DataType.Byte);
            startCount = rawdata[8];
            addOffset("startCount", 8, DataType.Byte);
            addOffset("approachCount", 9, DataType.Byte);
            Flags tFlag = new Flags();
            // Byte 10 is packed: bits 0 to 6 hold the apron count, which is only recorded, and bit
            // 7 holds the delete flag.
            deleteRecord = tFlag.Get(rawdata[10], 7);
            addOffset("apronCount", 10, DataType.PackedByte, 0, 6);
            addOffset("deleteRecordFlag", 10, DataType.PackedByte, 7, 7);
            addOffset("helipadCount", 11, DataType.Byte);
            // The Bgl setters take the raw 32-bit values; any conversion into degrees or units
            // happens inside those types.
            longitude.Bgl = BitConverter.ToInt32(rawdata, 12);
            addOffset("longitude", 12, DataType.DWord);
            latitude.Bgl = BitConverter.ToInt32(rawdata, 16);
            addOffset("latitude", 16, DataType.DWord);
            altitude.Bgl = BitConverter.ToInt32(rawdata, 20);
            addOffset("altitude", 20, DataType.DWord);

            // The tower is built from bytes 24 to 35 and added to items before the sub-records are
            // read, so a later TowerObject sub-record can find it there.
            tower = new AirportRecord.Tower("Tower", ByteArray.Get(rawdata, 24, 12), offset + 24, this);
            items.Add(tower);

            addOffset("towerLongitude", 24, DataType.DWord);
            addOffset("towerLatatitude", 28, DataType.DWord);
            addOffset("towerAltitude", 32, DataType.DWord);
            magVar.Bgl = BitConverter.ToSingle(rawdata, 36);
            addOffset("magVar", 36, DataType.Float);
            icao.Bgl = BitConverter.ToUInt32(rawdata, 40);
            addOffset("icao", 40, DataType.DWord);
            addOffset("unknown1", 44, DataType.DWord);
            // Services is built from the 4 bytes at offset 48.
            Services services = new Services("Services", ByteArray.Get(rawdata, 48, 4), offset + 48, this);
            addOffset("services", 48, DataType.DWord);
            items.Add(services);

            // position 52 varies between FSX & FS9.  In FSX this is the traffic scalar, in FS9 it is reserved.

            int localPointer = 52;
            // The record ID picks the layout. For ID 0x3C, bytes 52 to 55 hold the traffic scalar
            // and the sub-records start at 56. Any other ID uses the default scalar and starts the
            // sub-records at 52.
            switch (recordType)
            {
                case 0x3C: // FSX record ID
                    fsVersion = "FSX";
                    trafficScalar = BitConverter.ToInt32(rawdata, 52);
                    localPointer = 56;
                    break;
                default:
                    fsVersion = "FS9";
                    // 0xB333 is 45875, which the TrafficScalar property reads as 0.7.
                    trafficScalar = 0xB333; // FS default for airport traffic scalar
                    addOffset("trafficScalar", 52, DataType.DWord);
                    break;
            }
            airportTestRadius.Meters = 5000;

            // Returns when the buffer ends exactly at the header, so no sub-record is read.
            if (localPointer == rawdata.Length) return;

            decompileVariableEntries(rawdata, localPointer);
        }

        /// <summary>
        /// decompiles the remainder of the data, which is the variable length part of the airport record.
        /// </summary>
        /// <param name="rawdata">byte[] containing the variable data</param>
        /// <param name="localPointer">int containing the position in the byte[] to start</param>
        private void decompileVariableEntries(byte[] rawdata, int localPointer)
        {
            // Each pass reads a 6-byte header of ID and size and moves past it; the step then adds
            // the rest of the size. Example: a 20-byte sub-record at 56 moves the pointer to 62,
            // and the step adds 14, reaching 76. The loop runs while the pointer is below
            // recordSize - 6.
            for ( ; localPointer < recordSize - 6; localPointer += (subRecordSize - 6))
            {
                subRecordType = (AirportRecord.AirportElementID)BitConverter.ToInt16(rawdata, localPointer);
                subRecordSize = BitConverter.ToInt32(rawdata, localPointer + 2);
                // A size below 6 would not move the pointer past its own header, and a size larger
                // than the bytes left would read past the array; both throw.
                if (subRecordSize < 6 || subRecordSize > rawdata.Length - localPointer)
                    throw new Exception(string.Format("Invalid size {0} for ID {1} found in airport record", subRecordSize, subRecordType));
                // From here localPointer points at the sub-record body. Most cases pass
                // localPointer - 6 with the full size, so each child object receives its own
                // header as well.
                localPointer += 6;

                switch (subRecordType)
                {
                    case AirportRecord.AirportElementID.Name:
                        // The body bytes are formatted by BitConverter.ToString as
                        // hyphen-separated hex and then converted by FSConvert.ConvertBitString.
                        // The display name combines the ICAO ident, already read at offset 40,
                        // with this airport name.
                        airportName = FSConvert.ConvertBitString(BitConverter.ToString(rawdata, localPointer, subRecordSize - 6),true);
                        name = string.Format("{0} - {1}", icao.ID, airportName);
                        addOffset("nameID", localPointer - 6, DataType.Word);
                        addOffset("nameLength", localPointer - 4, DataType.DWord);
                        addOffset("airportName", localPointer, DataType.String, ByteArray.Get(rawdata, localPointer, subRecordSize - 6));
                        break;

                    case AirportRecord.AirportElementID.Runway:
                        // Runways go into the runways list exposed by Runways rather than into
                        // items, so Code does not visit them.
                        AirportRecord.Runway runway = new AirportRecord.Runway(string.Empty, ByteArray.Get(rawdata, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
                        runways.Add(runway);
                        break;

                    case AirportRecord.AirportElementID.Helipad:
                        AirportRecord.Helipad helipad = new AirportRecord.Helipad(string.Empty, ByteArray.Get(rawdata, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
                        items.Add(helipad);
                        break;

                    case AirportRecord.AirportElementID.Start:
                        AirportRecord.Start start = new AirportRecord.Start(string.Empty, ByteArray.Get(rawdata, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
                        items.Add(start);
                        break;

                    case AirportRecord.AirportElementID.Com:
                        AirportRecord.Com com = new AirportRecord.Com(string.Empty, ByteArray.Get(rawdata, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
                        items.Add(com);
                        break;

                    case AirportRecord.AirportElementID.Taxipoint:
                        AirportRecord.TaxiPointCollection points = new AirportRecord.TaxiPointCollection("Taxiway Points", ByteArray.Get(rawdata, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
                        items.Add(points);
                        break;

                    case AirportRecord.AirportElementID.Parking:
                        AirportRecord.TaxiParkingCollection parking = new AirportRecord.TaxiParkingCollection("Taxiway Parking", ByteArray.Get(rawdata, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
                        items.Add(parking);
                        break;

                    // ParkingX records use the same collection class and display name as Parking
                    // records.
                    case AirportRecord.AirportElementID.ParkingX:
                        AirportRecord.TaxiParkingCollection parkingX = new AirportRecord.TaxiParkingCollection("Taxiway Parking", ByteArray.Get(rawdata, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
                        items.Add(parkingX);
                        break;

                    case AirportRecord.AirportElementID.Taxipath:
                        AirportRecord.TaxiPathCollection paths = new AirportRecord.TaxiPathCollection("Taxiway Paths", ByteArray.Get(rawdata, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
                        items.Add(paths);
                        break;

                    case AirportRecord.AirportElementID.Taxiname:
                        AirportRecord.TaxiNameCollection taxinames = new AirportRecord.TaxiNameCollection("Taxiway Names", ByteArray.Get(rawdata, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
                        items.Add(taxinames);
                        break;

                    case AirportRecord.AirportElementID.Apron:
                        // An Apron record must be followed directly by its Apron2 record; only the
                        // low byte of that ID is compared. The two sizes are added, so the Apron
                        // object gets both records and the loop steps past both. Example: sizes 30
                        // and 40 give 70, and the next sub-record is read 70 bytes after the first
                        // header.
                        int otherLocalPointer = localPointer + subRecordSize - 6;
                        if (rawdata[otherLocalPointer] != (byte)AirportRecord.AirportElementID.Apron2) throw new Exception("No second Apron record Found");
                        int apron2size = BitConverter.ToInt32(rawdata, otherLocalPointer + 2);
                        // The second size is held to the same bounds as any sub-record size.
                        if (apron2size < 6 || apron2size > rawdata.Length - otherLocalPointer) throw new Exception(string.Format("Invalid size {0} for second Apron record", apron2size));
                        subRecordSize = subRecordSize + apron2size;
                        AirportRecord.Apron apron = new AirportRecord.Apron("Apron", ByteArray.Get(rawdata, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
                        items.Add(apron);
                        break;

                    case AirportRecord.AirportElementID.Apron2:
                        // A paired Apron2 is skipped by the Apron case, so one reached here had no
                        // Apron before it.
                        throw new Exception("Found Apron2 record with no apron1 record");

                    case AirportRecord.AirportElementID.ApronLights:
                        AirportRecord.ApronEdgeLightCollection apronLight = new AirportRecord.ApronEdgeLightCollection(string.Empty, ByteArray.Get(rawdata, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
                        items.Add(apronLight);
                        break;

                    case AirportRecord.AirportElementID.Approach:
                        AirportRecord.Approach approach = new AirportRecord.Approach("", ByteArray.Get(rawdata, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
                        items.Add(approach);
                        break;

                    case AirportRecord.AirportElementID.Background:
                        // Background sub-records are not decoded; the loop still steps past them
                        // by their size.
                        break;

                    case AirportRecord.AirportElementID.BoundaryFence:
                        AirportRecord.Fence boundaryFence = new AirportRecord.Fence(string.Empty, SceneryObjectType.BoundaryFence, ByteArray.Get(rawdata, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
                        items.Add(boundaryFence);
                        break;

                    case AirportRecord.AirportElementID.BlastFence:
                        AirportRecord.Fence blastFence = new AirportRecord.Fence(string.Empty, SceneryObjectType.BlastFence, ByteArray.Get(rawdata, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
                        items.Add(blastFence);
                        break;

                    case AirportRecord.AirportElementID.Jetway:
                        AirportRecord.Jetway jetway = new AirportRecord.Jetway(string.Empty, ByteArray.Get(rawdata, localPointer - 6, subRecordSize), offset + localPointer - 6, this);
                        items.Add(jetway);
                        break;

                    case AirportRecord.AirportElementID.TowerObject:
                        // There is a Tower "object" just above the main Tower record with
                        //    a subrecordType of 0x0012, and a normal record length
                        // We're not decompiling that, instead we're decompiling this one, which contains
                        //   any libraryobjects contained in the 0x12 tower object
                        int libSize = BitConverter.ToInt16(rawdata, localPointer);
                        SceneryObject towerLibObj = new SceneryObject("Tower Object", SceneryObjectType.LibraryObject, ByteArray.Get(rawdata, localPointer + 4, libSize), offset + localPointer + 4, this);
                        foreach (SceneryBase o in items)
                        {
                            if (o is AirportRecord.Tower) o.Items.Add(towerLibObj);
                        }
                        break;

                    case AirportRecord.AirportElementID.AirportDelete:
                        deleteAirport = new AirportRecord.AirportDelete(string.Empty, ByteArray.Get(rawdata, localPointer - 6, subRecordSize), fsVersion, offset + localPointer - 6, this);
                        items.Add(deleteAirport);
                        break;

                    default:
                        // An unknown sub-record ID throws and abandons the rest of the record.
                        throw new Exception(string.Format("Unknown ID {0} found in airport record", subRecordType));
                }
            }
        }

        /// <summary>
        /// reads an xml node & creates an object from it
        /// </summary>
        /// <param name="data">Chilkat.Xml object</param>
        public override void ReadXml(Chilkat.Xml data)
        {
            base.ReadXml(data);
            // The counts come from xmlNode rather than the data argument; readAttributes and
            // readChildren read xmlNode as well.
            int count = xmlNode.NumAttributes;
            readAttributes(count);
            // Built after the attributes so that both the ident and the airport name are already
            // parsed.
            name = string.Format("{0} - {1}", icao.ID, airportName);
            count = xmlNode.NumChildren;
            readChildren(count);
            // Runs last, so each taxiway collection is appended after all other children in items.
            addTaxiCollections();
        }

        private void readAttributes(int count)
        {
            string attrName;
            string attrValue;

            for (int i = 0; i < count; i++)
            {
                attrName = xmlNode.GetAttributeName(i);
                // Attributes whose names begin with "sde" are skipped by this method.
                if (attrName.Substring(0, 3) == "sde") continue;
                attrValue = xmlNode.GetAttributeValue(i);

                switch (attrName)
                {
                    case "region":
                        region = attrValue;
                        break;

                    case "country":
                        country = attrValue;
                        break;

                    case "state":
                        state = attrValue;
                        break;

                    case "city":
                        city = attrValue;
                        break;

                    case "name":
                        airportName = attrValue;
                        break;

                    case "lat":
                        latitude.Xml = attrValue;
                        break;

                    case "lon":
                        longitude.Xml = attrValue;
                        break;

                    case "alt":
                        altitude.Xml = attrValue;
                        break;

                    case "magvar":
                        // Parsed with the invariant culture, so the decimal point is "." whatever
                        // the system locale; text that is not a number throws a FormatException.
                        magVar.Degrees = double.Parse(attrValue, System.Globalization.NumberFormatInfo.InvariantInfo);
                        break;

                    case "ident":
                        icao.ID = attrValue;
                        break;

                    case "sdeName":
                        name = attrValue;
                        break;

                    case "sdeComment":
                        comment = attrValue;
                        break;

                    case "sdeInstance":
                        instanceID = new Guid(attrValue);
                        break;

                    case "trafficScalar":
                        // Goes through the property, so the value is scaled: "0.7" is stored as
                        // 45874.
                        TrafficScalar = double.Parse(attrValue, System.Globalization.NumberFormatInfo.InvariantInfo);
                        break;

                    case "airportTestRadius":
                        airportTestRadius.Xml = attrValue;
                        break;

                    default:
                        // Any attribute not handled above throws and stops the read.
                        throw new Exception("Unknown attribute " + attrName + " found");            
                }
            }
        }

        private void readChildren(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Chilkat.Xml child = xmlNode.GetChild(i);
                // Reset for each child; the process methods set it to true so that the shared Add
                // after the switch skips objects they have already placed.
                multiple = false;
                switch (child.Tag)
                {
                    case "TaxiwayPoint":
                        processTaxiPoints(child);
                        break;

                    case "TaxiwayParking":
                        processTaxiParking(child);
                        break;

                    case "Ndb":
                        // Plain children are made by the object factory and added to items after
                        // the switch.
                        current = SceneryFile.ObjectFactory.New("Ndb", child.Tag, child, this);
                        break;

                    case "TaxiwayPath":
                        processTaxiPath(child);
                        break;

                    case "TaxiName":
                        processTaxiName(child);
                        break;

                    case "Waypoint":
                        current = SceneryFile.ObjectFactory.New("Waypoint", child.Tag, child, this);
                        break;

                    case "Tower":
                        current = SceneryFile.ObjectFactory.New("Tower", child.Tag, child, this);
                        break;

                    case "Services":
                        current = SceneryFile.ObjectFactory.New("Services", child.Tag, child, this);
                        break;

                    case "Com":
                        current = SceneryFile.ObjectFactory.New("Com", child.Tag, child, this);
                        break;

                    case "Runway":
                        current = SceneryFile.ObjectFactory.New("Runway", child.Tag, child, this);
                        break;

                    case "RunwayAlias":
                        current = SceneryFile.ObjectFactory.New("RunwayAlias", child.Tag, child, this);
                        break;

                    case "TaxiwaySign":
                        processTaxiSign(child);
                        break;

                    case "Helipad":
                        current = SceneryFile.ObjectFactory.New("Helipad", child.Tag, child, this);
                        break;

                    case "Jetway":
                        current = SceneryFile.ObjectFactory.New("Jetway", child.Tag, child, this);
                        break;

                    case "BlastFence":
                        current = SceneryFile.ObjectFactory.New("BlastFence", child.Tag, child, this);
                        break;

                    case "BoundaryFence":
                        current = SceneryFile.ObjectFactory.New("BoundaryFence", child.Tag, child, this);
                        break;

                    case "DeleteAirport":
                        current = SceneryFile.ObjectFactory.New("DeleteAirport", child.Tag, child, this);
                        break;

                    case "DeleteFrequency":
                        current = SceneryFile.ObjectFactory.New("DeleteFrequency", child.Tag, child, this);
                        break;

                    case "DeleteRunway":
                        current = SceneryFile.ObjectFactory.New("DeleteRunway", child.Tag, child, this);
                        break;

                    case "DeleteStart":
                        current = SceneryFile.ObjectFactory.New("DeleteStart", child.Tag, child, this);
                        break;

                    case "Start":
                        current = SceneryFile.ObjectFactory.New("Start", child.Tag, child, this);
                        break;

                    case "Approach":
                        current = SceneryFile.ObjectFactory.New("Approach", child.Tag, child, this);
                        break;

                    case "ApronEdgeLights":
                        current = SceneryFile.ObjectFactory.New("ApronEdgeLights", child.Tag, child, this);
                        break;

                    case "Aprons":
                        processAprons(child);
                        break;

                    default:
                        throw new Exception(string.Format("Unexpected Type: {0} Encountered",child.Tag)); 
                }
                if (!multiple) items.Add(current);
            }
        }

        private void processAprons(Chilkat.Xml child)
        {
            // Each child of an Aprons element becomes its own Apron in items; an Aprons element
            // with no children adds nothing.
            int aprons = child.NumChildren;
            for (int i = 0; i < aprons; i++)
            {
                Chilkat.Xml apron = child.GetChild(i);
                current = SceneryFile.ObjectFactory.New("Apron", apron.Tag, apron, this);
                items.Add(current);
            }
            multiple = true;
        }

        private void processTaxiSign(Chilkat.Xml child)
        {
            // Taxiway signs, names, paths, parkings and points are held in the local lists rather
            // than items until addTaxiCollections runs.
            current = SceneryFile.ObjectFactory.New("TaxiwaySign", child.Tag, child, this);
            localTaxiSignCollection.Add(current);
            multiple = true;
        }

        private void processTaxiName(Chilkat.Xml child)
        {
            current = SceneryFile.ObjectFactory.New("TaxiwayName", child.Tag, child, this);
            localTaxiNamesCollection.Add(current);
            multiple = true;
        }

        private void processTaxiPath(Chilkat.Xml child)
        {
            current = SceneryFile.ObjectFactory.New("TaxiwayPath", child.Tag, child, this);
            localTaxiPathCollection.Add(current);
            multiple = true;
        }

        private void processTaxiParking(Chilkat.Xml child)
        {
            current = SceneryFile.ObjectFactory.New("TaxiwayParking", child.Tag, child, this);
            localTaxiParkingCollection.Add(current);
            multiple = true;
        }

        private void processTaxiPoints(Chilkat.Xml child)
        {
            current = SceneryFile.ObjectFactory.New("TaxiwayPoint", child.Tag, child, this);
            localTaxiPointCollection.Add(current);
            multiple = true;
        }

        /// <summary>
        /// Each non-empty local list is wrapped in one collection object built from an empty XML
        /// node, and that collection is added to items. Empty lists add nothing.
        /// </summary>
        private void addTaxiCollections()
        {
            if (localTaxiPointCollection.Count > 0)
            {
                AirportRecord.TaxiPointCollection tpc = new AirportRecord.TaxiPointCollection("Taxiway Points", new Chilkat.Xml(), this);
                // The foreach casts every entry to TaxiwayPoint, so this list may hold only that
                // type; the other loops take any SceneryBase.
                foreach (AirportRecord.TaxiwayPoint o in localTaxiPointCollection)
                {
                    tpc.Items.Add(o);
                }
                items.Add(tpc);
            }
            if (localTaxiParkingCollection.Count > 0)
            {
                AirportRecord.TaxiParkingCollection tpc = new AirportRecord.TaxiParkingCollection("Taxiway Parking", new Chilkat.Xml(), this);
                foreach (SceneryBase o in localTaxiParkingCollection)
                {
                    tpc.Items.Add(o);
                }
                items.Add(tpc);
            }
            if (localTaxiPathCollection.Count > 0)
            {
                AirportRecord.TaxiPathCollection tpc = new AirportRecord.TaxiPathCollection("Taxiway Paths", new Chilkat.Xml(), this);
                foreach (SceneryBase o in localTaxiPathCollection)
                {
                    tpc.Items.Add(o);
                }
                items.Add(tpc);
            }
            if (localTaxiNamesCollection.Count > 0)
            {
                AirportRecord.TaxiNameCollection tpc = new AirportRecord.TaxiNameCollection("Taxiway Names", new Chilkat.Xml(), this);
                foreach (SceneryBase o in localTaxiNamesCollection)
                {
                    tpc.Items.Add(o);
                }
                items.Add(tpc);
            }
            if (localTaxiSignCollection.Count > 0)
            {
                AirportRecord.TaxiSignCollection tpc = new AirportRecord.TaxiSignCollection("Taxiway Signs", new Chilkat.Xml(), this);
                foreach (SceneryBase o in localTaxiSignCollection)
                {
                    tpc.Items.Add(o);
                }
                items.Add(tpc);
            }
        }
    }
}
