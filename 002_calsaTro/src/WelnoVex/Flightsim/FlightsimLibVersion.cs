using System;

namespace WelnoVex.Flightsim
{
	/// <summary>
	/// External use of calsaTro version
	/// </summary>
	public static class FlightsimLibVersion
	{
		/// <summary>
		/// Overwritten by every getter. Each read asks the executing assembly, which is this
		/// library, for its version again.
		/// </summary>
		private static Version version  = new Version();

		/// <summary>
		/// Returns a Version string number (Major.Minor.Build:00.00.00000)
		/// </summary>
		public static String Version
		{
			get
			{
				version        = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

				return version.Major.ToString("00") + "." + version.Minor.ToString("00") + "." + version.Build.ToString();
			}
		}

		/// <summary>
		/// Returns Major Version number as integer
		/// </summary>
		public static Int32 MajorVersion
		{
			get
			{
				version        = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

				return version.Major;
			}
		}

		/// <summary>
		/// Returns Minor Version number as integer
		/// </summary>
		public static Int32 MinorVersion
		{
			get
			{
				version        = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

				return version.Minor;
			}
		}

	}
}
