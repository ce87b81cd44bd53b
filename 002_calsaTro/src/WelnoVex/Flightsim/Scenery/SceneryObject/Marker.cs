/*
 * Models a marker record that is built from a binary record of at least 26 bytes or from an XML
 * node, and is written back as a self-closing Marker element. Both reading paths fill the region,
 * ident, location, type and heading, then rename the object after its marker type. Unlike the DME,
 * TaxiNameCollection and TaxiwayPoint classes, it sets canCompile to true. Heading is kept in
 * degrees, so only the binary path needs to scale it.
 */
using System;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Types;
using System.ComponentModel;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
  /// <summary>
  /// Represents an Aircraft Marker obj
  /// </summary>
  [Serializable]
  public class Marker : SceneryBase
  {
    private MarkerType markerType;
    /// <summary>
    /// The ident helper is built with the flag true.
    /// </summary>
    private FSIdent ident = new FSIdent(true);
    private FSRegion region = new FSRegion();

    public Marker(string objectName, byte[] rawdata, int offset, SceneryBase parent)
    {
      this.parent = parent;
      this.offset = offset;
      constructor(objectName);
      if (rawdata.Length > 1) Decompile(rawdata);
    }

    public Marker(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
    {
      this.parent = parent;
      constructor(objectName);
      ReadXml(xmlNode);
    }

    private void constructor(string objectName)
    {
      type = SceneryObjectType.Marker;
      if (objectName != string.Empty)
        name = objectName;
      else
        name = type.ToString();
      compiler = FSCompiler.BGLComp;
      canCompile = true;
    }

    /// <summary>
    /// Region, ident and heading are passed true as the last argument, and the location and type
    /// are passed false; CloseElement with no arguments ends the element after all attributes.
    /// </summary>
    public override string Code(FSVersion compileVersion, FileType fileType)
    {
      XmlCode data = new XmlCode(false);

      data.OpenElement("Marker");

      if (fileType == FileType.SDE)
        data.Include(base.Code(compileVersion, fileType));

      data.Attribute("region", region.ID, true);
      data.Attribute("ident", ident.ID, true);
      data.Attribute("lat", latitude.Decimal, false);
      data.Attribute("lon", longitude.Decimal, false);
      data.Attribute("alt", altitude.Value, altitude.Format, false);
      data.Attribute("type", markerType.ToString(), false);
      data.Attribute("heading", heading, true);
      data.CloseElement();

      return data.Output;
    }

    public override ObjectDraw Draw()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    /// <summary>
    /// Record layout: id word at 0, size word at 2, a byte at 4, heading word at 5, type byte at 7,
    /// longitude, latitude and altitude int32 at 8, 12 and 16, ident uint32 at 20, region int16 at
    /// 24, and a word at 26.
    /// </summary>
    public override void Decompile(byte[] rawdata)
    {
      base.Decompile(rawdata);

      addOffset("id", 0, DataType.Word);
      addOffset("size", 2, DataType.Word);
      addOffset("unknown1", 4, DataType.Byte);
      addOffset("heading", 5, DataType.Word);
      addOffset("type", 7, DataType.Byte);
      addOffset("longitude", 8, DataType.DWord);
      addOffset("latitude", 12, DataType.DWord);
      addOffset("altitude", 16, DataType.DWord);
      addOffset("ident", 20, DataType.DWord);
      addOffset("region", 24, DataType.Word);
      addOffset("unknown", 26, DataType.Word);

      // The raw heading is an unsigned 16-bit value scaled by 360/65280; for example, raw 16320
      // gives 16320 × 360 / 65280 = 90 degrees, and raw 65280 gives 360.
      heading = System.BitConverter.ToUInt16(rawdata, 5) * 360d / 65280d;
      markerType = (MarkerType)rawdata[7];
      longitude.Bgl = System.BitConverter.ToInt32(rawdata, 8);
      latitude.Bgl = System.BitConverter.ToInt32(rawdata, 12);
      altitude.Bgl = System.BitConverter.ToInt32(rawdata, 16);
      // Reading the region at byte 24 means rawdata must hold at least 26 bytes or BitConverter
      // throws.
      ident.Bgl = System.BitConverter.ToUInt32(rawdata, 20);
      region.Bgl = System.BitConverter.ToInt16(rawdata, 24);
      // The name is rebuilt from the marker type, replacing any objectName.
      name = "MARKER " + markerType.ToString();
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
          case "lat":
            latitude.Xml = attributeValue;
            break;
          case "lon":
            longitude.Xml = attributeValue;
            break;
          case "alt":
            altitude.Xml = attributeValue;
            break;
          case "type":
            markerType = (MarkerType)Enum.Parse(typeof(MarkerType), attributeValue);
            break;
          case "heading":
            // Parsing uses the invariant culture, so "90.5" reads the same under any locale; the
            // XML value is already in degrees and gets no 65280 scaling.
            heading = double.Parse(attributeValue, System.Globalization.NumberFormatInfo.InvariantInfo);
            break;
          case "region":
            region.ID = attributeValue;
            break;
          case "ident":
            ident.ID = attributeValue;
            break;
          default:
            // Any attribute outside the listed names and not prefixed "sde" stops reading with an
            // exception.
            throw new Exception("Unknown attribute " + attributeName + " found");
        }
      }
      // Runs after all attributes, so the name uses the parsed type.
      name = "MARKER " + markerType.ToString();
    }

    [Description("Heading of Marker defined in degrees")]
    [Category("Object Parameters")]
    public double Heading
    {
      get { return heading; }
      set { heading = value; }
    }

    [Category("Object Parameters")]
    [Description("Marker Type")]
    public MarkerType MarkerType
    {
      get { return markerType; }
      set { markerType = value; }
    }

    [Description("Latitude of Marker")]
    [Category("Location")]
    public string Latitude
    {
      get { return latitude.Value; }
      set { latitude.Value = value; }
    }

    [Description("Longitude of Marker")]
    [Category("Location")]
    public string Longitude
    {
      get { return longitude.Value; }
      set { longitude.Value = value; }
    }

    [Category("Location")]
    [Description("Altitude of Marker")]
    public double Altitude
    {
      get { return altitude.Value; }
      set { altitude.Value = value; }
    }

    [Category("Location")]
    public string Ident
    {
      get { return ident.ID; }
      set { ident.ID = value; }
    }

    [Category("Location")]
    public string Region
    {
      get { return region.ID; }
      set { region.ID = value; }
    }
  }
}
