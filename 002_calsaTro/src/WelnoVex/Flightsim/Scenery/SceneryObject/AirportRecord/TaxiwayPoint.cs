/*
 * Models one taxiway point that is built from a 12-byte binary record or from an XML node and
 * written back as a TaxiwayPoint element. The index supplied by the caller, or read from XML,
 * names the point and is emitted as an attribute. On output the point is placed by biasX/biasZ
 * offsets when both coordinates are exactly zero, and by lat/lon otherwise. Both reading paths
 * overwrite the name with "TaxiwayPoint " plus the index.
 */
using System;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Types;
using System.ComponentModel;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
  /// <summary>
  /// Taxiway Point
  /// </summary>
  [Serializable]
  public class TaxiwayPoint : SceneryBase
  {
    private TaxiwayPointType taxipointType;
    private ForwardReverse direction;
    private int index;
    /// <summary>
    /// The bias offsets are written only when latitude and longitude are both zero, and are ignored
    /// otherwise.
    /// </summary>
    private FSDimension biasX = new FSDimension();
    private FSDimension biasZ = new FSDimension();
    
    public TaxiwayPoint(string objectName, int indexer, byte[] rawdata, int offset, SceneryBase parent)
    {
      this.parent = parent;
      this.offset = offset;
      constructor(objectName, indexer);
      if (rawdata.Length > 1) Decompile(rawdata);
    }

    public TaxiwayPoint(string objectName, int indexer, Chilkat.Xml xmlNode, SceneryBase parent)
    {
      this.parent = parent;
      constructor(objectName, indexer);
      ReadXml(xmlNode);
    }

    /// <summary>
    /// The default name uses the custom format " ####", so index 5 gives "TaxiwayPoint 5" and index
    /// 0 gives "TaxiwayPoint " because # drops a lone zero.
    /// </summary>
    private void constructor(string objectName, int indexer)
    {
      index = indexer;
      type = SceneryObjectType.TaxiwayPoint;
      if (objectName != string.Empty)
        name = objectName;
      else
        name = type.ToString() + indexer.ToString(" ####");
      compiler = FSCompiler.BGLComp;
    }

    public override string Code(FSVersion compileVersion, FileType fileType)
    {
      XmlCode data = new XmlCode(false);

      data.OpenElement("TaxiwayPoint");

      if (fileType == FileType.SDE)
        data.Include(base.Code(compileVersion, fileType));

      data.Attribute("index", index, false);
      data.Attribute("type", taxipointType.ToString(), false);
      data.Attribute("orientation", direction.ToString(), false);

      // A point lying exactly at 0,0 is indistinguishable from a point with no coordinates, so it
      // is written with bias offsets instead of lat/lon.
      if (latitude.Decimal == 0 && longitude.Decimal == 0)
      {
        data.Attribute("biasX", biasX.Value, biasX.Format, false);
        data.CloseElement("biasZ", biasZ.Value, biasZ.Format);
      }
      else
      {
        data.Attribute("lat", latitude.Decimal, false);
        data.CloseElement("lon", longitude.Decimal);
      }
      
      return data.Output;
    }

    public override ObjectDraw Draw()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    /// <summary>
    /// Record layout: type byte at 0, direction byte at 1, an unlabelled word at 2, and longitude
    /// and latitude as 32-bit ints at 4 and 8. The two bytes are cast to their enums without range
    /// checks.
    /// </summary>
    public override void Decompile(byte[] rawdata)
    {
      base.Decompile(rawdata);

      addOffset("type", 0, DataType.Byte);
      addOffset("direction", 1, DataType.Byte);
      addOffset("unknown", 2, DataType.Word);
      addOffset("longitude", 4, DataType.DWord);
      addOffset("latitude", 8, DataType.DWord);

      taxipointType = (TaxiwayPointType)rawdata[0];
      direction = (ForwardReverse)rawdata[1];
      longitude.Bgl = BitConverter.ToInt32(rawdata, 4);
      latitude.Bgl = BitConverter.ToInt32(rawdata, 8);
      // Replaces any name passed to the constructor.
      name = "TaxiwayPoint " + index.ToString();
    }

    public override void ReadXml(Chilkat.Xml data)
    {
      base.ReadXml(data);
      
      int attributeCount = xmlNode.NumAttributes;
      string attributeName;
      string attributeValue;
      for (int a = 0; a < attributeCount; a++)
      {
        attributeName = xmlNode.GetAttributeName(a);
        if (attributeName.Substring(0,3) == "sde")
          continue;
        
        attributeValue = xmlNode.GetAttributeValue(a);
        switch (attributeName)
        {
          case "index":
            // int.Parse throws on a non-integer value.
            index = int.Parse(attributeValue);
            break;
          case "type":
            // Enum.Parse matches the names that Code writes with ToString, so a written point
            // reads back the same way; an unknown name throws.
            taxipointType = (TaxiwayPointType)Enum.Parse(typeof(TaxiwayPointType), attributeValue);
            break;
          case "orientation":
            direction = (ForwardReverse)Enum.Parse(typeof(ForwardReverse), attributeValue);
            break;
          case "lat":
            latitude.Xml = attributeValue;
            break;
          case "lon":
            longitude.Xml = attributeValue;
            break;
          case "biasX":
            biasX.Xml = attributeValue;
            break;
          case "biasZ":
            biasZ.Xml = attributeValue;
            break;
          default:
            throw new Exception("Unknown attribute " + attributeName + " found");
        }
      }
      // Runs after the loop, so the name reflects the index from the XML when one is present,
      // otherwise the constructor's index.
      name = "TaxiwayPoint " + index.ToString();
    }

    [Category("Description")]
    public TaxiwayPointType PointType
    {
      get { return taxipointType; }
      set { taxipointType = value; }
    }

    [Category("Description")]
    public ForwardReverse Orientation
    {
      get { return direction; }
      set { direction = value; }
    }

    [Category("Location")]
    public string Latitude
    {
      get { return latitude.Value; }
      set { latitude.Value = value; }
    }

    [Category("Location")]
    public string Longitude
    {
      get { return longitude.Value; }
      set { longitude.Value = value; }
    }

    [Category("Location")]
    public double BiasX
    {
      get { return biasX.Value; }
      set { biasX.Value = value; }
    }

    [Category("Location")]
    public double BiasZ
    {
      get { return biasZ.Value; }
      set { biasZ.Value = value; }
    }

    [Category("Object")]
    public int Index
    {
      get { return index; }
      set { index = value; }
    }

    /// <summary>
    /// The absolute value drops the hemisphere sign, so -33.5 becomes 33.5.
    /// </summary>
    [Browsable(false)]
    public double DecimalLat
    {
      get { return Math.Abs(latitude.Decimal); }
    }

    [Browsable(false)]
    public double DecimalLon
    {
      get { return Math.Abs(longitude.Decimal); }
    }
  }
}
