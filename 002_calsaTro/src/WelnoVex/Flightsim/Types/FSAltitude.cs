/*
 * Holds an altitude in metres and converts it between three forms: the BGL integer, XML text and
 * feet or metres for display. DefinedUnits.Altitude picks the unit that Value and Format use, and
 * IsAGL rides along unchanged.
 */
using System;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;

namespace WelnoVex.Flightsim.Types
{
	public struct FSAltitude
	{
		private double altitude;
		private bool isAGL;

		/// <summary>
		/// BGL altitude in 1/1000 m
		/// </summary>
		public int Bgl
		{
			// Thousandths of a metre, so 130000 gives 130 m.
			set{altitude = value / 1000d;}
		}
		public string Xml
		{
			set
			{
				// The last character picks the unit: 1000F gives 1000 / 3.2808… = 304.8 m, 130M
				// gives 130, and text with no suffix is taken as metres.
				string format = value.Substring(value.Length - 1, 1).ToUpper();
				switch (format)
				{
					case "F":
						altitude = double.Parse(value.Substring(0, value.Length - 1), System.Globalization.NumberFormatInfo.InvariantInfo) / 3.28083989501312;
						break;
					case "M":
						altitude = double.Parse(value.Substring(0, value.Length - 1), System.Globalization.NumberFormatInfo.InvariantInfo);
						break;
					default:
						altitude = double.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
						break;
				}
			}
		}
		public bool IsAGL
		{
			get{return isAGL;}
			set{isAGL = value;}
		}
		public double Meters
		{
			// Both getters round to three places with banker's rounding, while the setters store
			// the value unrounded.
			get{return Math.Round(altitude, 3, MidpointRounding.ToEven);}
			set{altitude = value;}
		}
		public double Feet
		{
			get{return Math.Round(altitude * 3.28083989501312, 3, MidpointRounding.ToEven);}
			set{altitude = value / 3.28083989501312;}
		}
		public string Format
		{
			get
			{
				// Any unit other than Feet or Meters throws, here and in Value.
				switch (DefinedUnits.Altitude)
				{
					case AltitudeUnits.Feet:
						return "######0.0##F";
					case AltitudeUnits.Meters:
						return "######0.0##M";
					default:
						throw new Exception("Invalid Altitude Unit Specified");
				}
			}
		}
		public double Value
		{
			get
			{
				switch (DefinedUnits.Altitude)
				{
					case AltitudeUnits.Feet:
						return Feet;
					case AltitudeUnits.Meters:
						return Meters;
					default:
						throw new Exception("Invalid Altitude Unit Specified");
				}
			}
			set
			{
				switch (DefinedUnits.Altitude)
				{
					case AltitudeUnits.Feet:
						Feet = value;
						break;
					case AltitudeUnits.Meters:
						Meters = value;
						break;
					default:
						throw new Exception("Invalid Altitude Unit Specified");
				}
			}
		}
	}
}
