using System;
using System.IO;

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
            byte[] header = Bgl.Bytes((byte)0, (byte)0, (byte)0, (byte)0, (byte)0, (byte)0,
                Bgl.Longitude(longitude), Bgl.Latitude(latitude), (int)(altitudeMeters * 1000),
                Bgl.Longitude(longitude), Bgl.Latitude(latitude), (int)(altitudeMeters * 1000),
                0f, Bgl.Ident(icao, 5), 0u, 0u);
            if (id == 0x3C) header = Bgl.Bytes(header, 0x4000);
            MemoryStream body = new MemoryStream();
            body.Write(header, 0, header.Length);
            foreach (byte[] subRecord in subRecords) body.Write(subRecord, 0, subRecord.Length);
            return Bgl.Record(id, body.ToArray());
        }
    }

    public static class Files
    {
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "calsaTro-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
