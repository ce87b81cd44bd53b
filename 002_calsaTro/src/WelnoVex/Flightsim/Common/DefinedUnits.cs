/*
 * Keeps the units for showing distances, altitudes, coordinates and dimensions as static fields
 * behind plain get/set properties, so one value is shared by the whole process and any setter
 * changes what every reader sees. Defaults are meters for distance, altitude and dimension and DDM
 * for coordinates.
 */
using WelnoVex.Flightsim.Enumerations;

namespace WelnoVex.Flightsim.Common
{
	/// <summary>
	/// Units used to show distances, altitudes, coordinates and dimensions.
	/// </summary>
	public static class DefinedUnits
	{
		//------------ Fields ----------------
		static DistanceUnits    distance    = DistanceUnits.Meters;
		static AltitudeUnits    altitude    = AltitudeUnits.Meters;
		static CoordinateUnits  coordinates = CoordinateUnits.DDM;
		static DimensionUnits   dimension   = DimensionUnits.Meters;

		public static DimensionUnits  Dimension
		{
			get{ return dimension; }
			set{ dimension = value; }
		}
		public static DistanceUnits  Distance
		{
			get{ return distance; }
			set{ distance = value; }
		}

		public static AltitudeUnits  Altitude
		{
			get{ return altitude; }
			set{ altitude = value; }
		}

		public static CoordinateUnits Coordinates
		{
			get{ return coordinates; }
			set { coordinates = value; }
		}



	}// end Class
}
