using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord;
using Xunit;

namespace Tests
{
    public class AirportTests
    {
        internal static byte[] FullAirport()
        {
            // A fixed profile, so the boundary fence output can be compared; the fence ids are
            // random and never checked.
            Guid profile = new Guid("11111111-2222-3333-4444-555555555555");
            byte[] fenceVertices = Bgl.Bytes(Bgl.Longitude(-122.30), Bgl.Latitude(47.44), Bgl.Longitude(-122.29), Bgl.Latitude(47.44));
            byte[] jetwayObject = Records.LibraryObject(47.445, -122.305);
            // Each Bgl.Record starts with its id word and a size dword, so Bgl.Record(0x77, 1234)
            // is ten bytes. Runway sub-records nest inside Records.Runway, and the legs and
            // transition nest inside the 0x24 approach.
            return Records.Airport(0x3C, "KSEA", 47.449, -122.309, 131.978f,
                Bgl.Record(0x19, "Seattle Tacoma"),
                Records.Runway("ISEA", "IBEJ",
                    Bgl.Record(0x05, (short)4, 150f, 45f),
                    Bgl.Record(0x08, (short)1, 60f, 50f),
                    Bgl.Record(0x09, (short)2, 90f, 45f),
                    Bgl.Record(0x0F, (byte)(7 | 1 << 5 | 1 << 6), (byte)2),
                    Bgl.Record(0x0B, (short)8, 12f, 300f, 9f, 3f),
                    Bgl.Record(0x77, 1234)),
                Bgl.Record(0x11, (byte)34, (byte)(2 | 1 << 4), Bgl.Longitude(-122.301), Bgl.Latitude(47.43), 130000, 340f),
                Bgl.Record(0x12, (short)6, 119900000, "SEATTLE TOWER"),
                Bgl.Record(0x26, (byte)4, (byte)(1 | 1 << 5), 0, Bgl.Longitude(-122.302), Bgl.Latitude(47.441), 130000, 20f, 21f, 90f),
                Bgl.Record(0x3A, (short)12, (short)4, 0, jetwayObject),
                Bgl.Record(0x38, (short)2, Guid.NewGuid().ToByteArray(), profile.ToByteArray(), fenceVertices),
                Bgl.Record(0x39, (short)2, Guid.NewGuid().ToByteArray(), profile.ToByteArray(), fenceVertices),
                Bgl.Record(0x1A, (short)2,
                    Bgl.Bytes((byte)1, (byte)0, (short)0, Bgl.Longitude(-122.300), Bgl.Latitude(47.440)),
                    Bgl.Bytes((byte)2, (byte)1, (short)0, Bgl.Longitude(-122.290), Bgl.Latitude(47.450))),
                Bgl.Record(0x3D, (short)1, (uint)(12 | 2 << 6 | 8 << 8 | 5 << 12 | 1 << 24), 18f, 90f, 1f, 2f, 3f, 4f,
                    Bgl.Longitude(-122.295), Bgl.Latitude(47.445), "ASA\0"),
                Bgl.Record(0x1B, (short)1, (uint)(37 | 2 << 8 | 7 << 12), 12f, 180f, Bgl.Longitude(-122.296), Bgl.Latitude(47.446)),
                Bgl.Record(0x1D, (short)2, "A\0\0\0\0\0\0\0", "B1\0\0\0\0\0\0"),
                Bgl.Record(0x1C, (short)1, (short)0, (short)1, (byte)2, (byte)1, (byte)(1 | 2 << 2), (byte)4, 23f, 100000, 0),
                Bgl.Record(0x37, (byte)4, (short)3, Bgl.Longitude(-122.300), Bgl.Latitude(47.440),
                    Bgl.Longitude(-122.299), Bgl.Latitude(47.440), Bgl.Longitude(-122.299), Bgl.Latitude(47.441)),
                Bgl.Record(0x30, (byte)4, (byte)1, (short)0, (short)0),
                Bgl.Record(0x31, (short)0, (short)3, (short)2, 0, 0f, 0f,
                    Bgl.Longitude(-122.300), Bgl.Latitude(47.440), Bgl.Longitude(-122.299), Bgl.Latitude(47.440),
                    Bgl.Longitude(-122.299), Bgl.Latitude(47.441),
                    0f, (short)0, (short)1, 0f, (short)1, (short)2),
                Bgl.Record(0x24, (byte)'A', (byte)34, (byte)(8 | 2 << 4), (byte)1, (byte)1, (byte)1,
                    (uint)(Bgl.Ident("SEA", 5) | 2), Bgl.Ident("KSEA", 11) | Bgl.Ident("K1", 0), 600f, 340f, 900f,
                    Bgl.Record(0x2D, (short)1, Records.Leg(4, "CF34R", 340f, 600f)),
                    Bgl.Record(0x2E, (short)1, Records.Leg(4, "MAP34", 340f, 900f)),
                    Bgl.Record(0x2C, (byte)1, (byte)1, (uint)(Bgl.Ident("HUMPP", 5) | 4), Bgl.Ident("KSEA", 11) | Bgl.Ident("K1", 0), 1200f,
                        Bgl.Record(0x2F, (short)1, Records.Leg(4, "HUMPP", 10f, 1200f)))),
                Bgl.Record(0x33, (short)0x0FFF),
                Bgl.Record(0x66, (short)jetwayObject.Length, (short)0, jetwayObject));
        }

        /// <summary>
        /// The second argument matches the record count, so the 0x13 section holds both navaid
        /// records, ISEA and IBEJ.
        /// </summary>
        internal static Bgl.Section[] AirportFile()
        {
            return new Bgl.Section[]
            {
                Bgl.General(0x03, 1, FullAirport()),
                Bgl.General(0x13, 2, Records.Vor(4, "ISEA", "ILS RWY 34R", Bgl.Record(0x14, (byte)34, (byte)2, 340f, 5f)),
                    Records.Vor(4, "IBEJ", "IBEJ LOC", Bgl.Record(0x14, (byte)16, (byte)1, 160f, 5f))),
                Bgl.General(0x17, 1, Records.Ndb("SE", "KSEA", "SEATTLE")),
                Bgl.General(0x22, 1, Records.Waypoint("HUMPP", "KSEA")),
                Bgl.General(0x25, 1, Records.TaxiSigns(47.445, -122.295, "A1")),
                Bgl.General(0x27, 1, Records.NameList("North America", "United States", "Washington", "Seattle", "Seattle Tacoma", "KSEA"))
            };
        }

        [Fact]
        public void DecompilesEveryAirportRecordToXml()
        {
            XElement airport = Files.Decompile(AirportFile()).Element("Airport");

            // Coordinates come back with the error of the BGL encoding, so 47.449 reads as
            // 47.4489999935031. The altitude keeps three decimals because FSAltitude rounds metres
            // to three places. Record 0x3C gives trafficScalar 0.25.
            Assert.Equal("region=North America country=United States state=Washington city=Seattle name=Seattle Tacoma " +
                "lat=47.4489999935031 lon=-122.309000194073 alt=131.978M trafficScalar=0.25 airportTestRadius=5000.0M ident=KSEA", Files.Attributes(airport));
            Assert.Equal("lat=47.4489999935031 lon=-122.309000194073 alt=131.978M", Files.Attributes(airport.Element("Tower")));
            Assert.Equal("{d335355e-0a82-43e6-9dca-897f8c965168}", (string)airport.Element("Tower").Element("SceneryObject").Element("LibraryObject").Attribute("name"));
            Assert.Equal(new[] { "type=100 availability=YES", "type=JETA availability=PRIOR_REQUEST" },
                airport.Element("Services").Elements("Fuel").Select(Files.Attributes));
            // 0x0FFF sets the low twelve bits of the delete record, one of which gives
            // deleteAllJetways.
            Assert.Equal("TRUE", (string)airport.Element("DeleteAirport").Attribute("deleteAllJetways"));

            XElement runway = airport.Element("Runway");
            Assert.Equal("lat=47.4500001221895 lon=-122.300000041723 alt=130.0M surface=ASPHALT heading=340 length=3000.0M width=45.0M " +
                "number=34 designator=RIGHT patternAltitude=300.0M primaryTakeoff=NO primaryLanding=NO primaryPattern=LEFT " +
                "secondaryTakeoff=NO secondaryLanding=NO secondaryPattern=LEFT", Files.Attributes(runway));
            Assert.Equal("TRUE TRUE FALSE", string.Join(" ", new[] { "edges", "threshold", "fixedDistance" }.Select(a => (string)runway.Element("Markings").Attribute(a))));
            Assert.Equal("center=HIGH edge=MEDIUM centerRed=TRUE", Files.Attributes(runway.Element("Lights")));
            // These records have no end field, so the id sets it: 0x05 and 0x09 give PRIMARY and
            // 0x08 gives SECONDARY. Surface 4 gives ASPHALT, 1 gives GRASS and 2 gives WATER.
            Assert.Equal("end=PRIMARY length=150.0M width=45.0M surface=ASPHALT", Files.Attributes(runway.Element("OffsetThreshold")));
            Assert.Equal("end=SECONDARY length=60.0M width=50.0M surface=GRASS", Files.Attributes(runway.Element("BlastPad")));
            Assert.Equal("end=PRIMARY length=90.0M width=45.0M surface=WATER", Files.Attributes(runway.Element("Overrun")));
            // The 0x0F flags byte holds 7 in its low bits for ALSF2 and sets bits 5 and 6, the two
            // TRUE flags; the second byte, 2, is the strobe count.
            Assert.Equal("end=PRIMARY system=ALSF2 strobes=2 reil=TRUE touchdown=FALSE endLights=TRUE", Files.Attributes(runway.Element("ApproachLights")));
            Assert.Equal("end=PRIMARY side=LEFT type=PAPI4 biasX=12.0M biasZ=300.0M spacing=9.0M pitch=3.0", Files.Attributes(runway.Element("Vasi")));
            Assert.Equal(new[] { "ISEA PRIMARY", "IBEJ SECONDARY" }, runway.Elements("Ils").Select(i => i.Attribute("ident").Value + " " + i.Attribute("end").Value));

            // The Substring drops the helipad's position attributes. Flags 1 | 1 << 5 give type H
            // and closed TRUE.
            Assert.Equal("surface=ASPHALT heading=90 length=20.0M width=21.0M type=H closed=TRUE transparent=FALSE",
                Files.Attributes(airport.Element("Helipad")).Substring(Files.Attributes(airport.Element("Helipad")).IndexOf("surface")));
            // The second byte, 2 | 1 << 4, carries both designator RIGHT and type RUNWAY, and
            // 130000 thousandths give 130.0M.
            Assert.Equal("type=RUNWAY lat=47.4299998953938 lon=-122.301000058651 alt=130.0M heading=340 number=34 designator=RIGHT", Files.Attributes(airport.Element("Start")));
            // Type 6 is TOWER, and 119900000 Hz is written as 119.9000 MHz.
            Assert.Equal("frequency=119.9000 type=TOWER name=SEATTLE TOWER", Files.Attributes(airport.Element("Com")));
            XElement apron = airport.Element("Aprons").Element("Apron");
            Assert.Equal("surface=ASPHALT drawSurface=TRUE drawDetail=FALSE", Files.Attributes(apron));
            Assert.Equal(3, apron.Elements("Vertex").Count());
            Assert.Equal(3, airport.Element("ApronEdgeLights").Element("EdgeLights").Elements("Vertex").Count());
            // Type and orientation bytes of 1, 0 give NORMAL FORWARD, and 2, 1 give HOLD_SHORT
            // REVERSE; the index follows record order.
            Assert.Equal(new[] { "0 NORMAL FORWARD", "1 HOLD_SHORT REVERSE" },
                airport.Elements("TaxiwayPoint").Select(p => p.Attribute("index").Value + " " + p.Attribute("type").Value + " " + p.Attribute("orientation").Value));
            // The first parking packs 12 | 2 << 6 | 8 << 8 | 5 << 12, which gives GATE_A, pushback
            // RIGHT, type 8 and number 5. BitMath reads that four-bit 8 as signed -8, GATE_SMALL.
            // The second, 37 | 2 << 8 | 7 << 12, gives GATE_Z, RAMP_GA_SMALL and number 7; with no
            // pushback bits it is NONE and has no airline codes.
            Assert.Equal(new[] { "GATE_SMALL GATE_A 5 RIGHT ASA", "RAMP_GA_SMALL GATE_Z 7 NONE " },
                airport.Elements("TaxiwayParking").Select(p => p.Attribute("type").Value + " " + p.Attribute("name").Value + " " + p.Attribute("number").Value + " " + p.Attribute("pushBack").Value + " " + (string)p.Attribute("airlineCodes")));
            Assert.Equal("1", (string)airport.Elements("TaxiwayParking").First().Attribute("teeOffset1"));
            Assert.Equal(new[] { "A", "B1" }, airport.Elements("TaxiName").Select(n => n.Attribute("name").Value));
            // Flags 1 | 2 << 2 set centerLine and put 2 in a two-bit field that BitMath reads as
            // -2, TaxiPathLine.DASHED.
            Assert.Equal("type=RUNWAY start=0 end=1 width=23.0M weightLimit=100000 surface=ASPHALT number=01 designator=NONE centerLine=TRUE leftEdge=DASHED",
                Files.Attributes(airport.Element("TaxiwayPath")));

            XElement approach = airport.Element("Approach");
            // The fix dword holds SEA from bit 5 up with fix type 2, VOR, below it, the packed
            // form FSIdent reads. The region dword puts KSEA from bit 11 and K1 low, and only K1
            // is written. Flags 8 | 2 << 4 give VORDME and RIGHT.
            Assert.Equal("type=VORDME runway=34 designator=RIGHT suffix=A gpsOverlay=FALSE fixType=VOR fixRegion=K1 fixIdent=SEA altitude=600.0M heading=340 missedAltitude=900.0M", Files.Attributes(approach));
            Assert.Equal("CF34R", (string)approach.Element("ApproachLegs").Element("Leg").Attribute("fixIdent"));
            Assert.Equal("MAP34", (string)approach.Element("MissedApproachLegs").Element("Leg").Attribute("fixIdent"));
            XElement transition = approach.Element("Transition");
            // The same packing with fix type 4 gives TERMINAL_NDB.
            Assert.Equal("transitionType=FULL fixType=TERMINAL_NDB fixRegion=K1 fixIdent=HUMPP altitude=1200.0M", Files.Attributes(transition));
            Assert.Equal("10", (string)transition.Element("TransitionLegs").Element("Leg").Attribute("magneticCourse"));

            Assert.Equal(2, airport.Element("BlastFence").Elements("Vertex").Count());
            Assert.Equal("{11111111-2222-3333-4444-555555555555}", (string)airport.Element("BoundaryFence").Attribute("profile"));
            Assert.Equal("gateName=E_PARKING parkingNumber=12", Files.Attributes(airport.Element("Jetway")));
            Assert.NotNull(airport.Element("Jetway").Element("SceneryObject").Element("LibraryObject"));
            Assert.Equal("HUMPP", (string)airport.Element("Waypoint").Attribute("waypointIdent"));
            Assert.Equal("SE", (string)airport.Element("Ndb").Attribute("ident"));
            Assert.Equal("label=A1 heading=90", "label=" + (string)airport.Element("TaxiwaySign").Attribute("label") + " heading=" + (string)airport.Element("TaxiwaySign").Attribute("heading"));
        }

        [Fact]
        public void ReadsFs9AirportRecordsWithoutTrafficScalar()
        {
            // Record id 0x03 is the FS9 form and has no traffic scalar, so 0.7 is expected
            // instead.
            XElement airport = Files.Decompile(Bgl.General(0x03, 1, Records.Airport(0x03, "KBFI", 47.53, -122.3, 5f, Bgl.Record(0x19, "Boeing Field")))).Element("Airport");

            Assert.Equal("Boeing Field", (string)airport.Attribute("name"));
            Assert.Equal("0.7", (string)airport.Attribute("trafficScalar"));
        }

        [Fact]
        public void KeepsARunwaySubRecordItDoesNotKnow()
        {
            string bgl = Bgl.Write(Path.Combine(Files.NewFolder(), "unknown.bgl"),
                Bgl.General(0x03, 1, Records.Airport(0x3C, "KSEA", 47.4, -122.3, 0, Records.Runway("", "", Bgl.Record(0x77, 1234)))));
            SceneryFile file = new SceneryFile(bgl, FileType.BGL);
            file.Decompile(DecompileType.Full);

            SceneryBase unknown = Assert.Single(file.Items[0].List(SceneryObjectType.Runway)[0].List(SceneryObjectType.Unknown));
            // Ten bytes: the id word, the size dword and the four-byte 1234, kept byte for byte in
            // RawData.
            Assert.Equal(10, unknown.RecordSize);
            Assert.Equal(Bgl.Record(0x77, 1234), unknown.RawData);
        }

        [Fact]
        public void RejectsAnAirportSubRecordThatRunsPastItsRecord()
        {
            byte[] airport = Records.Airport(0x3C, "KSEA", 47.4, -122.3, 0, Bgl.Record(0x19, "Seattle"));
            // Byte 58 is the size dword of the name sub-record, as the expected log line shows,
            // and 999 runs past the airport record.
            BitConverter.GetBytes(999).CopyTo(airport, 58);
            string bgl = Bgl.Write(Path.Combine(Files.NewFolder(), "oversize.bgl"), Bgl.General(0x03, 1, airport));

            SceneryFile file = new SceneryFile(bgl, FileType.BGL);
            string log = file.Bgl2Xml(bgl + ".xml");

            Assert.Contains("Invalid size 999 for ID Name found in airport record", log);
            // The whole airport is dropped, not kept in part.
            Assert.Empty(file.Items);
        }

        [Fact]
        public void WritesATaxiSignLabelWithArrowsAndKeepsTheLabel()
        {
            string folder = Files.NewFolder();
            string bgl = Bgl.Write(Path.Combine(folder, "sign.bgl"),
                Bgl.General(0x03, 1, FullAirport()),
                Bgl.General(0x25, 1, Records.TaxiSigns(47.445, -122.295, "l<A>")));
            SceneryFile file = new SceneryFile(bgl, FileType.BGL);

            file.Bgl2Xml(Path.Combine(folder, "sign.xml"));

            Assert.Equal("l<A>", (string)XDocument.Load(Path.Combine(folder, "sign.xml")).Root.Element("Airport").Element("TaxiwaySign").Attribute("label"));
            Assert.Equal("l<A>", ((TaxiwaySign)Assert.Single(file.Items[0].List(SceneryObjectType.TaxiwaySigns)[0].Items)).Label);
        }
    }
}
