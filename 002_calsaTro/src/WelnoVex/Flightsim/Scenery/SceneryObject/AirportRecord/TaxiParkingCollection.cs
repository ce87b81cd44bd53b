using System;
using System.Xml;

using WelnoVex.General;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
    public class TaxiParkingCollection : SceneryBase
    {
        #region Constructors
        public TaxiParkingCollection(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            if (rawdata.Length > 1)
                Decompile(rawdata);
        }
        public TaxiParkingCollection(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
        {
            this.parent = parent;
            constructor(objectName);
            ReadXml(xmlNode);
        }
        private void constructor(string objectName)
        {
            type = SceneryObjectType.TaxiwayParkings;
            if (objectName != String.Empty)
                name = objectName;
            else
                name = type.ToString();
            compiler = FSCompiler.BGLComp;
            // Registers TaxiwayParking as the child type; both the binary and the XML constructors
            // run this.
            children.Add(MetaDataFactory.New(SceneryObjectType.TaxiwayParking , 0, -1));
            treeOrder = "TaxiwayParking";
        }

        #endregion

        public override string Code(FSVersion compileVersion, FileType fileType)
        {
            XmlCode output = new XmlCode(false);

            // Children
            foreach (SceneryBase o in items)
            {
                output.Include(o.Code(compileVersion, fileType));
            }
            return (output.Output);

        }

        public override ObjectDraw Draw()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);
            // Name            Offset
            // -----           ------
            // id  
            // size
            // ID
            // Count
            // (n)              0x14              
            addOffset("id", 0, DataType.Word);
            addOffset("size", 2, DataType.DWord);
            addOffset("count", 6, DataType.Word);

            // The record id sets the fixed part of each parking entry: 36 bytes for id 61 and 20
            // bytes for every other id.
            bglID = BitConverter.ToInt16(rawdata, 0);
            int recSize = 20;
            if (bglID == 61)
                recSize = 36;
            int j = 0;
            // The first parking record starts at byte 8, right after the id, size and count
            // fields.
            for (int i = 0, count = BitConverter.ToInt16(rawdata, 6), index = 8; i < count; i++, j++)
            {
                int subHeader = BitConverter.ToInt32(rawdata, index);
                // A record's length is its fixed size plus 4 bytes per unit of the value that
                // BitMath.Unpack takes from bits 24 to 31 of its first doubleword. With id 61 and
                // a value of 2, the record spans 36 + 8 = 44 bytes, and the next record starts 44
                // bytes later.
                int actualSize = recSize + ((int)BitMath.Unpack(subHeader, 24, 31) * 4);
                // j runs in step with i and is passed as the parking's index; this.offset plus the
                // slice position gives the parking's absolute offset.
                TaxiwayParking taxiParking = new TaxiwayParking("", j, ByteArray.Get(rawdata, index, actualSize), this.offset + index, this);
                index += actualSize;
                items.Add(taxiParking);
            }
      
        }
    }
}
