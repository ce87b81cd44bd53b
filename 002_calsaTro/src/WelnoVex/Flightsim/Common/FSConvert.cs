using System;
using System.Text;
using Microsoft.VisualBasic;

namespace WelnoVex.Flightsim.Common
{
    static public class FSConvert
    {
        /// <summary>
        /// Returns a frequency as decimal from Hz * 1,000,000
        /// </summary>
        /// <param name="fsFreq"><code>Integer</code> Hz * 1,000,000</param>
        /// <returns><code>Double</code> as XXX.XXX</returns>
        static public double BglFreqToDecimal(int fsFreq)
        {
            // Example: 113450000 gives 113.45.
            return fsFreq / 1000000.0;
        }

        /// <summary>
        /// Interprets the FS Angle to decimal bearing
        /// </summary>
        /// <param name="fsAngle">FS angle as exported from Scenery Designer</param>
        /// <returns><code>Double</code> bearing in degrees</returns>
        static public double BglAngleToDegrees(int fsAngle)
        {
            // A full turn is 65536 units, so 16384 gives 90, and -16384 gives -90 and then 270. At
            // most one turn is added, so results lie in [0, 360] only for inputs from -65536 to
            // 65536.
            double result = (fsAngle * 360d) / 65536d;
            if (result < 0) result += 360;
            return result;
        }

        /// <summary>
        /// Converts degrees to radians
        /// </summary>
        /// <param name="degrees">Degrees as <code>Double</code></param>
        /// <returns><code>Double</code> as Radians</returns>
        static public double DegreesToRadians(double degrees)
        {
            return (System.Math.PI / 180) * degrees;
        }

        /// <summary>
        /// Converts Radian to Degrees
        /// </summary>
        /// <param name="radians">Radians to convert to degrees</param>
        /// <returns></returns>
        static public double RadiansToDegrees(double radians)
        {
            return (180 / System.Math.PI) * radians;
        }

        /// <summary>
        /// Converts meters to DRad
        /// </summary>
        /// <param name="distance">Distance in meters</param>
        /// <returns>Distance in DRad</returns>
        static public double MetersToDrad(double distance)
        {
            // 1852 m gives 0.0002908882... This factor and the one in DradtoMeters are
            // reciprocals, so the two conversions round-trip.
            return (distance / 1852d) * 0.0002908882086657216;
        }

        /// <summary>
        /// Converts DRad to meters
        /// </summary>
        /// <param name="dRad">DRad to convert</param>
        /// <returns></returns>
        static public double DradtoMeters(double dRad)
        {
            return 3437.7467707849396 * dRad * 1852d;
        }

        /// <summary>
        /// Converts a HexVal Timezone to a Decimal value
        /// </summary>
        /// <param name="BCD"><code>Int</code></param>
        /// <returns></returns>
        static public string ConvertBDCtoDecimal(short BCD)
        {
            // The hex digits are returned as text, so a BCD value of 0x0545 reads as "545".
            return Conversion.Hex(BCD);
        }

        /// <summary>
        /// Takes hex byte values split by '-', in the form String2StringBytes writes them, and
        /// turns each into a character. Example: "41-42-" gives "AB" followed by "\0", because the
        /// empty piece after the last separator parses as 0.
        /// </summary>
        static public string ConvertBitString(string bitString, bool stripTerminators)
        {
            string[] bits = bitString.Split('-');
            StringBuilder sb = new StringBuilder();
            int ascii;
            foreach (string bit in bits)
            {
                ascii = Convert.ToInt32(Conversion.Val("&H" + bit));  // Converts HEX to integer
                sb.Append(Strings.Chr(ascii)); // Inserts the ascii character
            }

            string finalName = sb.ToString();
            if (stripTerminators) finalName = General.Common.NthField(finalName, "\0", 1);
            return finalName;
        }

        /// <summary>
        /// Formats an old ALP GEUID to the new format
        /// </summary>
        /// <param name="input">Old GUID to Covert</param>
        /// <returns>GUID as New format</returns>
        static public string ConvertOldGuid(string input)
        {
            // Lengths 32, 36 and 38 are accepted and anything else throws. A value containing a
            // hyphen is returned as is, whatever its layout.
            if (input.Length == 32 || input.Length == 36 || input.Length == 38)
            {
                if (input.Contains("-")) return input;  //Already Converted, return this value
                StringBuilder sb = new StringBuilder();
                string[] val = new string[16];
                int i;
                //Create an array with the input devided up in steps of 2
                for (i = 0; i < 32; i = i + 2)
                {
                    int os = i / 2;
                    val[os] = input.Substring(i, 2);
                }

                // Pieces 0-3 stay in order, pieces 4-5 and 6-7 trade places, and pieces 8-11 and
                // 12-15 are reversed. Example: 00112233445566778899AABBCCDDEEFF gives
                // 00112233-6677-4455-BBAA-9988FFEEDDCC.
                sb.Append(val[0] + val[1] + val[2] + val[3] + "-"); //chars 1 - 4
                sb.Append(val[6] + val[7] + "-"); //chars 5 - 6
                sb.Append(val[4] + val[5] + "-"); //chars 7 - 8
                sb.Append(val[11] + val[10] + "-"); //chars 9 - 10
                sb.Append(val[9] + val[8] + val[15] + val[14] + val[13] + val[12]); //chars 11 - 16
                return sb.ToString();
            }
            else
                throw new Exception("Guid Converter input not 32 or 36 characters");
        }

        /// <summary>
        /// Converts string to an FS Compilerable string boolean
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        static public bool ConvertStBool(string input)
        {
            // The comparison ignores case. Any other text, including empty, gives false, and null
            // throws.
            if (input.ToUpper() == "YES" || input.ToUpper() == "TRUE")
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Converts a string of characters to byte representations separated by 1 character
        /// </summary>
        /// <param name="input"><code>string</code> the input string</param>
        /// <param name="separator"><code>string</code> the separator characters.</param>
        /// <returns>Formated <code>string</code></returns>
        static public string String2StringBytes(string input, string separator)
        {
            StringBuilder sb = new StringBuilder();
            //Loops through the string, converting each letter to its character code, then converting that value hexidecimal
            for (int i = 0; i < input.Length; i++)
            {
                // Hex is not padded, so a character below 0x10 gives one digit. The separator also
                // follows the last character: ("AB", "-") gives "41-42-".
                sb.Append(Convert.ToInt32(input[i]).ToString("X") + separator);
            }
            return sb.ToString();
        }

        static public byte[] String2ByteArray(string input)
        {
            System.Text.Encoding enc = System.Text.Encoding.ASCII;
            // Characters outside ASCII become '?' (0x3F).
            return enc.GetBytes(input);
        }
    }
}
