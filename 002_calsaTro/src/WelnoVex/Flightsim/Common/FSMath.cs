#region Using Directives

using System;

using WelnoVex.Flightsim.Types;

#endregion

namespace WelnoVex.Flightsim.Common
{
  /// <summary>
  ///   Flight Simulator related mathematical functions.
  /// </summary>
  /// <remarks>
  ///   Based on formulas found from:
  ///     NASA: http://www.nasa.gov/centers/wallops/pdf/167771main_2005TL23.pdf
  /// </remarks>
  public static class FSMath
  {
    /// <summary>
    ///   Calculated the Forward Azimuth from the Start Point to the End Point.
    /// </summary>
    /// <param name = "startPoint">Starting Coordinate</param>
    /// <param name = "endPoint">End Coordinate</param>
    /// <returns>
    ///   Forward Azimuth in Degrees.
    /// </returns>
    public static double bearing(FSPoint startPoint, FSPoint endPoint)
    {
      double startLat,startLon,endLat,endLon;

      // Convert to Radians
      startLat = FSConvert.DegreesToRadians(startPoint.Latitude.Decimal);
      // Longitudes are negated here and in the other great-circle methods, so west is positive
      // inside the formulas. The signs of the atan2 terms depend on this.
      startLon = FSConvert.DegreesToRadians(startPoint.Longitude.Decimal) * -1;

      endLat = FSConvert.DegreesToRadians(endPoint.Latitude.Decimal);
      endLon = FSConvert.DegreesToRadians(endPoint.Longitude.Decimal) * -1;
      
      // calculate bearing
      double value = Math.Atan2(Math.Sin(startLon - endLon) * Math.Cos(endLat),
                                Math.Cos(startLat) * Math.Sin(endLat) -
                                        Math.Sin(startLat) * Math.Cos(endLat) * Math.Cos(startLon - endLon));
      
      // convert to degrees
      double modulus = 2 * Math.PI;
      // Folds atan2's (-π, π] into [0, 2π), so the result lies in [0, 360). Example: due east from
      // (0, 0) to (0, 1) gives 90, and equal points give 0.
      value = value - modulus * Math.Floor(value / modulus);
      return FSConvert.RadiansToDegrees(value);
    }

    /// <summary>
    ///   Calculated the End Point Coordinates
    /// </summary>
    /// <param name = "startPoint">Starting Coordinate</param>
    /// <param name = "distance">Distance in Meters</param>
    /// <param name = "bearing">Traveling Direction in Degrees.</param>
    /// <returns>
    ///   End Point Coordinates.
    /// </returns>
    public static FSPoint terminalCoords(FSPoint startPoint, double distance, double bearing)
    {
      double startLat,startLon,distanceRadian,bearingRadians, a, endLat, endLon;
      
      // Convert to Radians
      startLat = FSConvert.DegreesToRadians(startPoint.Latitude.Decimal);
      startLon = FSConvert.DegreesToRadians(startPoint.Longitude.Decimal) * -1;
      // The distance becomes an arc angle in radians for the spherical formulas.
      distanceRadian = FSConvert.MetersToDrad(distance);
      bearingRadians = FSConvert.DegreesToRadians(bearing);

      // Calculate
      // Intermediate: a = asin(sin(lat1)*cos(d/R) + cos(lat1)*sin(d/R)*cos(tc))
      a = Math.Asin(Math.Sin(startLat) * Math.Cos(distanceRadian) + Math.Cos(startLat) * Math.Sin(distanceRadian) * Math.Cos(bearingRadians));

      endLat = a;
      
      // Intermediate: lon = atan2(sin(d/R) * sin(tc) * cos(lat1), cos(d/R) – sin(lat1) * sin(lat2))
      endLon = Math.Atan2(Math.Sin(bearingRadians) * Math.Sin(distanceRadian) * Math.Cos(startLat), Math.Cos(distanceRadian) - Math.Sin(startLat) * Math.Sin(endLat));

      // Intermediate: lon = lon1 – atan2(sin(d/R) * sin(tc) * cos(lat1), cos(d/R) – sin(lat1) * sin(lat2))
      double x = startLon - endLon + Math.PI;
      double modulus = 2 * Math.PI;
      // Wraps lon1 - dlon into [-π, π) before negating back. Example: from (0, 0), 1852 m at
      // bearing 90 ends at latitude 0, longitude 1/60 degree.
      endLon = x - modulus * Math.Floor(x / modulus) - Math.PI;

      // create endpoint
      FSPoint ret = new FSPoint();
      ret.Latitude.Decimal = FSConvert.RadiansToDegrees(endLat);
      ret.Longitude.Decimal = FSConvert.RadiansToDegrees(endLon) * -1;
      return ret;
    }

    /// <summary>
    ///   Convert bearing (0 to 360) and (-360 to 0).
    /// </summary>
    /// <param name = "bearing">bearing in degrees</param>
    /// <returns>
    ///   Bearing within range
    /// </returns>
    public static double boxBearing(double bearing)
    {
      // Only one correction is made: -30 gives 330 and 400 gives 40, but 360 stays 360 and -400
      // stays -40. Inputs in [-360, 720] land in [0, 360].
      if (bearing < 0)
      {
        bearing = bearing + 360;
      }
      else if (bearing > 360)
      {
        bearing = bearing - 360;
      }
      
      return bearing;
    }

    /// <summary>
    ///   Returns the angle between 3 Coordinates where pointB
    ///   is the apex of angle.
    /// </summary>
    /// <param name = "PointA">Point A.</param>
    /// <param name = "pointB">Point B.</param>
    /// <param name = "pointC">Point C.</param>
    /// <returns>
    ///   Angle between Point A - B - C in Degrees.
    /// </returns>
    /// <remarks>
    ///   Uses the Dot and Cross Product of 2D Vectors.
    /// </remarks>
    public static double angleBetweenVectors(FSPoint PointA, FSPoint pointB, FSPoint pointC)
    {
      // get vectors
      double uX = PointA.Latitude.Decimal - pointB.Latitude.Decimal;
      // Latitude and longitude degrees are used as flat x and y. The result is signed in (-180,
      // 180] and is positive when turning from A to C is clockwise on a north-up map. Example: A
      // north of B and C east of B gives 90, and a point equal to B gives 0.
      double uY = PointA.Longitude.Decimal - pointB.Longitude.Decimal;
      double vX = pointC.Latitude.Decimal - pointB.Latitude.Decimal;
      double vY = pointC.Longitude.Decimal - pointB.Longitude.Decimal;

      // calculate dot product
      double dot = uX * vX + uY * vY;

      // cross product
      double cross = uX * vY - uY * vX;

      // calculate degree
      return FSConvert.RadiansToDegrees(Math.Atan2(cross, dot));
    }

    /// <summary>
    ///   Determine if point is inside a polygon
    /// </summary>
    /// <param name = "testPoint">Point to test</param>
    /// <param name = "polyPoints">Polygon points</param>
    /// <returns>
    ///   TRUE if inside, FALSE if not
    /// </returns>
    public static bool pointInsidePoly(FSPoint testPoint, FSPoint[] polyPoints)
    {
      double angle = 0;

      // get sum of angles formed with sides of polygon
      for (int i = polyPoints.Length - 1,I=0; I <= i - 1; I++)
      {
        angle += angleBetweenVectors(polyPoints[I], testPoint, polyPoints[I + 1]);
      }
      
      // if 360 then inside else outside
      return (Math.Abs(angle) > 180);
    }

    /// <summary>
    ///   Determine the top/left and bottom/right points as a bounding box around a seriese of points
    /// </summary>
    /// <param name = "polyPoints">Points to be inside the bounding box</param>
    /// <param name = "topLeft">Top/Left corner of bounding box</param>
    /// <param name = "bottomRight">Bottom/Right corner of bounding box</param>
    public static void polyBoundingBox(FSPoint[] polyPoints, ref FSPoint topLeft, ref FSPoint bottomRight)
    {
      // The start values are inverted extremes, so the first point sets every bound. An empty
      // array leaves topLeft at (-90, 180) and bottomRight at (90, -180). Longitudes are compared
      // as plain numbers, so points on both sides of ±180 give a box spanning nearly the whole
      // range.
      double fMaxLat=-90, fMinLat=90, fMaxLon=-180, fMinLon=180;

      // loop through points updating bounding box values
      for (int i = polyPoints.Length - 1,I=0; I <= i; I++)
      {
        if (polyPoints[I].Latitude.Decimal > fMaxLat)
        {
          fMaxLat = polyPoints[I].Latitude.Decimal;
        }

        if (polyPoints[I].Latitude.Decimal < fMinLat)
        {
          fMinLat = polyPoints[I].Latitude.Decimal;
        }

        if (polyPoints[I].Longitude.Decimal > fMaxLon)
        {
          fMaxLon = polyPoints[I].Longitude.Decimal;
        }

        if (polyPoints[I].Longitude.Decimal < fMinLon)
        {
          fMinLon = polyPoints[I].Longitude.Decimal;
        }
      }

      // create return points
      topLeft.Latitude.Decimal = fMaxLat;
      // topLeft takes the highest latitude and lowest longitude, and bottomRight takes the
      // reverse.
      topLeft.Longitude.Decimal = fMinLon;

      bottomRight.Latitude.Decimal = fMinLat;
      bottomRight.Longitude.Decimal = fMaxLon;
    }

    /// <summary>
    ///   Calculate the crude area of a bounding box
    /// </summary>
    /// <param name = "topLeft">Top/Left corner of box</param>
    /// <param name = "bottomRight">Bottom/Right corner of box</param>
    /// <returns>
    ///   Box area in meters
    /// </returns>
    public static double boxArea(FSPoint topLeft, FSPoint bottomRight)
    {
      // create top/right and bottom/left
      FSPoint topRight = new FSPoint();
      // The extra corners let the width run along the top edge and the height along the left edge.
      // The width is measured at the top latitude only, and the result is in square meters.
      topRight.Latitude.Decimal = topLeft.Latitude.Decimal;
      topRight.Longitude.Decimal = bottomRight.Longitude.Decimal;

      FSPoint bottomLeft = new FSPoint();
      bottomLeft.Latitude.Decimal = bottomRight.Latitude.Decimal;
      bottomLeft.Longitude.Decimal = topLeft.Longitude.Decimal;

      // distances
      double width = Distance(topLeft, topRight);
      double height = Distance(topLeft, bottomLeft);

      return width * height;
    }

    /// <summary>
    ///   Distance between 2 points in Meters using the "Great Circle" method
    /// </summary>
    /// <param name = "startPoint">Coordinate 1</param>
    /// <param name = "endPoint">Coordinate 2</param>
    /// <returns>
    ///   Distance in meters
    /// </returns>
    public static double Distance(FSPoint startPoint, FSPoint endPoint)
    {
      // calculate in radians
      double startLat = FSConvert.DegreesToRadians(startPoint.Latitude.Decimal);
      // Negating longitude does not change the distance, since the difference is squared.
      double startLon = FSConvert.DegreesToRadians(startPoint.Longitude.Decimal) * -1;

      double endLat = FSConvert.DegreesToRadians(endPoint.Latitude.Decimal);
      double endLon = FSConvert.DegreesToRadians(endPoint.Longitude.Decimal) * -1;

      // Example: (0, 0) to (0, 1) gives 1 degree of arc, 0.0174533 rad, which DradtoMeters turns
      // into about 111120 m.
      double a = 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin((startLat - endLat) / 2), 2) + Math.Cos(startLat) * Math.Cos(endLat) * Math.Pow(Math.Sin((startLon - endLon) / 2), 2)));
      
      // Return Distance in Meters.
      return FSConvert.DradtoMeters(a);
    }

    /// <summary>
    ///   Manual method of offsetting points in the Cartesian Plane for small distances.
    /// </summary>
    /// <param name = "fLat">Latitude of Start</param>
    /// <param name = "fLon">Longitude of Start</param>
    /// <param name = "fX">Longitude Offset</param>
    /// <param name = "fY">Latitude Offset</param>
    /// <param name = "fEndLat">Ending Latitude</param>
    /// <param name = "fEndLon">Ending Longitude</param>
    /// <remarks>
    ///   DOES NOT WORK FOR LONG DISTANCE CALCULATIONS!
    /// </remarks>
    public static void OffsetCoords(double fLat, double fLon, double fX, double fY, ref double fEndLat, ref double fEndLon)
    {
      // fX and fY are meters east and north, and each uses its own circumference. At the equator,
      // 111319 m of fX is 1 degree of longitude, and 111131 m of fY is 1 degree of latitude.
      double fSpherical_Polar_Meridian = 40007000;
      double kEarthCircumference = 40075000;

      double fLatR, fLonR, fDeltaRLongitude, fDeltaRadians, r, m;

      fLatR = FSConvert.DegreesToRadians(fLat);
      fLonR = FSConvert.DegreesToRadians(fLon);

      fDeltaRLongitude = fX / kEarthCircumference * Math.PI * 2;
      fDeltaRadians = fY / fSpherical_Polar_Meridian * Math.PI * 2;

      if (fDeltaRLongitude != 0 || fDeltaRadians != 0)
      {
        m = Math.Sin(fLatR);
        r = Math.Cos(fLatR);
        // Within about 0.00006 degree of a pole, the longitude is left unchanged.
        if (r < 0.000001)
        {
          r = 0;
        }
        else
        {
          // Solves cos(arc) = sin²(lat) + cos²(lat)·cos(dLon) for dLon, the longitude change for
          // an east-west arc at this latitude. Values outside [-1, 1] are set to 0 or π.
          double v1 = (Math.Cos(fDeltaRLongitude) - m * m) / (r * r);
          if (v1 > 1)
          {
            r = 0;
          }
          else if (v1 < -1)
          {
            r = Math.PI;
          }
          else if (!(v1 == 0))
          {
            r = Math.Acos(v1);
          }
          else
          {
            r = 0;
          }
        }
      }
      else
      {
        r = 0;
      }

      double fEndLatR = fLatR + fDeltaRadians;
      double fEndLonR;
      // acos never returns a negative, so the sign of fX picks the direction. Latitude is added
      // without clamping past ±90.
      if (fDeltaRLongitude > 0)
        fEndLonR = fLonR + r;
      else
        fEndLonR = fLonR - r;

      fEndLat = FSConvert.RadiansToDegrees(fEndLatR);
      fEndLon = FSConvert.RadiansToDegrees(fEndLonR);
    }
  }
}
