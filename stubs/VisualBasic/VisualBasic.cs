// Replacement for the members of Microsoft.VisualBasic that the library calls (see Microsoft.VisualBasic.csproj).
using System;
using System.Globalization;

namespace Microsoft.VisualBasic
{
    public enum CompareMethod
    {
        Binary = 0,
        Text = 1
    }

    public static class Conversion
    {
        public static string Hex(short number)
        {
            return number.ToString("X");
        }

        /// <summary>The number at the start of the text; "&amp;H" starts a hexadecimal one.</summary>
        public static double Val(string text)
        {
            // Only outer blanks are dropped here; Visual Basic's Val also skips blanks inside the
            // number.
            text = text.Trim();
            if (text.StartsWith("&H", StringComparison.OrdinalIgnoreCase))
            {
                long value;
                return long.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value) ? value : 0;
            }
            int end = 0;
            double number = 0;
            for (int i = 1; i <= text.Length; i++)
            {
                if (double.TryParse(text.Substring(0, i), NumberStyles.Float, CultureInfo.InvariantCulture, out number)) end = i;
            }
            return end == 0 ? 0 : double.Parse(text.Substring(0, end), CultureInfo.InvariantCulture);
        }
    }

    public static class Strings
    {
        public static char Chr(int charCode)
        {
            return (char)charCode;
        }

        /// <summary>1-based position of match in text, 0 where it is not found.</summary>
        public static int InStr(string text, string match, CompareMethod compare)
        {
            return text.IndexOf(match, compare == CompareMethod.Text ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) + 1;
        }
    }
}
