using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord;
using Xunit;

namespace Tests
{
    public class RoundTripTests
    {
        /// <summary>
        /// The schema is looked up next to the assembly that holds SceneryFile; CodeBase is a URI,
        /// so it goes through Uri.LocalPath to become a file path before its directory is taken.
        /// </summary>
        static readonly string schema = Path.Combine(Path.GetDirectoryName(new Uri(typeof(SceneryFile).Assembly.CodeBase).LocalPath), "bglcomp.xsd");

        static string format(string xml)
        {
            // Both sides of every comparison go through the same formatter, so only content, not
            // layout, can make them differ.
            return new WelnoVex.General.XMLFormat().Format(xml, 3);
        }

        static SceneryFile decompileAll(string folder, params Bgl.Section[] more)
        {
            // Writes all.bgl from the airport, navaid and scenery-object sections plus any extra
            // ones; Bgl2Xml then writes all.xml in the same folder, and the returned file keeps
            // the decoded items that callers read through Items and Code.
            string bgl = Bgl.Write(Path.Combine(folder, "all.bgl"),
                AirportTests.AirportFile().Concat(NavaidTests.NavaidFile()).Concat(new[] { SceneryObjectTests.SceneryObjects() }).Concat(more).ToArray());
            SceneryFile file = new SceneryFile(bgl, FileType.BGL);
            file.Bgl2Xml(Path.Combine(folder, "all.xml"));
            return file;
        }

        [Fact]
        public void LoadsTheXmlItWroteBackToTheSameTree()
        {
            string folder = Files.NewFolder();
            string first = decompileAll(folder).Code(FSVersion.FSX, FileType.XML);

            SceneryFile loaded = new SceneryFile(Path.Combine(folder, "all.xml"), FileType.XML);
            // The items come from DecodeXmlFile, which validates against the schema as it loads.
            loaded.DecodeXmlFile(Path.Combine(folder, "all.xml"), schema);

            Assert.Equal(format(first), format(loaded.Code(FSVersion.FSX, FileType.XML)));
            // Keeps the comparison from passing on an empty or partial tree: the bridge record
            // from SceneryObjectTests must reach the XML.
            Assert.Contains("<ExtrusionBridge", first);
            // Saving the reloaded tree as again.xml must give text identical to all.xml, so
            // writing is stable across a load.
            string saved = loaded.SaveFSXML(loaded.Code(FSVersion.FSX, FileType.XML), folder + Path.DirectorySeparatorChar, "again", FileType.XML);
            Assert.Equal(File.ReadAllText(Path.Combine(folder, "all.xml")), File.ReadAllText(saved));
        }

        [Fact]
        public void SavesAZippedSdeFileThatLoadsBackToTheSameTree()
        {
            string folder = Files.NewFolder();
            // The extra airport's name holds an ampersand, so the SDE attributes must escape it.
            SceneryFile file = decompileAll(folder,
                Bgl.General(0x03, 1, Records.Airport(0x3C, "KXYZ", 47.5, -122.2, 10f, Bgl.Record(0x19, "X&Y Test Field"))));
            // In sdeName the ident and name are joined with " - ", and & becomes &amp; as XML
            // attributes require.
            Assert.Contains("sdeName=\"KXYZ - X&amp;Y Test Field\"", file.Items.OfType<Airport>().Single(a => a.Name.StartsWith("KXYZ")).DisplayText(PrintTextType.SDE));
            string sde = file.SaveFSXML(file.Code(FSVersion.FSX, FileType.SDE), folder + Path.DirectorySeparatorChar, "all", FileType.SDE);

            // The saved SDE is not plain XML text, so no literal <Airport tag appears in it.
            Assert.DoesNotContain("<Airport", File.ReadAllText(sde));
            SceneryFile loaded = new SceneryFile(sde, FileType.SDE);
            loaded.DecodeXmlFile(sde, schema);

            Assert.Equal(format(file.Code(FSVersion.FSX, FileType.XML)), format(loaded.Code(FSVersion.FSX, FileType.XML)));
            // Instance IDs are sorted so order does not matter; every one must survive the SDE
            // save and load.
            Assert.Equal(file.Items.Select(i => i.InstanceID).OrderBy(i => i), loaded.Items.Select(i => i.InstanceID).OrderBy(i => i));
        }

        [Fact]
        public void ReadsTheDecimalsItWroteWhateverTheCulture()
        {
            string folder = Files.NewFolder();
            decompileAll(folder);
            Chilkat.Xml file = new Chilkat.Xml();
            file.LoadXmlFile(Path.Combine(folder, "all.xml"));
            // Builds each top-level element of all.xml afresh through ObjectFactory and
            // concatenates their XML, so each call parses and prints numbers under the thread's
            // current culture.
            Func<string> load = () => string.Concat(Enumerable.Range(0, file.NumChildren).Select(i => file.GetChild(i))
                .Select(node => ObjectFactory.New(node.Tag, node.Tag, node, new SceneryFile()).Code(FSVersion.FSX, FileType.XML)));
            string invariant = load();

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as its decimal separator, so any parse or print that follows the
            // current culture would change the output, e.g. 47.5 printed as 47,5.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(invariant, load());
            }
            finally
            {
                // Restored in finally so later tests on this thread do not run under de-DE.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void DoesNotDecodeAnXmlFileTheSchemaRejects()
        {
            string xml = Path.Combine(Files.NewFolder(), "noversion.xml");
            // A lone Marker under FSData, which the schema is expected to reject.
            File.WriteAllText(xml, "<FSData><Marker lat=\"47.5\" lon=\"-122.3\" alt=\"0.0M\" type=\"OUTER\" heading=\"0\" ident=\"OM\"/></FSData>");
            SceneryFile file = new SceneryFile(xml, FileType.XML);
            // DecodeXmlFile shows its errors in a message box: close whatever it shows
            System.Collections.Generic.List<string> shown = new System.Collections.Generic.List<string>();
            // Every 100 ms the timer records and closes each open form; it runs through this
            // thread's message loop, so it relies on messages being pumped while DecodeXmlFile's
            // window is open.
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 };
            // OpenForms is copied with ToList because closing a form changes the collection being
            // walked.
            closer.Tick += (sender, e) => { foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) { shown.Add(form.GetType().Name); form.Close(); } };
            closer.Start();

            file.DecodeXmlFile(xml, schema);
            closer.Stop();

            // Exactly one form, of type MessageBoxForm, must have appeared.
            Assert.Equal(new[] { "MessageBoxForm" }, shown);
            // A rejected file leaves no items behind.
            Assert.Empty(file.Items);
        }

        /// <summary>
        /// Parses one element and builds its scenery object with a new, empty SceneryFile as
        /// parent; the tag serves as both type names.
        /// </summary>
        static SceneryBase read(string xml)
        {
            Chilkat.Xml node = new Chilkat.Xml();
            node.LoadXml(xml);
            return ObjectFactory.New(node.Tag, node.Tag, node, new SceneryFile());
        }

        [Fact]
        public void ReadsUnitsAndEnumerationsAndRejectsUnknownAttributes()
        {
            // Inputs use feet (F) and nautical miles (N) to exercise conversion: 100F × 0.3048 =
            // 30.48M, 10000F gives 3048.0M and 0.05N × 1852 = 92.6M; patternAltitude is already in
            // metres.
            SceneryBase runway34 = read("<Runway lat=\"47.5\" lon=\"-122.3\" alt=\"100F\" surface=\"CONCRETE\" heading=\"340\" length=\"10000F\" width=\"0.05N\" " +
                "number=\"34\" designator=\"LEFT\" patternAltitude=\"300M\" primaryTakeoff=\"YES\" primaryLanding=\"YES\" primaryPattern=\"RIGHT\" " +
                "secondaryTakeoff=\"YES\" secondaryLanding=\"YES\" secondaryPattern=\"LEFT\"/>");
            string runway = runway34.Code(FSVersion.FSX, FileType.XML);

            Assert.Contains("alt=\"30.48M\"", runway);
            Assert.Contains("length=\"3048.0M\"", runway);
            Assert.Contains("width=\"92.6M\"", runway);
            Assert.Contains("patternAltitude=\"300.0M\"", runway);
            Assert.Contains("surface=\"CONCRETE\"", runway);
            Assert.Contains("primaryPattern=\"RIGHT\"", runway);
            // The opposite end of 34 LEFT: 34 + 18 = 52, less 36 gives 16, and LEFT becomes R.
            Assert.Equal("16R", ((Runway)runway34).SecondaryRunwayID);
            // A compass-point number is reversed as well, NORTH to SOUTH.
            Assert.Equal("SOUTH", ((Runway)read("<Runway number=\"NORTH\"/>")).SecondaryRunwayID);
            // An approach with a hold leg (HM) checks that trueCourse and time are kept as given.
            string hold = read("<Approach type=\"GPS\" runway=\"34\" fixType=\"WAYPOINT\" fixRegion=\"K1\" fixIdent=\"HUMPP\" altitude=\"600M\" heading=\"340\" missedAltitude=\"900M\">" +
                "<ApproachLegs><Leg type=\"HM\" fixType=\"WAYPOINT\" fixRegion=\"K1\" fixIdent=\"HUMPP\" trueCourse=\"10\" time=\"1.5\"/></ApproachLegs></Approach>").Code(FSVersion.FSX, FileType.XML);
            Assert.Contains("trueCourse=\"10\"", hold);
            Assert.Contains("time=\"1.5\"", hold);
            // A value outside the surface enumeration throws ArgumentException.
            Assert.Throws<ArgumentException>(() => read("<Runway surface=\"PLASTIC\"/>"));
            // Assert.Throws matches the exact type, so an unknown attribute must raise a plain
            // Exception, not a subclass.
            Exception unknown = Assert.Throws<Exception>(() => read("<Helipad colour=\"RED\"/>"));
            Assert.Equal("Unknown attribute colour found", unknown.Message);
        }
    }
}
