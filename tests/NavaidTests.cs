using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using Xunit;

namespace Tests
{
    public class NavaidTests
    {
        static byte[] boundary(params byte[][] points)
        {
            // The bounding box runs from -122.5/47.3 to -122.1/47.7, with altitudes 0 and 3048000
            // expected back as 0.0M and 3048.0M. A name sub-record follows, then a point list
            // whose short count is the number of points passed.
            return Bgl.Record(0x20, (byte)4, (byte)(2 | 2 << 4), Bgl.Longitude(-122.5), Bgl.Latitude(47.3), 0,
                Bgl.Longitude(-122.1), Bgl.Latitude(47.7), 3048000,
                Bgl.Record(0x19, "Seattle Class C"), Bgl.Record(0x21, (short)points.Length, Bgl.Bytes(points)));
        }

        static byte[] point(int type, int index, int first, int second)
        {
            // Each point is six bytes: type, index, then two ints, which are longitude and
            // latitude for most points.
            return Bgl.Bytes((byte)type, (byte)index, first, second);
        }

        static byte[] model()
        {
            // Chunks are a tag, an int length, then content: "hangar01\0" is 9 bytes, the six
            // floats are 24, and the padded texture name is 64.
            byte[] chunks = Bgl.Bytes("MDLX", "MDLN", 9, "hangar01\0", "BBOX", 24, -10f, -5f, 0f, 10f, 5f, 8f, "TEXT", 64, "hangar.dds".PadRight(64, '\0'));
            byte[] mdl = Bgl.Bytes("RIFF", chunks.Length, chunks);
            // The model bytes begin 24 bytes in, after the 16-byte library GUID and the two ints.
            return Bgl.Bytes(Records.Library.ToByteArray(), 24, mdl.Length, mdl);
        }

        /// <summary>
        /// The sections are, in file order: two VORs (SEA with a DME sub-record, and IXYZ with 0x14
        /// localizer and 0x15 glide-slope sub-records), an NDB, a marker, a waypoint with one
        /// route, the indexed boundary and geopol sections, an exclusion rectangle and model data.
        /// </summary>
        internal static Bgl.Section[] NavaidFile()
        {
            // The route's next and previous fixes OR 2 into the five low bits left free by Ident's
            // shift, and both are expected as waypointType=VOR. The circle point's second int
            // carries the bits of 9260f, which read back as radius=9260.
            return new Bgl.Section[]
            {
                Bgl.General(0x13, 2,
                    Records.Vor(3, "SEA", "SEATTLE", Bgl.Record(0x16, (short)0, Bgl.Longitude(-122.31), Bgl.Latitude(47.43), 130000, 50000f)),
                    Records.Vor(4, "IXYZ", "IXYZ LOC",
                        Bgl.Record(0x14, (byte)16, (byte)0, 160f, 4.5f),
                        Bgl.Record(0x15, (short)0, Bgl.Longitude(-122.32), Bgl.Latitude(47.44), 140000, 18520f, 3f))),
                Bgl.General(0x17, 1, Records.Ndb("BF", "", "BOEING")),
                Bgl.General(0x18, 1, Bgl.Record(0x18, (byte)128, (byte)2, Bgl.Longitude(-122.28), Bgl.Latitude(47.38), 100000, Bgl.Ident("OM", 5), (short)839, (short)0)),
                Bgl.General(0x22, 1, Records.Waypoint("ALPSE", "",
                    Bgl.Bytes((byte)1, "V495\0\0\0\0", (uint)(Bgl.Ident("SEA", 5) | 2), Bgl.Ident("K1", 0), 1500f,
                        (uint)(Bgl.Ident("HQM", 5) | 2), Bgl.Ident("K1", 0), 1800f))),
                Bgl.Indexed(0x20, boundary(point(1, 0, Bgl.Longitude(-122.5), Bgl.Latitude(47.3)), point(2, 1, Bgl.Longitude(-122.1), Bgl.Latitude(47.3)),
                    point(4, 2, Bgl.Longitude(-122.1), Bgl.Latitude(47.7)), point(3, 3, Bgl.Longitude(-122.3), Bgl.Latitude(47.5)),
                    point(6, 4, 0, BitConverter.ToInt32(BitConverter.GetBytes(9260f), 0)))),
                Bgl.Indexed(0x23, Bgl.Record(0x23, (ushort)(2 | 2 << 14), Bgl.Longitude(-122.5), Bgl.Latitude(47.3), Bgl.Longitude(-122.4), Bgl.Latitude(47.4),
                    Bgl.Longitude(-122.5), Bgl.Latitude(47.3), Bgl.Longitude(-122.4), Bgl.Latitude(47.4))),
                Bgl.General(0x2E, 1, Bgl.Bytes((ushort)(1 << 8 | 1 << 11), (short)0, Bgl.Longitude(-122.4), Bgl.Latitude(47.5), Bgl.Longitude(-122.3), Bgl.Latitude(47.4))),
                Bgl.General(0x2B, 1, model())
            };
        }

        [Fact]
        public void DecompilesNavaidsAndAreasToXml()
        {
            XElement root = Files.Decompile(NavaidFile());

            XElement vor = root.Element("Vor");
            // 130000 reads back as 130.0M and 110900000 as 110.900. The VOR's airport dword has no
            // region bits, and no region attribute is expected.
            Assert.Equal("dme=TRUE dmeOnly=FALSE lat=47.4299998953938 lon=-122.310000211 alt=130.0M type=HIGH frequency=110.900 range=30000.0M magvar=-18 ident=SEA name=SEATTLE", Files.Attributes(vor));
            Assert.Equal("50000.0M", (string)vor.Element("Dme").Attribute("range"));
            XElement ils = root.Element("Ils");
            Assert.Equal("IXYZ 160 4.5", ils.Attribute("ident").Value + " " + ils.Attribute("heading").Value + " " + ils.Attribute("width").Value);
            Assert.Equal("alt=140.0M pitch=3 range=18520.0M", Files.Attributes(ils.Element("GlideSlope")).Substring(Files.Attributes(ils.Element("GlideSlope")).IndexOf("alt")));
            Assert.Equal("lat=47.4999998509884 lon=-122.34999999404 alt=120.0M type=MH frequency=0350.00 range=20000.0M magvar=-18 region=K1 ident=BF name=BOEING", Files.Attributes(root.Element("Ndb")));
            // The marker's first byte, 128, comes back as the heading 128 × 360 / 255 =
            // 180.705882352941.
            Assert.Equal("region=K1 ident=OM lat=47.380000166595 lon=-122.280000150204 alt=100.0M type=OUTER heading=180.705882352941", Files.Attributes(root.Element("Marker")));

            XElement waypoint = root.Element("Waypoint");
            Assert.Equal("NAMED K1 ALPSE", waypoint.Attribute("waypointType").Value + " " + waypoint.Attribute("waypointRegion").Value + " " + waypoint.Attribute("waypointIdent").Value);
            XElement route = waypoint.Element("Route");
            Assert.Equal("routeType=VICTOR name=V495", Files.Attributes(route));
            Assert.Equal("waypointType=VOR waypointRegion=K1 waypointIdent=SEA altitudeMinimum=1500.0M", Files.Attributes(route.Element("Next")));
            Assert.Equal("waypointType=VOR waypointRegion=K1 waypointIdent=HQM altitudeMinimum=1800.0M", Files.Attributes(route.Element("Previous")));

            XElement boundary = root.Element("Boundary");
            Assert.Equal("type=CLASS_C name=Seattle Class C", Files.Attributes(boundary));
            // Point types 1, 2, 4, 3, 6 were written in that order, and the elements keep it. Arc
            // and Circle carry their index bytes, 2 and 4.
            Assert.Equal(new[] { "BoundaryStart", "Line", "Arc", "Origin", "Circle" }, boundary.Elements().Select(e => e.Name.LocalName));
            Assert.Equal("lat=N47 17.999996 lon=W122 29.999991 minimumAltitudeType=MSL altitudeMinimum=0.0M maximumAltitudeType=MSL altitudeMaximum=3048.0M", Files.Attributes(boundary.Element("BoundaryStart")));
            Assert.Equal("lat=N47 17.999996 lon=W122 05.999987", Files.Attributes(boundary.Element("Line")));
            Assert.Equal("type=CLOCKWISE index=2 lat=N47 42.000006 lon=W122 05.999987", Files.Attributes(boundary.Element("Arc")));
            Assert.Equal("lat=N47 29.999991 lon=W122 18.000003", Files.Attributes(boundary.Element("Origin")));
            Assert.Equal("index=4 radius=9260 minimumAltitudeType=MSL altitudeMinimum=0.0M maximumAltitudeType=MSL altitudeMaximum=3048.0M", Files.Attributes(boundary.Element("Circle")));

            XElement geopol = root.Element("Geopol");
            Assert.Equal("BOUNDARY", (string)geopol.Attribute("type"));
            // The flag word holds 2 in its low bits, matching the two vertices. The record writes
            // the same two coordinate pairs twice, and the vertices come back as these values.
            Assert.Equal(new[] { "47.2999999299645 -122.499999850988", "47.4000000581145 -122.399999946356" },
                geopol.Elements("Vertex").Select(v => v.Attribute("lat").Value + " " + v.Attribute("lon").Value));
            XElement exclusion = root.Element("ExclusionRectangle");
            // Bits 8 and 11 of the flag word are set, and two of the three exclude flags are
            // expected TRUE. The latitudes were written 47.5 first, then 47.4.
            Assert.Equal("47.4000000581145 47.4999998509884 TRUE TRUE FALSE", string.Join(" ",
                new[] { "latitudeMinimum", "latitudeMaximum", "excludeBeaconObjects", "excludeLibraryObjects", "excludeAllObjects" }.Select(a => exclusion.Attribute(a).Value)));
            Assert.Equal("sourceFile=d335355e-0a82-43e6-9dca-897f8c965168 fileOffset=0", Files.Attributes(root.Element("ModelData")));
        }

        [Fact]
        public void DecodesIdentsRegionsFrequenciesAndAltitudes()
        {
            XElement root = Files.Decompile(
                Bgl.General(0x13, 1, Bgl.Record(0x13, (byte)2, (byte)0x30, Bgl.Longitude(-122), Bgl.Latitude(47), 1234567,
                    113850000, 1000f, 0f, Bgl.Ident("ZZ9", 5), Bgl.Ident("UU", 0), Bgl.Record(0x19, "FAR"))),
                Bgl.General(0x17, 1, Bgl.Record(0x17, (short)3, 415500, Bgl.Longitude(-122), Bgl.Latitude(47), -5000, 0f, 0f,
                    Bgl.Ident("A", 5), Bgl.Ident("KSEA", 11) | Bgl.Ident("PA", 0), Bgl.Record(0x19, "ALPHA"))),
                Bgl.General(0x22, 1, Records.Waypoint("ZZZZZ", "")),
                Bgl.General(0x28, 1, new byte[12]));

            Assert.Equal("ZZ9 UU 113.850 1234.567M", string.Join(" ", new[] { "ident", "region", "frequency", "alt" }.Select(a => root.Element("Vor").Attribute(a).Value)));
            Assert.Equal("A PA 0415.50 -5.0M", string.Join(" ", new[] { "ident", "region", "frequency", "alt" }.Select(a => root.Element("Ndb").Attribute(a).Value)));
            // ZZZZZ is 37 × (38^4 + 38^3 + 38^2 + 38 + 1) = 79,235,167. Shifted 5 bits this is
            // 2,535,525,344, above int.MaxValue, so the top bit of the ident dword is set.
            Assert.Equal("ZZZZZ", (string)root.Element("Waypoint").Attribute("waypointIdent"));
        }

        [Fact]
        public void ReadsTheNavFlagOfAVor()
        {
            SceneryFile file = new SceneryFile(Bgl.Write(Path.Combine(Files.NewFolder(), "vor.bgl"), NavaidFile()[0]), FileType.BGL);
            file.Decompile(DecompileType.Full);

            Assert.True(((WelnoVex.Flightsim.Scenery.SceneryObject.Vor)file.Items.First(i => i.Type == SceneryObjectType.Vor)).Nav);
        }

        [Fact]
        public void ReportsARecordThatRunsPastTheEnd()
        {
            byte[] marker = Bgl.Record(0x18, (byte)0, (byte)0, 0, 0, 0, Bgl.Ident("MM", 5), (short)0, (short)0);
            // Overwrites the record's 4-byte size, which follows the 2-byte id, with 5000, well
            // past the end of the file.
            BitConverter.GetBytes(5000).CopyTo(marker, 2);
            string bgl = Bgl.Write(Path.Combine(Files.NewFolder(), "past.bgl"),
                Bgl.General(0x17, 1, Records.Ndb("BF", "", "BOEING")),
                Bgl.General(0x18, 1, marker));

            SceneryFile file = new SceneryFile(bgl, FileType.BGL);
            string log = file.Bgl2Xml(bgl + ".xml");

            // The error comes back in the log string Bgl2Xml returns, with \r\n after the banner
            // line.
            Assert.Matches("=======Error Caught========\r\n.* with size 5000 lies outside the file", log);
        }
    }
}
