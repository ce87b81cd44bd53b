/*
 * Tests that AirportScanner.Load scans the default and add-on scenery folders of a simulator
 * folder. It should list the airports found and build a tree of country, state, city and airport,
 * and a repeated Load should give the same result. They also check that a file holding only a name
 * list section yields no name records.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WelnoVex.Flightsim.Scenery.Scanners;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using Xunit;

namespace Tests
{
    public class AirportScannerTests
    {
        /// <summary>
        /// One BGL file per airport: an airport section whose record carries its name, plus a name
        /// list section that places it under region, country, state and city.
        /// </summary>
        static void writeAirportFile(string path, string icao, string name, string country, string state, string city)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            Bgl.Write(path,
                Bgl.General(0x03, 1, Records.Airport(0x3C, icao, 47.4, -122.3, 0, Bgl.Record(0x19, name))),
                Bgl.General(0x27, 1, Records.NameList("North America", country, state, city, name, icao)));
        }

        [Fact]
        public void LoadBuildsTheAirportTreeOfAFlightSimulatorFolder()
        {
            string fs = Files.NewFolder();
            writeAirportFile(Path.Combine(fs, "scenery", "0301", "scenery", "APX21180.bgl"), "KSEA", "Seattle Tacoma", "United States", "Washington", "Seattle");
            writeAirportFile(Path.Combine(fs, "addon scenery", "Boeing", "scenery", "boeing.bgl"), "KBFI", "Boeing Field", "United States", "Washington", "Seattle");

            AirportScanner scanner = new AirportScanner();
            // Two files are scanned, so Progress is expected twice and ProgressCompleted once.
            int progress = 0;
            scanner.Progress += (sender, e) => progress++;
            int completed = 0;
            scanner.ProgressCompleted += (sender, e) => completed++;
            System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
            scanner.LogEntry += (sender, e) => log.Add(e.Message);
            TreeNode tree = scanner.Load(fs);

            Assert.Equal(2, progress);
            Assert.Equal(1, completed);
            // The airports are expected as KBFI then KSEA, although the KSEA file is written
            // first.
            Assert.Equal(new[] { "KBFI", "KSEA" }, scanner.ObjectList.Select(r => r.Icao));
            // A key lookup on TreeNodeCollection gives null when no child has that key, so this
            // falls back to the first node.
            TreeNode city = tree.Nodes["United States"] ?? tree.Nodes[0];
            Assert.Equal("United States", city.Text);
            Assert.Equal("Washington", city.Nodes[0].Text);
            Assert.Equal("Seattle", city.Nodes[0].Nodes[0].Text);
            // Leaves are labelled as ICAO, a dash and the airport name, under the city node.
            Assert.Equal(new[] { "KBFI - Boeing Field", "KSEA - Seattle Tacoma" }, city.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Contains(Path.Combine(fs, "addon scenery", "Boeing", "scenery", "boeing.bgl"), log);

            // a second Load scans afresh
            tree = scanner.Load(fs);
            // Still two entries, not four, after the second scan.
            Assert.Equal(new[] { "KBFI", "KSEA" }, scanner.ObjectList.Select(r => r.Icao));
            Assert.Equal(new[] { "KBFI - Boeing Field", "KSEA - Seattle Tacoma" }, tree.Nodes[0].Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void AFileWithNoValidSectionGivesNoRecords()
        {
            string bgl = Bgl.Write(Path.Combine(Files.NewFolder(), "names.bgl"),
                Bgl.General(0x27, 1, Records.NameList("North America", "United States", "Washington", "Seattle", "Seattle Tacoma", "KSEA")));
            SceneryFile file = new SceneryFile(bgl, FileType.BGL);
            System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
            file.LogEntry += (sender, e) => log.Add(e.Message);

            // A name list (0x27) is the only section here, and the scan treats it as no valid
            // section.
            file.Decompile(DecompileType.AirportScan);

            Assert.Contains("No Valid Sections Found", log);
            Assert.Empty(file.NameRecords);
        }
    }
}
