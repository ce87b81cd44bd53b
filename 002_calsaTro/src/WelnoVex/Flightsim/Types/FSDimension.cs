/*
 * Stores a length as a double in meters and converts it to and from feet, suffixed XML text, a
 * float, and whatever display unit DefinedUnits.Dimension selects. Being a struct, it is copied on
 * assignment, so the owning classes change it through their fields directly.
 */
using System;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryElement;

namespace WelnoVex.Flightsim.Types
{
	public struct FSDimension
	{
		private double distance;

		public float Bgl
		{
			get{return (float) distance;}
			set{distance = value;}
		}
		public string Xml
		{
			set
			{
				// The last character picks the unit: F is feet, N is nautical miles, and M is
				// meters; anything else means the whole string is meters. An empty string makes
				// Substring throw.
				string format = value.Substring(value.Length - 1, 1).ToUpper();
				switch (format)
				{
					case "F":
						// 10F gives 10 / 3.28083989501312 = 3.048 m. N multiplies by 1852 m per
						// nautical mile, so 0.5N gives 926 m.
						distance = double.Parse(value.Substring(0, value.Length - 1), System.Globalization.NumberFormatInfo.InvariantInfo) / 3.28083989501312;
						break;
					case "N":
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
		public double Meters
		{
			// Readers get values rounded to two decimals with banker's rounding, while the stored
			// distance keeps full precision.
			get{return Math.Round(distance, 2, MidpointRounding.ToEven);}
			set{distance = value;}
		}
		public double Feet
		{
			get{return Math.Round(distance * 3.28083989501312, 2, MidpointRounding.ToEven);}
			set{distance = value / 3.28083989501312;}
		}
		public string Format
		{
			get
			{
				switch (DefinedUnits.Dimension)
				{
					case DimensionUnits.Feet:
						return "######0.0##F";
					case DimensionUnits.Meters:
						return "######0.0##M";
					default:
						throw new Exception("Invalid Dimension Unit Specified");
				}
			}
		}
		/// <summary>
		/// Value follows the global unit setting at each call, so a value set in feet and read
		/// after switching to meters comes back converted.
		/// </summary>
		public double Value
		{
			get
			{
				switch (DefinedUnits.Dimension)
				{
					case DimensionUnits.Feet:
						return Feet;
					case DimensionUnits.Meters:
						return Meters;
					default:
						throw new Exception("Invalid Dimension Unit Specified");
				}
			}
			set
			{
				switch (DefinedUnits.Dimension)
				{
					case DimensionUnits.Feet:
						Feet = value;
						break;
					case DimensionUnits.Meters:
						Meters = value;
						break;
					default:
						throw new Exception("Invalid Dimension Unit Specified");
				}
			}
		}
	}
}
