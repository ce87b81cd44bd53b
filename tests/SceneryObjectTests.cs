using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using Xunit;

namespace Tests
{
    public class SceneryObjectTests
    {
        internal static readonly Guid Instance = new Guid("aaaaaaaa-bbbb-cccc-dddd-eeeeeeeeeeee");

        /// <summary>Generic building data of the given roof type: scale, id, size, type, then the sizes and textures.</summary>
        static byte[] building(int roofType)
        {
            short[] words = new short[40];
            words[0] = (short)roofType;
            words[1] = 20;
            words[2] = 30;
            // Words after the first three are set to their own index, so each field read from them
            // has a distinct value.
            for (int i = 3; i < words.Length; i++) words[i] = (short)i;
            // The scale 0.5 here comes back as scale="0.5" on every GenericBuilding.
            byte[] data = Bgl.Bytes(0.5f, (short)0, (short)0);
            foreach (short word in words) data = Bgl.Bytes(data, word);
            return data;
        }

        /// <summary>Attached object block after a library object record: id, size, then the data AttachedObject reads.</summary>
        internal static byte[] Attached(int randomness, int objectId, byte[] objectData)
        {
            // Body: probability 0.25, instance GUID, attach-point name NUL-padded to 64 bytes, the
            // object id (11 yields a LibraryObject and 13 an Effect in these tests), then that
            // object's data.
            byte[] data = Bgl.Bytes(0.25f, Instance.ToByteArray(), "attachpt_light".PadRight(64, '\0'), (short)objectId, objectData);
            // The randomness word decides the RandomAttach element: 1 yields PURE_RANDOM with the
            // 0.25 probability, 0 yields none.
            return Bgl.Bytes((short)0x1000, (short)0, (short)randomness, (short)(data.Length + 4), data);
        }

        internal static byte[] Bridge()
        {
            byte[] body = Bgl.Bytes(Bgl.Longitude(-122.5), Bgl.Latitude(47.5), 0, (short)0, (short)0, (short)0, (short)0, (short)2, (short)0,
                Instance.ToByteArray(), Records.Library.ToByteArray(), Guid.Empty.ToByteArray(),
                Bgl.Longitude(-122.5), Bgl.Latitude(47.5), 20000, Bgl.Longitude(-122.49), Bgl.Latitude(47.5), 21000,
                12f, 0.75f, (byte)2, (byte)1, (short)2,
                Records.Library.ToByteArray(),
                Bgl.Longitude(-122.5), Bgl.Latitude(47.5), 25000, Bgl.Longitude(-122.49), Bgl.Latitude(47.5), 26000);
            // Record header: type 18 and a size that counts the body plus these two 2-byte words.
            return Bgl.Bytes((short)18, (short)(body.Length + 4), body);
        }

        internal static byte[] Effect(string name, string parameters)
        {
            // Name NUL-padded to a fixed 80 bytes, parameters NUL-terminated.
            return Bgl.Bytes(name.PadRight(80, '\0'), parameters + "\0");
        }

        internal static Bgl.Section SceneryObjects(params byte[][] more)
        {
            // Fuel trigger: type word 0 and height 2, then the fuel data and a vertex at -5, 5,
            // read back as triggerHeight=2.0M and biasX=-5.0M biasZ=5.0M.
            byte[] fuel = Bgl.Bytes((ushort)0, 2f, (uint)(3 << 4), 1, -5f, 5f);
            // Weather trigger: type word 1 and height 3, then kind 1 (read back as RIDGE_LIFT),
            // heading 90 and scalar 0.5.
            byte[] weather = Bgl.Bytes((ushort)1, 3f, (short)1, 90f, 0.5f, 1, -5f, 5f);
            byte[][] records =
            {
                Bgl.Bytes(Records.LibraryObject(47.1, -122.1), Attached(1, 11, Bgl.Bytes(Records.Library.ToByteArray(), 2f))),
                Records.SceneryObject(10, 47.2, -122.2, building(4)),
                Records.SceneryObject(10, 47.2, -122.2, building(6)),
                Records.SceneryObject(10, 47.2, -122.2, building(7)),
                Records.SceneryObject(10, 47.2, -122.2, building(8)),
                Records.SceneryObject(10, 47.2, -122.2, building(9)),
                Records.SceneryObject(10, 47.2, -122.2, building(10)),
                Records.SceneryObject(13, 47.3, -122.3, Effect("fx_beacon", "COLOR=1")),
                Records.SceneryObject(17, 47.3, -122.3, Bgl.Bytes((short)504, (short)0)),
                Records.SceneryObject(12, 47.3, -122.3, Bgl.Bytes(6f, 3f, (byte)10, (byte)20, (byte)30, (byte)0, (byte)40, (byte)50, (byte)60, (byte)0, (short)1)),
                Records.SceneryObject(16, 47.4, -122.4, fuel),
                Records.SceneryObject(16, 47.4, -122.4, weather),
                Bridge(),
            };
            // The declared count matches the records given; the reader trusts this count, as
            // LogsAnUnknownRecordItCannotRead shows by declaring one too many.
            return Bgl.General(0x25, records.Length + more.Length, records.Concat(more).ToArray());
        }

        [Fact]
        public void DecompilesSceneryObjectsToXml()
        {
            XElement[] objects = Files.Decompile(SceneryObjects()).Elements("SceneryObject").ToArray();

            Assert.Equal(12, objects.Length);
            // The long decimals are the encoded latitude and longitude read back, not the 47.1 and
            // -122.1 passed in.
            Assert.Equal("lat=47.1000000089407 lon=-122.099999785423 alt=10.0M altitudeIsAgl=TRUE pitch=0 bank=0 heading=90 imageComplexity=NORMAL", Files.Attributes(objects[0]));
            Assert.Equal("name={d335355e-0a82-43e6-9dca-897f8c965168} scale=1.50", Files.Attributes(objects[0].Element("LibraryObject")));
            XElement attached = objects[0].Element("AttachedObject");
            Assert.Equal("attachpointName=attachpt_light instanceId={aaaaaaaa-bbbb-cccc-dddd-eeeeeeeeeeee}", Files.Attributes(attached));
            Assert.Equal("randomness=PURE_RANDOM probability=0.25", Files.Attributes(attached.Element("RandomAttach")));
            Assert.Equal("2.00", (string)attached.Element("LibraryObject").Attribute("scale"));
            // Roof types 4, 6, 7, 8, 9 and 10 map in order to these elements; the pyramidal and
            // multi-sided ones carry no roofType, hence the trailing space.
            Assert.Equal(new[] { "RectangularBuilding FLAT", "RectangularBuilding RIDGE", "RectangularBuilding PEAKED", "RectangularBuilding SLANT", "PyramidalBuilding ", "MultiSidedBuilding " },
                objects.Skip(1).Take(6).Select(o => o.Element("GenericBuilding").Elements().Single()).Select(b => b.Name.LocalName + " " + (string)b.Attribute("roofType")));
            Assert.All(objects.Skip(1).Take(6), o => Assert.Equal("0.5", (string)o.Element("GenericBuilding").Attribute("scale")));
            Assert.Equal("effectName=fx_beacon effectParams=COLOR=1", Files.Attributes(objects[7].Element("Effect")));
            Assert.Equal("type=MILITARY baseType=AIRPORT", Files.Attributes(objects[8].Element("Beacon")));
            XElement windsock = objects[9].Element("Windsock");
            Assert.Equal("poleHeight=6.0M sockLength=3.0M lighted=TRUE", Files.Attributes(windsock));
            // The second colour block, bytes 40, 50, 60, comes out as blue, green, red.
            Assert.Equal("red=60 green=50 blue=40", Files.Attributes(windsock.Element("SockColor")));
            Assert.Equal("type=REFUEL_REPAIR triggerHeight=2.0M", Files.Attributes(objects[10].Element("Trigger")));
            Assert.Equal("type=100 availability=YES", Files.Attributes(objects[10].Element("Trigger").Element("Fuel")));
            Assert.Equal("type=WEATHER triggerHeight=3.0M", Files.Attributes(objects[11].Element("Trigger")));
            Assert.Equal("type=RIDGE_LIFT heading=90 scalar=0.5", Files.Attributes(objects[11].Element("Trigger").Element("TriggerWeatherData")));
            Assert.Equal("biasX=-5.0M biasZ=5.0M", Files.Attributes(objects[11].Element("Trigger").Element("Vertex")));
        }

        [Fact]
        public void ReadsLibraryObjectsWithAndWithoutAnAttachedEffect()
        {
            // Two library objects: the first has an effect attached with randomness 0, the second
            // has nothing attached.
            XElement[] objects = Files.Decompile(Bgl.General(0x25, 2,
                Bgl.Bytes(Records.LibraryObject(47.1, -122.1), Attached(0, 13, Effect("fx_smoke", ""))),
                Records.LibraryObject(47.1, -122.1))).Elements("SceneryObject").ToArray();

            Assert.Null(objects[1].Element("AttachedObject"));
            XElement attached = objects[0].Element("AttachedObject");
            // Randomness 0 yields no RandomAttach element.
            Assert.Null(attached.Element("RandomAttach"));
            Assert.Equal("fx_smoke", (string)attached.Element("Effect").Attribute("effectName"));
        }

        [Fact]
        public void PlacesAnFs9SignGroupInTheAirportThatHoldsIt()
        {
            // Two zero floats, a heading word of 32768 (half of 65536, read back as 180 of 360
            // degrees), two bytes, then the label B2 padded to four bytes.
            byte[] sign = Bgl.Bytes(0f, 0f, (ushort)32768, (byte)1, (byte)2, "B2\0\0");
            byte[] body = Bgl.Bytes(Bgl.Longitude(-122.295), Bgl.Latitude(47.445), 0, (short)0, (short)0, (short)0, (short)0, (short)2, (short)0, 1, sign);
            // An FS9 group record: type 5 and a size counting the body and the 4-byte header.
            byte[] group = Bgl.Bytes((short)5, (short)(body.Length + 4), body);
            // The group's position, -122.295 / 47.445, lies between this record's two points,
            // -122.300 / 47.440 and -122.290 / 47.450, which is what places the sign inside KSEA.
            byte[] points = Bgl.Record(0x1A, (short)2,
                Bgl.Bytes((byte)1, (byte)0, (short)0, Bgl.Longitude(-122.300), Bgl.Latitude(47.440)),
                Bgl.Bytes((byte)1, (byte)0, (short)0, Bgl.Longitude(-122.290), Bgl.Latitude(47.450)));

            // Airport and sign group sit in separate sections, yet the sign must end up as a child
            // of the Airport element.
            XElement root = Files.Decompile(Bgl.General(0x03, 1, Records.Airport(0x3C, "KSEA", 47.449, -122.309, 0, points)), Bgl.General(0x25, 1, group));

            // Coordinates print as degrees and decimal minutes: 47.445 is 47° plus 0.445 × 60 =
            // 26.7'.
            Assert.Equal("lat=N47 26.700009 lon=W122 17.699997 heading=180 label=B2 size=SIZE1 justification=RIGHT",
                Files.Attributes(root.Element("Airport").Element("TaxiwaySign")));
        }
    
        [Fact]
        public void TakesRecordsOfASectionItCannotNameAsUnknownObjects()
        {
            // The first section's type has no known name, so its record is extracted as an unknown
            // object; the NDB section after it must still be read.
            string bgl = Bgl.Write(Path.Combine(Files.NewFolder(), "unknown.bgl"),
                Bgl.General(0x2F, 1, Bgl.Record(0x2F, 1, 2, 3)),
                Bgl.General(0x17, 1, Records.Ndb("BF", "", "BOEING")));
            SceneryFile file = new SceneryFile(bgl, FileType.BGL);
            System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
            file.LogEntry += (sender, e) => log.Add(e.Message);

            file.Decompile(DecompileType.Full);

            // The unknown object is only logged; Items holds just the NDB.
            Assert.Contains("Unknown Object Extracted", log);
            Assert.Equal(SceneryObjectType.Ndb, Assert.Single(file.Items).Type);
        }

        [Fact]
        public void LogsAnUnknownRecordItCannotRead()
        {
            // The unknown section declares two records but holds only one, so reading the second
            // runs past its data.
            string bgl = Bgl.Write(Path.Combine(Files.NewFolder(), "short.bgl"),
                Bgl.General(0x17, 1, Records.Ndb("BF", "", "BOEING")),
                Bgl.General(0x2F, 2, Bgl.Record(0x2F, 1, 2, 3)));
            SceneryFile file = new SceneryFile(bgl, FileType.BGL);
            System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
            file.LogEntry += (sender, e) => log.Add(e.Message);

            file.Decompile(DecompileType.Full);

            Assert.Contains("Unknown Object Extracted", log);
            Assert.Contains(log, message => message.StartsWith("Unknown Object at ") && message.Contains(" not extracted: "));
            Assert.Equal(SceneryObjectType.Ndb, Assert.Single(file.Items).Type);
        }

        [Fact]
        public void ADisposedFileLogsNoErrorOfTheNextFile()
        {
            string folder = Files.NewFolder();
            SceneryFile first = new SceneryFile(Bgl.Write(Path.Combine(folder, "first.bgl"), Bgl.General(0x17, 1, Records.Ndb("BF", "", "BOEING"))), FileType.BGL);
            System.Collections.Generic.List<string> firstLog = new System.Collections.Generic.List<string>();
            first.LogEntry += (sender, e) => firstLog.Add(e.Message);
            first.Decompile(DecompileType.Full);
            first.Dispose();
            // an unknown record whose size runs past the end of the file
            SceneryFile next = new SceneryFile(Bgl.Write(Path.Combine(folder, "next.bgl"),
                Bgl.General(0x17, 1, Records.Ndb("BF", "", "BOEING")), Bgl.General(0x2F, 1, Bgl.Bytes((short)0x2F, 5000, 1, 2))), FileType.BGL);
            System.Collections.Generic.List<string> nextLog = new System.Collections.Generic.List<string>();
            next.LogEntry += (sender, e) => nextLog.Add(e.Message);

            next.Decompile(DecompileType.Full);

            // The out-of-range error reaches the second file's own log and never the disposed
            // file's.
            Assert.Contains(nextLog, message => message.Contains("lies outside"));
            Assert.DoesNotContain(firstLog, message => message.Contains("lies outside"));
        }
    }
}
