/*
 * Holds taxiway name entries as child items. When built from bytes, it reads a count and splits
 * the data that follows into fixed 8-byte TaxiwayName records. Code concatenates each item's
 * output in order with no wrapping element. ReadXml reads nothing, so the XML constructor adds no
 * items.
 */
using System;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Common;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
  /// <summary>
  /// Collection of TaxiwayNames
  /// </summary>
  public class TaxiNameCollection : SceneryBase
  {
    public TaxiNameCollection(string objectName, byte[] rawdata, int offset, SceneryBase parent)
    {
      this.parent = parent;
      this.offset = offset;
      constructor(objectName);
      if (rawdata.Length > 1) Decompile(rawdata);
    }

    public TaxiNameCollection(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
    {
      this.parent = parent;
      constructor(objectName);
      ReadXml(xmlNode);
    }

    /// <summary>
    /// An empty objectName falls back to the type name.
    /// </summary>
    private void constructor(string objectName)
    {
      type = SceneryObjectType.TaxiwayNames;
      if (objectName != string.Empty)
        name = objectName;
      else
        name = type.ToString();
      compiler = FSCompiler.BGLComp;
    }

    public override string Code(FSVersion compileVersion, FileType fileType)
    {
      XmlCode data = new XmlCode(false);
      foreach (SceneryBase i in items)
      {
        data.Include(i.Code(compileVersion, fileType));
      }

      return data.Output;
    }

    public override ObjectDraw Draw()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    public override void Decompile(byte[] rawdata)
    {
      base.Decompile(rawdata);

      addOffset("id", 0, DataType.Word);
      addOffset("size", 2, DataType.DWord);
      addOffset("count", 6, DataType.Word);
      TaxiwayName item;
      // The count is read as a signed 16-bit value at byte 6, and records start at byte 8. For
      // example, a count of 3 gives records at 8, 16 and 24, ending at byte 32. chunk always
      // equals i and becomes the item's index, and offset + addr gives each record's absolute
      // position.
      int count = BitConverter.ToInt16(rawdata, 6);
      int chunk = 0;
      int size = 8;
      for (int i = 0, addr = 8; i < count; i++, chunk++, addr += size)
      {
        item = new TaxiwayName("", chunk, ByteArray.Get(rawdata, addr, size), offset + addr, this);
        items.Add(item);
      }
    }

    /// <summary>
    /// Empty, so nothing from the XML node is applied.
    /// </summary>
    public override void ReadXml(Chilkat.Xml data)
    {
    }
  }
}
