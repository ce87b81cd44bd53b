/*
 * Models a DME scenery element that is filled either from a raw binary record or from an XML node,
 * and is written back out as a Dme XML element. The byte-array constructor reads the record only
 * when the array holds more than one byte, while the XML constructor always parses the node. Both
 * paths fill the same latitude, longitude, altitude and range values, which Code and the public
 * properties then use. Code adds the base class output only for SDE file types.
 */
using System;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
  /// <summary>
  /// Distance Measuring Equipment (DME)
  /// </summary>
  public class DME : SceneryBase
  {
    /// <summary>
    /// Range of the DME; it is read as a float at byte 20 and written as the last attribute of the
    /// element.
    /// </summary>
    private FSDistance range = new FSDistance();

    /// <summary>
    /// Parent and offset are stored before the shared setup runs; a rawdata of length 0 or 1 leaves
    /// every value at its default.
    /// </summary>
    public DME(string objectName, byte[] rawdata, int offset, SceneryBase parent)
    {
      this.parent = parent;
      this.offset = offset;
      constructor(objectName);
      if (rawdata.Length > 1) Decompile(rawdata);
    }

    public DME(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
    {
      this.parent = parent;
      constructor(objectName);
      ReadXml(xmlNode);
    }

    /// <summary>
    /// The type is set to DME before the base Constructor receives the name, and the compiler is
    /// then set to BGLComp.
    /// </summary>
    private void constructor(string objectName)
    {
      type = SceneryObjectType.DME;
      Constructor(objectName);
      compiler = FSCompiler.BGLComp;
    }

    /// <summary>
    /// Latitude and longitude go out as their Value strings, while altitude and range are written
    /// with their own Format; CloseElement writes range and also ends the element, so it must stay
    /// last.
    /// </summary>
    public override string Code(FSVersion compileVersion, FileType fileType)
    {
      XmlCode data = new XmlCode(false);

      data.OpenElement("Dme");
        
      if (fileType == FileType.SDE)
        data.Include(base.Code(compileVersion, fileType));
      
      data.Attribute("lat", latitude.Value, false);
      data.Attribute("lon", longitude.Value, false);
      data.Attribute("alt", altitude.Value, altitude.Format, false);
      data.CloseElement("range", range.Value, range.Format);
      
      return data.Output;
    }

    public override ObjectDraw Draw()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    /// <summary>
    /// Record layout: id word at 0, size dword at 2, an unlabelled word at 6, then longitude,
    /// latitude and altitude as 32-bit ints at 8, 12 and 16, and range as a single float at 20, so
    /// rawdata needs at least 24 bytes or BitConverter throws.
    /// </summary>
    public override void Decompile(byte[] rawdata)
    {
      base.Decompile(rawdata);

      addOffset("id", 0, DataType.Word);
      addOffset("size", 2, DataType.DWord);
      addOffset("unknown", 6, DataType.Word);
      addOffset("longitude", 8, DataType.DWord);
      addOffset("latitude", 12, DataType.DWord);
      addOffset("altitude", 16, DataType.DWord);
      addOffset("range",20,DataType.Float);

      longitude.Bgl = BitConverter.ToInt32(rawdata, 8);
      latitude.Bgl = BitConverter.ToInt32(rawdata, 12);
      altitude.Bgl = BitConverter.ToInt32(rawdata, 16);
      range.Bgl = BitConverter.ToSingle(rawdata,20);
    }

    public override void ReadXml(Chilkat.Xml data)
    {
      base.ReadXml(data);
      
      // Attributes are read from the xmlNode field, not from the data parameter.
      int attributeCount = xmlNode.NumAttributes;
      string attributeName;
      string attributeValue;
      for (int a = 0; a < attributeCount; a++)
      {
        attributeName = xmlNode.GetAttributeName(a);
        // Attributes whose names begin with "sde" are skipped; a name shorter than three
        // characters makes Substring throw.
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
          case "range":
            range.Xml = attributeValue;
            break;
          // Any other attribute name stops reading with an exception, so the XML may only use lat,
          // lon, alt and range.
          default:
            throw new Exception("Unknown attribute " + attributeName + " found");
        }
      }
    }

    [System.ComponentModel.Category("Data")]
    public string Latitude
    {
      get { return latitude.Value; }
      set { latitude.Value = value; }
    }

    [System.ComponentModel.Category("Data")]
    public string Longitude
    {
      get { return longitude.Value; }
      set { longitude.Value = value; }
    }

    [System.ComponentModel.Category("Data")]
    public double Altitude
    {
      get { return altitude.Value; }
      set { altitude.Value = value; }
    }

    [System.ComponentModel.Category("Data")]
    public double Range
    {
      get { return range.Value; }
      set { range.Value = value; }
    }
  }
}
