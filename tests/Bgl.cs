/*
 * Builds BGL test files by hand. Bytes packs boxed values little-endian, Record wraps them with an
 * id and size, and General and Indexed gather records into sections. Write places the sections
 * behind a header and a pointer table and saves the file. Latitude, Longitude and Ident turn
 * readable test values into the integers the records store. Write derives every offset from the
 * section count and the running length of the earlier bodies, so sections land in the file in the
 * order they are passed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Tests
{
    /// <summary>
    /// Writes BGL files laid out as SceneryFile.Decompile reads them: the 56-byte header, 20-byte section
    /// pointers, one 16-byte subsection header a section, then its records.
    /// </summary>
    public static class Bgl
    {
        /// <summary>
        /// Data holds the records of a general section; a non-null Indexed instead gets an (offset,
        /// size) table written in front of its records.
        /// </summary>
        public class Section
        {
            public int Type;
            public int Count;
            public byte[] Data;
            public byte[][] Indexed;
        }

        /// <summary>Record: id (2 bytes), size (4 bytes, counting these 6), then the fields.</summary>
        public static byte[] Record(int id, params object[] fields)
        {
            byte[] body = Bytes(fields);
            // The size counts the 2-byte id and the 4-byte size as well: Record(0x19, "FAR") has a
            // 3-byte body and stores 9.
            return Bytes((short)id, body.Length + 6, body);
        }

        /// <summary>Fields as little-endian bytes: byte, short, ushort, int, uint, float, string (ASCII), byte[].</summary>
        public static byte[] Bytes(params object[] fields)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            foreach (object field in fields)
            {
                // The boxed type picks the width, so a literal 0 writes four bytes and (short)0
                // writes two. Strings get no length prefix or terminator, so callers append "\0"
                // themselves. Any other type, such as double, throws.
                if (field is byte) writer.Write((byte)field);
                else if (field is short) writer.Write((short)field);
                else if (field is ushort) writer.Write((ushort)field);
                else if (field is int) writer.Write((int)field);
                else if (field is uint) writer.Write((uint)field);
                else if (field is float) writer.Write((float)field);
                else if (field is string) writer.Write(Encoding.ASCII.GetBytes((string)field));
                else if (field is byte[]) writer.Write((byte[])field);
                else throw new ArgumentException("Unsupported field " + field);
            }
            return stream.ToArray();
        }

        public static int Latitude(double latitude)
        {
            return (int)Math.Round((90.0 - latitude) * 536870912.0 / 180.0);
        }

        public static int Longitude(double longitude)
        {
            // Maps -180 to 0 and 180 to 805306368.
            return (int)Math.Round((longitude + 180.0) * 805306368.0 / 360.0);
        }

        /// <summary>Ident coded in base 38 ("0" = 2, "A" = 12); shifted 5 bits left where it is stored as a whole dword.</summary>
        public static uint Ident(string ident, int shift)
        {
            uint value = 0;
            foreach (char c in ident)
                value = value * 38 + (uint)(char.IsDigit(c) ? c - '0' + 2 : c - 'A' + 12);
            return value << shift;
        }

        public static Section General(int type, int count, params byte[][] records)
        {
            List<byte> data = new List<byte>();
            foreach (byte[] record in records) data.AddRange(record);
            return new Section { Type = type, Count = count, Data = data.ToArray() };
        }

        /// <summary>Boundary and geopol sections: after the subsection header, an (offset, size) pair for each record.</summary>
        public static Section Indexed(int type, params byte[][] records)
        {
            return new Section { Type = type, Count = records.Length, Data = new byte[0], Indexed = records };
        }

        public static string Write(string path, params Section[] sections)
        {
            // Bodies start after the 56-byte header and one 20-byte pointer per section; with two
            // sections, the first body lies at 96.
            int offset = 56 + 20 * sections.Length;
            MemoryStream pointers = new MemoryStream();
            MemoryStream bodies = new MemoryStream();
            foreach (Section section in sections)
            {
                int sectionOffset = offset + (int)bodies.Length;
                byte[] body = Bytes(section.Type, section.Count, sectionOffset + 16, section.Data.Length, section.Data);
                int sectionSize = 16;
                if (section.Indexed != null)
                {
                    // The size in the pointer covers the 16-byte header and the 8-byte index
                    // entries, not the records that follow them.
                    sectionSize += 8 * section.Indexed.Length;
                    byte[] records = new byte[0];
                    foreach (byte[] record in section.Indexed)
                    {
                        // Each entry points past the header, the whole table and the records
                        // before it; with one record, that record starts at sectionOffset + 24.
                        body = Bytes(body, sectionOffset + sectionSize + records.Length, record.Length);
                        records = Bytes(records, record);
                    }
                    body = Bytes(body, records);
                }
                byte[] pointer = Bytes(section.Type, 0, 1, sectionOffset, sectionSize);
                pointers.Write(pointer, 0, pointer.Length);
                bodies.Write(body, 0, body.Length);
            }
            // 2 + 2 + 5 × 4 + 32 = 56 bytes, the size assumed for offset above, with the section
            // count as the fifth int.
            byte[] header = Bytes((short)513, (short)6546, 56, 0, 0, 0, sections.Length, new byte[32]);
            File.WriteAllBytes(path, Bytes(header, pointers.ToArray(), bodies.ToArray()));
            return path;
        }
    }
}
