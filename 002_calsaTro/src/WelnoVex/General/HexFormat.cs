/*
 * Builds a text hex dump of the byte array given to the constructor, one line per bytesPerLine
 * bytes.
 */
using System;
using System.Text;

namespace WelnoVex.General
{
    /// <summary>
    /// Hex dump of a byte array: offset, the bytes in hex and their printable characters
    /// </summary>
    public class HexFormat
    {
        private byte[] data;

        public HexFormat(byte[] data)
        {
            this.data = data;
        }

        public string SimpleFormat(int bytesPerLine)
        {
            StringBuilder output = new StringBuilder();
            // bytesPerLine must be above zero, since the loop advances by it; an empty array gives
            // an empty string.
            for (int line = 0; line < data.Length; line += bytesPerLine)
            {
                StringBuilder hex = new StringBuilder();
                StringBuilder text = new StringBuilder();
                for (int i = line; i < line + bytesPerLine && i < data.Length; i++)
                {
                    hex.Append(data[i].ToString("X2") + " ");
                    text.Append(data[i] >= 32 && data[i] < 127 ? (char)data[i] : '.');
                }
                // The hex column is padded to three characters a byte, so with 16 per line a
                // 4-byte last line still lines up its text with the lines above.
                output.Append(line.ToString("X8") + "  " + hex.ToString().PadRight(bytesPerLine * 3) + " " + text + Environment.NewLine);
            }
            return output.ToString();
        }
    }
}
