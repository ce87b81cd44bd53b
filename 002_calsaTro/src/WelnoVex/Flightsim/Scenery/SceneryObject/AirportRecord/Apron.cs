using System;
using System.Xml;

using Chilkat;

using WelnoVex.General;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
    [Serializable()]
    public class Apron : SceneryBase
    {
        #region Private declarations

        private RunwaySurface surface;
        private bool drawSurface;
        private bool drawDetail;
        private int vertexCount;
        /// <summary>
        /// Used only to read bits from the packed flag byte in the second record.
        /// </summary>
        private Flags flags = new Flags();
       
        #endregion

        #region Constructors
        /// <summary>
        /// A buffer shorter than 2 bytes leaves the apron without surface, flags or vertices.
        /// </summary>
        public Apron(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            if (rawdata.Length > 1)
                Decompile(rawdata);
        }
        public Apron(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
        {
            this.parent = parent;
            constructor(objectName);
            ReadXml(xmlNode);
        }
        /// <summary>
        /// An empty objectName falls back to the enum name "Apron". loadChildren runs last, so both
        /// constructors register the Vertex child rule.
        /// </summary>
        private void constructor(string objectName)
        {
            type = SceneryObjectType.Apron;
            if (objectName != String.Empty)
                name = objectName;
            else
                name = type.ToString();
            compiler = FSCompiler.BGLComp;
            loadChildren();
        }

        #endregion

        protected override void loadChildren()
        {
            base.loadChildren();
            // Registers Vertex as the child type this object accepts, and treeOrder names the same
            // tag.
            children.Add(MetaDataFactory.New(SceneryObjectType.Vertex, 3, -1));
            treeOrder = "Vertex";
        }
        public override string Code(FSVersion compileVersion, FileType fileType)
        {
            XmlCode output = new XmlCode(false);
            output.OpenElement("Apron");
            // Base object XML is merged in only for SDE output, ahead of the apron attributes.
            if (fileType == FileType.SDE)
                output.Include(base.Code(compileVersion, fileType));
            // No loops here

            // Attributes
            output.Attribute("surface", surface.ToString(), false);
            output.Attribute("drawSurface", drawSurface, false);
            // drawDetail goes out through CloseAttribute as the final attribute, and the vertex
            // children follow it, so any new attribute belongs before this line.
            output.CloseAttribute("drawDetail", drawDetail);

            // Children
            foreach (SceneryBase o in items)
            {
                // Children are emitted in items order, which is the order they were decoded or
                // read, so vertex order survives a round trip.
                output.Include(o.Code(compileVersion, fileType));
            }
            
            output.CloseElement("Apron");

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
            // id1
            // size1
            // surface1
            // vertices1
            // a   Variable 
            addOffset("id1",         0,  DataType.Word);
            addOffset("size1",       2,  DataType.DWord);
            addOffset("surface1",    6,  DataType.Byte);
            addOffset("vertexCount1",7,  DataType.Word);

            // The surface is the single byte at offset 6, cast straight to RunwaySurface; a value
            // outside the enum is kept as a plain number.
            surface       = (RunwaySurface) rawdata[6];  
            // The count is a 16-bit value starting at byte 7 and is read as signed; vertex records
            // begin right after it, at byte 9.
            vertexCount = BitConverter.ToInt16(rawdata, 7);
            int index   = 09;
            ushort count = 8;
            // Each vertex is a fixed 8-byte slice. With vertexCount 4 the slices start at 9, 17,
            // 25 and 33, and each Vertex receives offset + index as its absolute position.
            for (int i = 0; i < this.vertexCount; i++)
            {
                Vertex v = new Vertex("Vertex " + i.ToString("000"), ByteArray.Get(rawdata, index, count), offset + index, this);
                items.Add(v);
                index += 8;
            }

            // b   Variable
            int subSize = BitConverter.ToInt32(rawdata, 2); 
            // The second record begins where the first one ends, at the value of the first
            // record's size field at byte 2, and every offset below is relative to that start. For
            // example, a first-record size of 41 puts the flag byte at 48.
            addOffset("id2",         subSize + 0,   DataType.Word);
            addOffset("size2",       subSize + 2,   DataType.DWord);
            addOffset("surface2",    subSize + 6,   DataType.Byte);
            addOffset("drawSurface", subSize + 7,   DataType.PackedByte,0,0);
            addOffset("drawDetail",  subSize + 7,   DataType.PackedByte,1,1);
            addOffset("unused",      subSize + 7,   DataType.PackedByte,2,7);
            addOffset("vertexCount2",subSize + 8,   DataType.Word);
            addOffset("triangleCount",subSize + 9,  DataType.Word);

             // Bit 0 of the flag byte holds drawSurface and bit 1 holds drawDetail; bits 2 to 7
             // are mapped as unused and are not stored.
             drawSurface = flags.Get(rawdata[subSize + 7], 0);
             drawDetail  = flags.Get(rawdata[subSize + 7], 1);
 
//0    1    drawSurface     Bit    Draw primitives for debugging: Only for Testing purposes!!!! (Flight sim has to draw an surface, when this is 0)
//1    1    drawDetail     Bit    Draw details for debugging! Only for Testing purposes!! (Flightsim has to draw a detal, when this is 0)
//2    6    –     Bit    Always 0x000000

        }
        public override void ReadXml(Chilkat.Xml data)
        {
            //<Apron surface="Cement" drawSurface="True" drawDetail="True">
            //  <Vertex x="126357.1875" y="-162258.2031" u="0" v="6.1" />
            //  <Vertex x="126014.4531" y="-163190.7969" u="1.235352" v="6.1" />
            //  <Vertex x="123301.4688" y="-162168.75" u="1.235352" v="0" />
            //  <Vertex x="123644.1953" y="-161236.2031" u="0" v="0" />
            //</Apron>


            base.ReadXml(data);
            // Attributes, order dependent
            int attCount = xmlNode.NumAttributes;
            string attName; 
            string attValue;
            // Attributes are matched by name, so their position in the element does not change the
            // result, and "sde" attributes are left to the base. Enum.Parse needs an exact
            // RunwaySurface name, and any other attribute throws.
            for (int i = 0; i < attCount; i++)
            {
                attName = xmlNode.GetAttributeName(i);
                if (attName.Substring(0,3) == "sde")
                    continue;
                attValue = xmlNode.GetAttributeValue(i);
                switch (attName)
                {
                    case ("surface"):
                        surface = (RunwaySurface)Enum.Parse(typeof(RunwaySurface), attValue);
                        break;
                    case ("drawSurface"):
                        drawSurface = FSConvert.ConvertStBool(attValue);
                        break;
                    case ("drawDetail"):
                        drawDetail = FSConvert.ConvertStBool(attValue);
                        break;
                    default:
                        throw (new Exception("Unknown attribute " + attName + " found"));
                }
            }
            // Children loop
            int tagCount= xmlNode.NumChildren;
            SceneryBase output = new SceneryBase();
            
            // Only Vertex children are accepted. Each one is built by ObjectFactory with this
            // apron as parent, and any other tag throws before that child is added.
            for (int i = 0; i < tagCount; i++)
            {
                Chilkat.Xml newNode = xmlNode.GetChild(i);

                switch (newNode.Tag)
                {
                    case ("Vertex"):
                        output = ObjectFactory.New("Vertex", newNode.Tag, newNode, this);
                        break;

                    default:
                        throw (new Exception("Unexpected Type: " + newNode.Tag + " Encountered"));
                }
                items.Add(output);
            }
        }

        #region Properties
        public RunwaySurface Surface
        {
            get { return surface; }
            set { surface = value; }

        }
        public bool DrawSurface
        {
            get { return drawSurface; }
            set { drawSurface = value;}
        }

        public bool DrawDetail
        {
            get { return drawDetail; }
            set { drawDetail = value; }
        }

        #endregion
    }
}
