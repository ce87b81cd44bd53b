using System;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// A distance structure that can be used to represent between FS distance and units.
    /// </summary>
    public struct FSDistance
    {
	#region fields

        /// <summary>
        /// Always meters; every other unit is converted on each get or set.
        /// </summary>
        private double distance;

        #endregion

        /// <summary>
        /// Returns or sets the distance as a BGL float.  NOTE: a float uses a different precision than double
        /// </summary>
        public float Bgl
        {
            get
            {
                // A float holds about 7 significant digits, so large or fine distances come back
                // changed after a trip through Bgl.
                return (float)distance;
            }
            set
            {
                distance = value;
            }
        }

        /// <summary>
        /// Sets the distance from a distance string with trailing units character (e.g. 345F)
        /// </summary>
        public string Xml
        {
            set
            {
                // The last character picks the unit, either case. An empty string throws from
                // Substring. With no known suffix the whole string must parse as meters, so "12X"
                // throws a FormatException.
                string units = value.Substring(value.Length - 1, 1).ToUpper();
                switch (units)
                {
                    case "F":
                        // For example, "1000F" gives 304.8 m.
                        distance = double.Parse(value.Substring(0, value.Length - 1), System.Globalization.NumberFormatInfo.InvariantInfo) / 3.28083989501312;
                        break;
                    case "N":
                        // For example, "2.5N" gives 4630 m.
                        distance = double.Parse(value.Substring(0, value.Length - 1), System.Globalization.NumberFormatInfo.InvariantInfo) * 1852d;
                        break;
                    case "M":
                        distance = double.Parse(value.Substring(0, value.Length - 1), System.Globalization.NumberFormatInfo.InvariantInfo);
                        break;
                    default:
                        distance = double.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
                        break;
                }
            }
        }

        /// <summary>
        /// Gets and Set s the distance in meters
        /// </summary>
        public double Meters
        {
            get
            {
                // Getters round while setters store exactly, so reading a value and writing it
                // back can change it: 0.125 m reads as 0.12.
                return Math.Round(distance,2,MidpointRounding.ToEven);
            }
            set
            {
                distance = value;
            }
        }

        /// <summary>
        /// Gets and sets the distance in feet
        /// </summary>
        public double Feet
        {
            get
            {
                return Math.Round(distance * 3.28083989501312, 2, MidpointRounding.ToEven);
            }
            set
            {
                distance = value / 3.28083989501312;
            }
        }

        /// <summary>
        /// Gets or sets the distance in nautic miles
        /// </summary>
        public double NauticalMiles
        {
            get
            {
                // For example, 1000 m reads as 0.54 NM (1000 / 1852 = 0.53996).
                return Math.Round(distance / 1852d, 2, MidpointRounding.ToEven);
            }
            set
            {
                distance = value * 1852d;
            }
        }

        /// <summary>
        /// Returns the .Net format string based on the system defined distance units.
        /// </summary>
        public string Format
        {
            get
            {
                // Gives one to three decimals plus the unit letter the Xml setter expects, so
                // 1234.5 m in meters formats as "1234.5M" and reads back through Xml.
                switch (Common.DefinedUnits.Distance)
                {
                    case Enumerations.DistanceUnits.Feet:
                        return "######0.0##F";
                    case Enumerations.DistanceUnits.Meters:
                        return "######0.0##M";
                    case Enumerations.DistanceUnits.NauticalMiles:
                        return "######0.0##N";
                    default:
                        throw new Exception("Invalid Distance Unit Specified");
                }
            }
        }

        /// <summary>
        /// Gets or Set the value of the distance in default units on the system
        /// </summary>
        public double Value
        {
            get
            {
                // Reads DefinedUnits.Distance on every call, so a number written under one unit
                // setting and read under another comes back in the other unit.
                switch (Common.DefinedUnits.Distance)
                {
                    case Enumerations.DistanceUnits.Feet:
                        return Feet;
                    case Enumerations.DistanceUnits.Meters:
                        return Meters;
                    case Enumerations.DistanceUnits.NauticalMiles:
                        return NauticalMiles;
                    default:
                        throw new Exception("Invalid Distance Unit Specified");
                }
            }
            set
            {
                switch (Common.DefinedUnits.Distance)
                {
                    case Enumerations.DistanceUnits.Feet:
                        Feet = value;
                        break;
                    case Enumerations.DistanceUnits.Meters:
                        Meters = value;
                        break;
                    case Enumerations.DistanceUnits.NauticalMiles:
                        NauticalMiles = value;
                        break;
                    default:
                        throw new Exception("Invalid Distance Unit Specified");
                }
            }
        }
    }
}
