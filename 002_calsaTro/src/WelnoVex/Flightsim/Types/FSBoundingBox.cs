/*
 * Stores latitude and longitude limits and pads each read outward by 0.0005, so setting LatMin to
 * 10 reads back 9.9995.
 */
namespace WelnoVex.Flightsim.Types {
	using System;

	[Serializable()]
	public struct FSBoundingBox {
		private double latMin;
		private double latMax;
		private double lonMin;
		private double lonMax;

		public double LatMin { get { return latMin - 0.0005; } set { latMin = value; } }
		public double LatMax { get { return latMax + 0.0005; } set { latMax = value; } }
		public double LonMin { get { return lonMin - 0.0005; } set { lonMin = value; } }
		public double LonMax { get { return lonMax + 0.0005; } set { lonMax = value; } }
	}
}
