using System;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
    [Serializable()]
    public class TaxiwaySign : SceneryBase
    {
        #region Attributes
        /// <summary>
        /// Starts empty so the Replace calls in Code have a string to work on before any label is
        /// assigned.
        /// </summary>
        private string label = string.Empty;
        private TaxiSignSize size;
        private TaxiSignJustification justification;
        private FSIdent airportIdent = new FSIdent(false);
        private float latOffset;
        private float lonOffset;
        private bool onAirport;
        private double arpOffset;
        private ImageComplexity imageComplexity;

        #endregion

        #region Constructors

        public TaxiwaySign(string objectName, byte[] rawdata, int offset, SceneryBase parent)
            : base()
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);

            if (rawdata.Length > 1)
            {
                Decompile(rawdata);
            }

        }

        public TaxiwaySign(string objectName, Chilkat.Xml xmlNode, SceneryBase parent) : base()
        {
            this.parent = parent;
            constructor(objectName);
            ReadXml(xmlNode);
        }

        private void constructor(string objectName)
        {
            this.type = SceneryObjectType.TaxiwaySign;
            // An empty name falls back to the type name, giving "TaxiwaySign".
            if (objectName != String.Empty)
                name = objectName;
            else
                name = type.ToString();
            compiler = SceneryFile.FSCompiler.BGLComp;
        }

        #endregion

        #region Codes
        public override string Code(FSVersion compileVersion, SceneryFile.FileType fileType)
        {
            XmlCode xmlOutput = new XmlCode(false);
            xmlOutput.OpenElement("TaxiwaySign");

            if (fileType == SceneryFile.FileType.SDE)
                xmlOutput.Include(base.Code(compileVersion, fileType));

            xmlOutput.Attribute("lat", latitude.Value, false);
            xmlOutput.Attribute("lon", longitude.Value, false);
            xmlOutput.Attribute("heading", heading, false);
            // Angle brackets in the label are replaced with entities before it becomes an
            // attribute value, so a label like <A> is written as &lt;A&gt;.
            string xmlLabel = label.Replace("<","&lt;");
            xmlLabel = xmlLabel.Replace(">","&gt;");
            xmlOutput.Attribute("label", xmlLabel, false);
            xmlOutput.Attribute("size", size.ToString(), false);
            xmlOutput.CloseElement("justification", justification.ToString());

            return xmlOutput.Output;

        }
        #endregion

        #region Draw
        public override ObjectDraw Draw()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        #region decompiling
        public void signDecompile(Byte[] rawdata, FSLatitude refLatitude, FSLongitude refLongitude,string text)
        {
            // Get the offset in meters that the taxi sign is from the reference latitude and longitude
            // Unknown: this value can be huge if airport file used with base. 

            base.Decompile(rawdata);
            lonOffset = BitConverter.ToSingle(rawdata, 0);
            latOffset = BitConverter.ToSingle(rawdata, 4);

            addOffset("longitudeOffset", 0, DataType.Float);
            addOffset("latitudeOffset", 4, DataType.Float);
            addOffset("heading", 8, DataType.Word);
            addOffset("signSize", 10, DataType.Byte);
            addOffset("justification", 11, DataType.Byte);

            // Latitude is the reference latitude plus the metre offset divided by a fixed
            // per-degree factor. For example, a latOffset of 1111.3 adds about 0.01 degrees.
            latitude.Decimal = refLatitude.Decimal + (latOffset / 111130.55555555556);
            // Longitude divides by a similar factor scaled by the cosine of the latitude just
            // computed, so latitude must be set first. At latitude 60 the cosine is 0.5, and a
            // lonOffset of 1113.19 adds about 0.02 degrees.
            longitude.Decimal = refLongitude.Decimal + (lonOffset /
                (111319.44444444444 * Math.Cos(FSConvert.DegreesToRadians(latitude.Decimal))));
            // The unsigned 16-bit heading spans a full circle: 16384 gives 90 degrees, and 65535
            // gives just under 360.
            heading = BitConverter.ToUInt16(rawdata, 8) * 360.0 / 65536;
            size = (TaxiSignSize)rawdata[10];
            // The stored byte is clamped to 1 or 2 before the cast: 0 becomes 1, and 3 or more
            // becomes 2.
            int bField = rawdata[11];	// the enumerations are not binary
            if (bField < 1) bField = 1;
            if (bField > 2) bField = 2;
            justification = ((TaxiSignJustification)bField);
            // The label comes from the text argument. The bytes from offset 12 to the end of the
            // record are only recorded in the offset listing.
            label = text;
            addOffset("label", 12, DataType.String, ByteArray.Get(rawdata, 12, rawdata.Length - 12));
            // The display name is rebuilt from the label, replacing whatever name the constructor
            // set; ReadXml does the same after parsing.
            name = "Taxiway Sign  " + this.label;
        
        }


        public override void ReadXml(Chilkat.Xml data)
        {
            base.ReadXml(data);

            // Attributes are read from the inherited xmlNode field, not from the data parameter,
            // after base.ReadXml has run. Names starting with sde are skipped, and any name
            // without a case below throws.
            int numAttributes = xmlNode.NumAttributes;
            String attName, attVal;
            for (int pt = 0; pt < numAttributes; pt++)
            {
                attName = xmlNode.GetAttributeName(pt);
                if (attName.Substring(0, 3) == "sde")
                    continue;
                attVal = xmlNode.GetAttributeValue(pt);
                switch (attName)
                {
                    case "lat":
                        latitude.Xml = attVal;
                        break;
                    case "lon":
                        longitude.Xml = attVal;
                        break;
                    case "heading":
                        // Heading is parsed with the invariant culture, so a decimal point reads
                        // the same under any locale. Size and justification must match enum member
                        // names, or Enum.Parse throws.
                        heading = double.Parse(attVal, System.Globalization.NumberFormatInfo.InvariantInfo);
                        break;
                    case "label":
                        label = attVal;
                        break;
                    case "size":
                        size = (TaxiSignSize)Enum.Parse(typeof(TaxiSignSize), attVal);
                        break;
                    case "justification":
                        justification = (TaxiSignJustification)Enum.Parse(typeof(TaxiSignJustification), attVal);
                        break;
                    default:
                        throw new Exception("Unknown attribute " + attName + " found");

                }
            }
            name = "Taxiway Sign  " + this.label;

        }

        /// <summary>
        /// Returns the distance from the given origin to the position of the taxiway sign
        /// </summary>
        /// <param name="origin"></param>
        /// <returns></returns>
        public double Distance(FSPoint origin)
        {
            // Builds a point from the sign's decimal coordinates and lets FSMath.Distance measure
            // from origin to it.
            FSPoint targetPoint = new FSPoint();
            targetPoint.Latitude.Decimal = latitude.Decimal;
            targetPoint.Longitude.Decimal = longitude.Decimal;

            double range = FSMath.Distance(origin, targetPoint);

            return range;
        }

        private double convertBiasLat(double latitude, double biasLat)
        {
            // +ve biasLat moves to north, -ve to moves to south
            // +ve biasLon moves to east, -ve moves to moves to west

            // First calculate the Latitude
            double latIncrement = biasLat * 360 / 40000700;
            return latitude + latIncrement;
        }

        private double convertBiasLon(double latitude, double longitude, double biasLon)
        {
            double latRad = FSConvert.DegreesToRadians(latitude);

            double lonIncrement = (biasLon * 360 / 40000700);
            return longitude + (lonIncrement / Math.Cos(latRad));
        }
        
        #endregion

        #region Properties

        [System.ComponentModel.Browsable(false)]
        public double DecimalLat
        {
            get
            {
                // Absolute value, so the hemisphere sign is dropped: -33.9 and 33.9 both give
                // 33.9.
                return Math.Abs(latitude.Decimal);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public double DecimalLon
        {
            get
            {
                // As with DecimalLat, the sign of the longitude is dropped.
                return Math.Abs(longitude.Decimal);
            }
        }

        [System.ComponentModel.Category("Description"), System.ComponentModel.ReadOnly(true)]
        public ImageComplexity Complexity
        {
            get { return imageComplexity; }
            set { imageComplexity = value; }

        }

        [System.ComponentModel.Category("Debug"), System.ComponentModel.Browsable(false)]
      public double ARPOffset
      {
         get
         {
            return arpOffset;
         }
         set
         {
             arpOffset = value;
         }
      }

      [System.ComponentModel.Category("Debug"), System.ComponentModel.ReadOnly(true), System.ComponentModel.Browsable(false)]
      public bool OnAirport
      {
         get
         {
            return onAirport;
         }
         set
         {
             onAirport = value;
         }
      }

      [System.ComponentModel.Category("Debug")]
      public float LatOffset
      {
         get
         {
            return latOffset;
         }
         set
         {
             latOffset = value;
         }
      }

      [System.ComponentModel.Category("Debug")]
      public float LonOffset
      {
         get
         {
              return lonOffset;
         }
         set
         {
             lonOffset = value;
         }
      }


      [System.ComponentModel.Category("Location")]
      public string Latitude
      {
         get
         {
            return latitude.Value;
         }
         set
         {
             latitude.Value = value;
         }
      }

      [System.ComponentModel.Category("Location")]
      public string Longitude
      {
         get
         {
            return longitude.Value;
         }
         set
         {
             longitude.Value = value;
         }
      }

      [System.ComponentModel.Category("Location")]
      public double Heading
      {
         get
         {
            return heading;
         }
         set
         {
             heading = value;
         }
      }

      [System.ComponentModel.Category("Description")]
      public TaxiSignSize Size
      {
         get
         {
            return size;
         }
         set
         {
             size = value;
         }
      }

      [System.ComponentModel.Category("Description")]
      public TaxiSignJustification Justification
      {
         get
         {
            return justification;
         }
         set
         {
             justification = value;
         }
      }

      [System.ComponentModel.Category("Description")]
      public string Label
      {
         get
         {
            return label;
         }
         set
         {
             label = value;
         }
      }

        #endregion
    }
}
