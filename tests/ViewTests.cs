using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;
using WelnoVex.General;
using Xunit;

namespace Tests
{
    public class ViewTests
    {
        static SceneryFile decompile()
        {
            string bgl = Bgl.Write(Path.Combine(Files.NewFolder(), "views.bgl"), AirportTests.AirportFile().Concat(NavaidTests.NavaidFile()).ToArray());
            SceneryFile file = new SceneryFile(bgl, FileType.BGL);
            file.Decompile(DecompileType.Full);
            return file;
        }

        static SceneryBase airportOf(SceneryFile file)
        {
            // The first Airport item; the tests rely on the file holding at least one.
            return file.Items.First(i => i.Type == SceneryObjectType.Airport);
        }

        [Fact]
        public void DisplaysARecordAsBglTableRawBytesXmlAndSde()
        {
            SceneryBase runway = airportOf(decompile()).List(SceneryObjectType.Runway)[0];

            string bgl = runway.DisplayText(PrintTextType.Bgl);
            Assert.StartsWith("Name                 Ofs   DataType    Bits  | Data", bgl);
            // 0x22 is 34, the runway number, at offset 8 of the record.
            Assert.Contains("primaryNumber        008   Byte              | 22 ", bgl);
            Assert.Contains("lightsCenter         050   PackedByte  02 03 | 1E ", bgl);
            string[] raw = runway.DisplayText(PrintTextType.Raw).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            // The raw view begins with the record's offset 428 and size 142.
            Assert.Equal("       428    142  Runway 34R", raw[0]);
            // Nested records are listed indented; this Vasi at 536 lies inside the runway's 428 +
            // 142 bytes.
            Assert.Equal("          536     24  PRIMARY_LEFT Vasi", raw[7]);
            // Bytes 8E 00 00 00 are the size 142 as a little-endian int, and the 22 at offset 8 is
            // primaryNumber again.
            Assert.StartsWith("00000000  04 00 8E 00 00 00 04 00 22 02 10 01", raw.First(l => l.StartsWith("00000000")));
            Assert.Equal(new XMLFormat().Format(runway.Code(FSVersion.FSX, FileType.XML), 3), runway.DisplayText(PrintTextType.XML));
            Assert.Contains("sdeInstance=\"" + runway.InstanceID + "\"", runway.DisplayText(PrintTextType.SDE));

            Chilkat.Xml xml = new Chilkat.Xml();
            xml.LoadXml("<Com frequency=\"119.9000\" type=\"TOWER\" name=\"SEATTLE TOWER\"/>");
            // A Com built from XML has no BGL bytes behind it, so its table is only the frame and
            // its raw view reports Null Record.
            SceneryBase com = ObjectFactory.New("Com", "Com", xml, runway);
            Assert.EndsWith("======================================================" + Environment.NewLine, com.DisplayText(PrintTextType.Bgl));
            Assert.EndsWith("Null Record", com.DisplayText(PrintTextType.Raw));
            // The XML view re-serialises the element with a space before the closing />.
            Assert.Equal("<Com frequency=\"119.9000\" type=\"TOWER\" name=\"SEATTLE TOWER\" />", com.DisplayText(PrintTextType.XML));
        }

        [Fact]
        public void BuildsTheTreeAndFindsASingleAirport()
        {
            SceneryFile file = decompile();

            TreeNode airport = file.GetSingleAirport("KSEA");
            // The node text joins ident and name with " - ".
            Assert.Equal("KSEA - Seattle Tacoma", airport.Text);
            Assert.Contains("Runway 34R", airport.Nodes.Cast<TreeNode>().Select(n => n.Text));
            // A missing ident throws a plain Exception naming the ident.
            Exception missing = Assert.Throws<Exception>(() => file.GetSingleAirport("KXYZ"));
            Assert.Equal("Airport KXYZ not found!", missing.Message);

            int items = file.Items.Count;
            TreeNode tree = file.Tree;
            // The tree has one top-level node per item, and building it leaves Items unchanged.
            Assert.Equal(items, tree.Nodes.Count);
            Assert.Equal(items, file.Items.Count);
            Assert.Equal("ExclusionRectangle", ((SceneryBase)tree.Nodes[0].Tag).Type.ToString());
            // A file itself has no parent name.
            Assert.Equal(string.Empty, file.ParentName);
        }

        [Fact]
        public void AddsListsAndRemovesItems()
        {
            SceneryBase airport = airportOf(decompile());
            int runways = airport.List(SceneryObjectType.Runway).Count;

            SceneryBase runway = airport.AddItem("Runway");

            Assert.Equal(SceneryObjectType.Runway, runway.Type);
            Assert.Equal(runways + 1, airport.List("Runway").Count);
            Assert.Contains(runway, airport.ListAll);
            // RemoveItem reports true for the first removal and false once the runway is gone.
            Assert.True(airport.RemoveItem(runway));
            Assert.False(airport.RemoveItem(runway));
            Assert.Equal(runways, airport.List(SceneryObjectType.Runway).Count);
        }

        [Fact]
        public void OffersTheChildTypesOfAVersion()
        {
            SceneryFile file = decompile();
            SceneryBase airport = airportOf(file);

            // Children returns a comma-separated list of type names per version; Jetway is offered
            // only for FSX.
            Assert.Contains("Jetway", airport.Children(FSVersion.FSX).Split(','));
            Assert.DoesNotContain("Jetway", airport.Children(FSVersion.FS9).Split(','));
            Assert.Contains("ExtrusionBridge", file.Children(FSVersion.FSX).Split(','));
            Assert.DoesNotContain("ExtrusionBridge", file.Children(FSVersion.FS9).Split(','));
            // Every type offered for FSX can be added to the file and comes back with that Type.
            foreach (string type in file.Children(FSVersion.FSX).Split(','))
                Assert.Equal(type, file.AddItem(type).Type.ToString());
        }

        static FSPoint point(double latitude, double longitude)
        {
            FSPoint point = new FSPoint();
            // Coordinates are set in degrees through each axis's Decimal property.
            point.Latitude.Decimal = latitude;
            point.Longitude.Decimal = longitude;
            return point;
        }

        [Fact]
        public void ComputesBearingsDistancesAndPolygons()
        {
            Assert.Equal(90, FSMath.bearing(point(0, 0), point(0, 1)), 6);
            Assert.Equal(180, FSMath.bearing(point(47, -122), point(46, -122)), 6);
            // One degree of latitude is 60 nautical miles, 60 × 1852 = 111120 metres.
            Assert.Equal(111120, FSMath.Distance(point(47, -122), point(48, -122)), 3);
            // Going 111120 m due east along the equator moves one degree of longitude.
            FSPoint end = FSMath.terminalCoords(point(0, 0), 111120, 90);
            Assert.Equal(0, end.Latitude.Decimal, 6);
            Assert.Equal(1, end.Longitude.Decimal, 6);

            FSPoint[] square = { point(0, 0), point(0, 1), point(1, 1), point(1, 0), point(0, 0) };
            Assert.True(FSMath.pointInsidePoly(point(0.5, 0.5), square));
            Assert.False(FSMath.pointInsidePoly(point(2, 2), square));
            FSPoint topLeft = new FSPoint(), bottomRight = new FSPoint();
            FSMath.polyBoundingBox(square, ref topLeft, ref bottomRight);
            // The box is top-left (largest latitude, smallest longitude) and bottom-right
            // (smallest latitude, largest longitude).
            Assert.Equal("1 0 0 1", topLeft.Latitude.Decimal + " " + topLeft.Longitude.Decimal + " " + bottomRight.Latitude.Decimal + " " + bottomRight.Longitude.Decimal);

            double latitude = 0, longitude = 0;
            FSMath.OffsetCoords(47, -122, 100, 100, ref latitude, ref longitude);
            // 100 m north is 100 / 111120 ≈ 0.0008999 degrees of latitude.
            Assert.Equal(47.0008998, latitude, 6);
            Assert.Equal(-121.9986828, longitude, 6);
            // With the fourth argument zero only the longitude moves, showing the third argument
            // is the east offset and the fourth the north one.
            FSMath.OffsetCoords(47, -122, 1000, 0, ref latitude, ref longitude);
            Assert.Equal(47, latitude, 6);
            Assert.Equal(-121.98683, longitude, 5);
        }
    }
}
