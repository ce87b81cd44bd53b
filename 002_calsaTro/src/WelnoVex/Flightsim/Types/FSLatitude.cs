/*
 * Stores a latitude as signed decimal degrees, with north positive, and converts it to and from
 * several forms: degrees-and-decimal-minutes text, the integer BGL encoding, a 64-bit FSUIPC
 * value, and XML text. Value chooses between decimal and DDM text according to the global
 * DefinedUnits.Coordinates setting, both when reading and when writing.
 */
using System;
using System.Text;
using WelnoVex.Flightsim;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.General;


namespace WelnoVex.Flightsim.Types
{
	[Serializable]
	public class FSLatitude
	{
             #region globals
		double	latitude;
		int		fsuipcOffset	=	1376;
             #endregion

             #region Constructor
		public FSLatitude()
		{
			latitude	=	0.0;
		}
             #endregion

             #region Properties
		public double Decimal
		{
			get
			{
				return latitude;
			}
	  
			set
			{
				latitude	=	value;
			}
		}

		public string DDM
		{
			get
			{
				// The hemisphere letter comes from the sign, and degrees and minutes come from the
				// absolute value: -47.5 gives S47 30.000000, with no space after the letter.
				StringBuilder newString	=	new StringBuilder();

				double	realLat	=	latitude;

				if (realLat < 0)
				{
					realLat = - realLat;
					newString.Append("S");
				}
				else
				{
					newString.Append("N");
				}


				var	degrees	=	(int)Math.Abs(realLat);
				var	minutes	=	(realLat - degrees) * 60.0;
				
				newString.Append(degrees.ToString("00") + " " + minutes.ToString("00.000000", System.Globalization.NumberFormatInfo.InvariantInfo));

				return newString.ToString();
			}

			set
			{
				// Expects a hemisphere letter, then degrees and minutes separated by spaces, with
				// an optional trailing apostrophe. A first character other than N or S, or a value
				// with no space, throws.
				int		sign	=	0;

				switch (value.Substring(0,1).ToUpper())
				{
					case "N":
						sign = 1;
						break;

					case "S":
						sign = -1;
						break;

					default:
						var newException = new Exception("Invalid Format.  Ordinal must be N or S");
						throw newException;
				}

				if (value.Substring(value.Length-1, 1) == "'" )
					value =  value.Substring(0, value.Length-1);


				if (value.IndexOf(' ') != -1)
				{
					// Drops the hemisphere letter before splitting; degrees and minutes are the
					// fields NthField returns at positions 1 and 2.
					value =  value.Substring(1,value.Length-1);

					var	degrees	=	double.Parse(WelnoVex.General.Common.NthField(value, " ", 1), System.Globalization.NumberFormatInfo.InvariantInfo);
					var	minutes	=	double.Parse(WelnoVex.General.Common.NthField(value, " ", 2), System.Globalization.NumberFormatInfo.InvariantInfo);


					// The sign applies to the whole value: with S, 47 degrees and 30 minutes, the
					// result is -(47 + 30/60) = -47.5.
					latitude	=	sign * (degrees + (minutes/60.0));
				}
				else
				{
					var newException = new Exception("Format is wrong no space found");
					throw newException;
				}

			}
		}

		public int Bgl
		{
			set
			{
				// Maps the integer linearly onto 180 degrees counted south from 90 N: 0 gives 90,
				// 2^28 gives 0, and 2^29 gives -90.
				var testLat =  value * 180.0/ ((512.0) * (1024.0*1024.0));


				if (testLat > 90.0)
					latitude = - (testLat -180.0 + 90.0);
				else
					latitude = 90.0 - testLat;
			}

		}

		public string Xml
		{
			set
			{
				// Empty text means 0.0. A leading N or S selects the DDM parser; anything else is
				// parsed as decimal degrees in the invariant culture.
				if (value == string.Empty)
				{
					Decimal	=	0.0;
					return;
				}


				string	value1	=	value.Substring(0,1).ToUpper();

				if (value1 == "N" || value1 == "S")
					DDM		=	value;
				else
					Decimal	=	double.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
			}

		}


		public long FSUIPC
		{
			get
			{
				// A linear scale in which 90 degrees equals the constant; the cast to long
				// truncates toward zero.
				return (long)((latitude/90) * 4.2957189152768e+16);
			}

			set
			{
				latitude	=	( value * 90.0 / 4.2957189152768e+16 );
			}
		}

		public int FSUIPCOffset
		{
			get
			{
				return fsuipcOffset;
			}
		}

		/// <summary>
		/// Get and set must run under the same DefinedUnits.Coordinates setting, because each reads
		/// text in the form it would write. The decimal form keeps between one and nine decimals,
		/// so 45 is written as 45.0.
		/// </summary>
		public string Value
		{
			get
			{
				if (DefinedUnits.Coordinates == CoordinateUnits.DDM)
				{
					return DDM;
				}
				else
				{
					return Decimal.ToString("###0.0########");
				}
			}

			set
			{
				if (DefinedUnits.Coordinates == CoordinateUnits.DDM)
				{
					DDM	=	value;
				}
				else
				{
					Decimal	=	double.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
				}
			}
		}
             #endregion



	}
}
