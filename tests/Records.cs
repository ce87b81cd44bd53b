using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace Tests
{
    /// <summary>
    /// Records in the layouts the decompiler reads
    /// </summary>
    public static class Records
    {
        /// <summary>Airport record (0x3C FSX, 0x03 FS9) with its sub-records appended.</summary>
        public static byte[] Airport(int id, string icao, double latitude, double longitude, float altitudeMeters, params byte[][] subRecords)
        {
            // Altitude is stored in thousandths of a metre, and the cast truncates toward zero.
            byte[] header = Bgl.Bytes((byte)0, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0,
                Bgl.Longitude(longitude), Bgl.Latitude(latitude), (int)(altitudeMeters * 1000),
                Bgl.Longitude(longitude), Bgl.Latitude(latitude), (int)(altitudeMeters * 1000),
                0f, Bgl.Ident(icao, 5), 0u, (uint)(3 << 4 | 2 << 14));
            // Only id 0x3C gets the extra int 0x4000 after the header.
            if (id == 0x3C) header = Bgl.Bytes(header, 0x4000);
            MemoryStream body = new MemoryStream();
            body.Write(header, 0, header.Length);
            foreach (byte[] subRecord in subRecords) body.Write(subRecord, 0, subRecord.Length);
            return Bgl.Record(id, body.ToArray());
        }

        public static readonly Guid Library = new Guid("d335355e-0a82-43e6-9dca-897f8c965168");

        /// <summary>Scenery object record (FSX): header, GUID instance, then the object's data.</summary>
        public static byte[] SceneryObject(int id, double latitude, double longitude, byte[] data)
        {
            // The instance GUID is new on every call, so two identical calls produce different
            // bytes.
            byte[] body = Bgl.Bytes(Bgl.Longitude(longitude), Bgl.Latitude(latitude), 10000, (short)1, (short)0, (short)0,
                (short)16384, (short)2, (short)0, Guid.NewGuid().ToByteArray(), data);
            return Bgl.Bytes((short)id, (short)(body.Length + 4), body);
        }

        public static byte[] LibraryObject(double latitude, double longitude)
        {
            return SceneryObject(11, latitude, longitude, Bgl.Bytes(Library.ToByteArray(), 1.5f));
        }

        /// <summary>Runway record with its sub-records appended: 34R/16L, ILS idents, 3000 x 45 m.</summary>
        public static byte[] Runway(string primaryIls, string secondaryIls, params byte[][] subRecords)
        {
            byte[] body = Bgl.Bytes((short)4, (byte)34, (byte)2, (byte)16, (byte)1,
                Bgl.Ident(primaryIls, 5), Bgl.Ident(secondaryIls, 5),
                Bgl.Longitude(-122.3), Bgl.Latitude(47.45), 130000, 3000f, 45f, 340f, 300f,
                (ushort)0x0003, (byte)(2 | 3 << 2 | 1 << 4), (byte)0x1B);
            foreach (byte[] subRecord in subRecords) body = Bgl.Bytes(body, subRecord);
            return Bgl.Record(0x04, body);
        }

        /// <summary>Name list record (one name of each kind) with one ICAO ident that uses them.</summary>
        public static byte[] NameList(string region, string country, string state, string city, string airport, string icao)
        {
            string[] names = { region, country, state, city, airport };
            // 42 = the 6-byte record header + six shorts (12) + six int offsets (24), so the
            // offsets count from the start of the record.
            int offset = 42;
            MemoryStream lists = new MemoryStream();
            byte[] offsets = new byte[0];
            foreach (string name in names)
            {
                // Each list is an int 0 followed by the NUL-terminated name. A one-letter region
                // makes a 6-byte list, so the second offset is 48.
                offsets = Bgl.Bytes(offsets, offset + (int)lists.Length);
                byte[] list = Bgl.Bytes(0, name + "\0");
                lists.Write(list, 0, list.Length);
            }
            // A sixth offset points past the last list, where the 20-byte ident block begins.
            offsets = Bgl.Bytes(offsets, offset + (int)lists.Length);
            byte[] header = Bgl.Bytes((short)1, (short)1, (short)1, (short)1, (short)1, (short)1, offsets);
            byte[] idents = Bgl.Bytes((byte)0, (byte)0, (short)0, (short)0, (short)0, Bgl.Ident(icao, 5), 0, 0);
            return Bgl.Record(0x27, header, lists.ToArray(), idents);
        }

        public static byte[] Ndb(string ident, string airport, string name)
        {
            // Frequency 350000 reads back as 0350.00 and altitude 120000 as 120.0M.
            return Bgl.Record(0x17, (short)1, 350000, Bgl.Longitude(-122.35), Bgl.Latitude(47.5), 120000, 20000f, -18f,
                Bgl.Ident(ident, 5), Bgl.Ident(airport, 11) | Bgl.Ident("K1", 0), Bgl.Record(0x19, name));
        }

        public static byte[] Waypoint(string ident, string airport, params byte[][] routes)
        {
            // The route count byte comes from the number of routes passed, and each route is
            // appended whole after the fixed fields.
            byte[] body = Bgl.Bytes((byte)1, (byte)routes.Length, Bgl.Longitude(-122.4), Bgl.Latitude(47.6), -18f,
                Bgl.Ident(ident, 5), Bgl.Ident(airport, 11) | Bgl.Ident("K1", 0));
            foreach (byte[] route in routes) body = Bgl.Bytes(body, route);
            return Bgl.Record(0x22, body);
        }

        /// <summary>Taxiway sign group (FSX record 14) at a reference point, one sign.</summary>
        public static byte[] TaxiSigns(double latitude, double longitude, string label)
        {
            // The padding keeps the label plus its terminator even: "A" becomes 2 bytes and "AB"
            // becomes 4.
            byte[] sign = Bgl.Bytes(10f, 20f, (ushort)16384, (byte)2, (byte)1, label + (label.Length % 2 == 1 ? "\0" : "\0\0"));
            byte[] body = Bgl.Bytes(Bgl.Longitude(longitude), Bgl.Latitude(latitude), 0, (short)0, (short)0, (short)0, (short)0,
                (short)2, (short)0, Guid.NewGuid().ToByteArray(), 1, sign);
            return Bgl.Bytes((short)14, (short)(body.Length + 4), body);
        }

        /// <summary>Leg of an approach or transition (44 bytes).</summary>
        public static byte[] Leg(int legType, string fix, float course, float altitude)
        {
            // 1 + 1 + 2 + 4 × 4 + 6 × 4 = 44 bytes. The fix ident carries 4 in its low bits, and
            // KSEA has no region bits.
            return Bgl.Bytes((byte)legType, (byte)1, (ushort)0, (uint)(Bgl.Ident(fix, 5) | 4), (uint)(Bgl.Ident("KSEA", 11) | 0),
                0u, 0u, 0f, 0f, course, 5000f, altitude, 0f);
        }

        public static byte[] Vor(int vorType, string ident, string name, params byte[][] subRecords)
        {
            byte[] body = Bgl.Bytes((byte)vorType, (byte)0x31, Bgl.Longitude(-122.31), Bgl.Latitude(47.43), 130000,
                110900000, 30000f, -18f, Bgl.Ident(ident, 5), Bgl.Ident("KSEA", 11));
            foreach (byte[] subRecord in subRecords) body = Bgl.Bytes(body, subRecord);
            // Sub-records follow the fixed fields, and the name record comes last inside the same
            // outer record.
            return Bgl.Record(0x13, body, Bgl.Record(0x19, name));
        }
    }

    public static class Files
    {
        /// <summary>Writes the sections to a BGL file, runs it through SceneryFile.Bgl2Xml and returns the FSData root.</summary>
        public static XElement Decompile(params Bgl.Section[] sections)
        {
            string folder = NewFolder();
            string bgl = Bgl.Write(Path.Combine(folder, "scenery.bgl"), sections);
            // Bgl2Xml writes the XML to disk, and the root is then loaded from that file.
            new SceneryFile(bgl, FileType.BGL).Bgl2Xml(Path.Combine(folder, "scenery.xml"));
            return XDocument.Load(Path.Combine(folder, "scenery.xml")).Root;
        }

        public static string Attributes(XElement element)
        {
            return string.Join(" ", element.Attributes().Select(a => a.Name + "=" + a.Value));
        }

        public static string NewFolder()
        {
            // Each call makes a new GUID-named folder under the temp path, so files from different
            // tests never collide.
            string folder = Path.Combine(Path.GetTempPath(), "calsaTro-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
