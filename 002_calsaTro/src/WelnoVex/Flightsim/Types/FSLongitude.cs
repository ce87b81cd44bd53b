/*
 * Stores a longitude in decimal degrees and converts it to and from degrees-and-decimal-minutes
 * text, BGL integers and FSUIPC 64-bit values. Every setter writes the single longitude field. Xml
 * picks DDM or decimal parsing by the first character, and Value picks it by the global
 * DefinedUnits.Coordinates setting.
 */
using System;
using System.Text;
using Microsoft.VisualBasic;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Common;
using GeneralX=WelnoVex.General;

namespace WelnoVex.Flightsim.Types {
	/// <summary>
	/// Summary description for FSLongitude.
	/// </summary>
	[Serializable]
	public class FSLongitude {
		private double	longitude;
		private int		fsuipcOffset=0x568;

		public FSLongitude() {
			longitude=0.0;
		}
		public double Decimal {
			get {
				return longitude;
			}
			set {
				// A value outside -180..180 is dropped without error, and the previous longitude
				// stays.
				if(value < -180.0 || value > 180.0) {
				} else {
					longitude=value;
				}
			}
		}
		/// <example>
		/// Formatted in H DDD MM.mmmmmm where H=E or H=W<br>
		/// e.g. W 057 59.598000<br>
		/// </example>
		public string DDM {
			get {
				StringBuilder sb=new StringBuilder();
				double tempLon=longitude;
				if(tempLon<0.0) {
					tempLon *= -1.0;
					sb.Append("W");
				}else {
					sb.Append("E");
				}
				// Trace: -57.9933 gives "W", degrees 57 and minutes 59.598, which produce "W057
				// 59.598000".
				int degrees=(Int16)Math.Floor(tempLon);
				double minutes=(tempLon-degrees)*60;
				sb.Append(degrees.ToString("000")+" "+minutes.ToString("00.000000",
					System.Globalization.NumberFormatInfo.InvariantInfo));

				return sb.ToString();
			}
			set {
				int sign;
				string ordinal=value.Substring(0,1).ToUpper();
				// A trailing apostrophe is stripped before parsing.
				if(value.Substring(value.Length-1,1)=="'") {
					value=value.Substring(0,value.Length-1);
				}
				switch(ordinal) {
					case "E":
						sign=1;
						break;
					case "W":
						sign=-1;
						break;
					default:
						Exception ex=new Exception("Ordinal must be E or W");
						throw ex;
				}
				// InStr returns 0 when the text contains no space.
				if(Strings.InStr(value," ",Microsoft.VisualBasic.CompareMethod.Binary)==0) {
					Exception ex=new Exception("Format invalid - does not contain space");
					throw ex;
				}
				// This drops the ordinal letter. The first and second space-separated fields
				// become degrees and minutes, so "W057 59.598" gives -(57+0.9933) = -57.9933.
				value=value.Substring(1);
				double degrees=Convert.ToDouble(GeneralX.Common.NthField(value,
					" ",1), System.Globalization.NumberFormatInfo.InvariantInfo);
				double minutes=Convert.ToDouble(GeneralX.Common.NthField(value,
					" ",2), System.Globalization.NumberFormatInfo.InvariantInfo);

				longitude=sign*(degrees+(minutes/60.0));
			}
		}
		public int Bgl {
			set {
				// 805306368 steps span 360 degrees, shifted by -180: 0 gives -180 and 402653184
				// gives 0.
				longitude=value*360.0/805306368.0-180.0;
			}
		}
		public string Xml {
			set {
				// An empty string sets 0 through Decimal.
				if(value==string.Empty) {
					Decimal=0;
				} else {
					string firstChar=value.Substring(0,1).ToUpper();
					if(firstChar=="E" || firstChar=="W")
						DDM=value;
					else 
						Decimal=double.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
				}
			}
		}
		public long FSUIPC {
			get {
				// The full 2^64 range spans 360 degrees, so 90 gives 2^62.
				return (long)(longitude/360.0*(Math.Pow(65536.0,4.0)));
			}
			set {
				longitude=value*360.0/Math.Pow(65536.0,4.0);
			}
		}

		public int FSUIPCOffset {
			get {
				return fsuipcOffset;
			}
		}

		public string Value {
			set {
				if(DefinedUnits.Coordinates==CoordinateUnits.DDM)
					DDM=value;
				else
					Decimal=double.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
			}
			get {
				if(DefinedUnits.Coordinates==CoordinateUnits.DDM)
					return DDM;
				else
					return Decimal.ToString("###0.0########");
			}
		}


	}
}
