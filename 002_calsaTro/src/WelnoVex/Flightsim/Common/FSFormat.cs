/*
 * Formats an angle with three integer digits and two decimals, and pads any object's text to a
 * width with a repeated pad string, putting the padding on the left when the width is negative.
 */
using System;

using WelnoVex.Flightsim.Enumerations;
using WelnoVex.General;

namespace WelnoVex.Flightsim.Common
{
    public static class FSFormat
    {
        public static string Angle(double angle)
        {
            return (angle.ToString("000.00 deg"));
        }
        /// <summary>
        /// Pad(7, -3, "0") gives len 3 - 1 = 2, so "00" goes in front and the result is "007"; text
        /// already as long as the width comes back unchanged.
        /// </summary>
        public static string Pad(this object str, int padlen, string pad)
        {
            string output   = string.Empty;

            int    len     = Math.Abs(padlen) - str.ToString().Length;
            if (len < 1)
                return (str.ToString());
            for (int i = 0; i < len; i++)
                output += pad;

            if (padlen < 0)
                return (output + str);

            return (str + output);


        }
    }
}
