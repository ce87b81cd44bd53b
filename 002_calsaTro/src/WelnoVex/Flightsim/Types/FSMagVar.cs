/*
 * Holds a magnetic variation in signed degrees and converts it to radians, a 0–360 Bgl form, and a
 * 16-bit FSUIPC form.
 */
using System;

namespace WelnoVex.Flightsim.Types
{
	[Serializable]
	public struct FSMagVar
	{
		#region Variables

		private double magVar;

		#endregion

		#region Properties

		public double Degrees
		{
			get { return magVar; }
			set { magVar = value; }
		}

		public double Radians
		{
			
			get {return Common.FSConvert.DegreesToRadians(magVar);}
			set { magVar = Common.FSConvert.RadiansToDegrees(value); }
		}


		public float Bgl
		{
			get 
			{
				// Negative degrees wrap up by 360, so −5 becomes 355. The setter reverses this, so
				// 355 becomes −5.
				if (magVar < 0) return (float) (magVar + 360);
				return (float) magVar;
			}
			set 
			{
				magVar = value;
				if (magVar >= 180) magVar -= 360;
			}
		}
		public short FSUIPC
		{
			// A full turn maps to 65536 units, truncated to short, so 10° gives 1820.
			get { return (short) ((magVar / 360) * 65536); }
			set { magVar = (value * 360d) / 65536d; }
		}
		#endregion
		#region Overloads
		public override string ToString()
		{
			return Degrees.ToString();
		}
		#endregion
	}
}
