using System;


using WelnoVex.General;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    /// <summary>
    /// Scenery object that holds its vertices in the inherited items list and keeps the record's
    /// polygon type and bounding box in its own fields.
    /// </summary>
    public class Geopol : SceneryBase
    {
        private GeopolType geopolType;
        private int vertexCount;
        private FSLatitude minLatitude = new FSLatitude();
        private FSLatitude maxLatitude = new FSLatitude();
        private FSLongitude minLongitude = new FSLongitude();
        private FSLongitude maxLongitude = new FSLongitude();

        #region New

        /// <summary>
        /// Builds from a raw record that starts at the given offset in the file, and passes that
        /// offset on to the vertices it creates.
        /// </summary>
        public Geopol(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            // An empty array, such as the one AddItem passes, skips decoding and leaves a blank
            // Geopol with no vertices. A 2-byte array would still be decoded, and reading its
            // header fields would throw.
            if(rawdata.Length>1)
                Decompile(rawdata);

        }

        public Geopol(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
        {
            this.parent = parent;
            constructor(objectName);
            ReadXml(xmlNode);
        }

        /// <summary>
        /// Type must be set before the name fallback, because an empty name is replaced by the
        /// type's text, giving "Geopol".
        /// </summary>
        private void constructor(string objectName)
        {
            type = SceneryObjectType.Geopol;
            if (objectName != string.Empty) name = objectName; else name = type.ToString();
            compiler = FSCompiler.BGLComp;
            canCompile = true;
            loadChildren();
        }

        protected override void loadChildren()
        {
            base.loadChildren();
            // Registers Vertex as the child type that can be added under this object, with the
            // metadata values the factory takes.
            children.Add(MetaDataFactory.New(SceneryObjectType.Vertex, 3, -1));
            // The base class uses this as the type order for its tree when it sorts children.
            treeOrder = "Vertex";
        }

        #endregion 

        #region Methods
        
        /// <summary>
        /// SDE output adds the sde attributes from the base class, and plain XML output leaves them
        /// out. The type attribute is written through CloseAttribute, and each child item's code
        /// then follows in list order.
        /// </summary>
        public override string Code(FSVersion compileVersion, FileType fileType)
        {
            XmlCode _code = new XmlCode(false);
            _code.OpenElement("Geopol");
            if (fileType == FileType.SDE)
                _code.Include(base.Code(compileVersion,fileType));
            _code.CloseAttribute("type", geopolType.ToString());
            foreach (SceneryBase item in items)
            {
                _code.Include(item.Code(compileVersion, fileType));
            }


            _code.CloseElement("Geopol");
            return _code.Output;
        }

        public override ObjectDraw Draw()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The record layout is id (2 bytes), size (4), a packed word at 6 holding the vertex count
        /// and polygon type, four 32-bit bounds at 8, 12, 16 and 20, and then 8 bytes per vertex
        /// from byte 24. The array must hold at least 24 + 8 × vertexCount bytes.
        /// </summary>
        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);
            addOffset("id", 0, DataType.Word);
            addOffset("size", 2, DataType.DWord);
            // These entries only describe the fields for the debug listing; the actual values are
            // read separately below.
            addOffset("vertexCount", 6, DataType.PackedWord, 0, 13);
            addOffset("type", 6, DataType.PackedWord, 15, 15);
            addOffset("minLongitude", 8, DataType.DWord);
            addOffset("minLatitude", 12, DataType.DWord);
            addOffset("maxLongitude", 16, DataType.DWord);
            addOffset("maxLatitude", 20, DataType.DWord);

            // Vertex count and polygon type share one 16-bit word, split by bit ranges through
            // BitMath.Unpack.
            ushort packedword_1 = BitConverter.ToUInt16(rawdata, 6);
            vertexCount = (int)BitMath.Unpack(packedword_1, 0, 13);
            uint type = BitMath.Unpack(packedword_1, 14, 15);
            // An unpacked value of 2 gives BOUNDARY, and any other value, including 0, gives
            // COASTLINE.
            if (type == 2)
            {
                geopolType = GeopolType.BOUNDARY;
            }
            else
            {
                geopolType = GeopolType.COASTLINE;
            }

            minLongitude.Bgl = BitConverter.ToInt32(rawdata, 8);
            minLatitude.Bgl = BitConverter.ToInt32(rawdata, 12);
            maxLongitude.Bgl = BitConverter.ToInt32(rawdata, 16);
            maxLatitude.Bgl = BitConverter.ToInt32(rawdata, 20);
            // For example, with a count of 3 the vertices are read at bytes 24, 32 and 40. Each
            // gets the absolute file position this.offset + 24, + 32 and + 40.
            int offset = 24;
            for (int x = 0; x < vertexCount; x++)
            {
                SceneryBase newVertex = ObjectFactory.New(SceneryObjectType.Vertex, "", ByteArray.Get(rawdata, offset, 8),this.offset + offset,this);
                items.Add(newVertex);
                offset += 8;
            }

        }

        #endregion

        public override void ReadXml(Chilkat.Xml data)
        {
            base.ReadXml(data);
            // base.ReadXml has just stored data in xmlNode, so this reads the same node.
            int numAttributes = xmlNode.NumAttributes;
            int numChildren;
            SceneryBase item = new SceneryBase();
            Chilkat.Xml childNode;

            for (int i = 0; i < numAttributes; i++)
            {
                string name = xmlNode.GetAttributeName(i);
                // Attributes starting with "sde" were already handled by the base class. Any other
                // attribute except type is rejected with an exception.
                if (name.Substring(0, 3) == "sde")
                    continue;
                string value = xmlNode.GetAttributeValue(i);

                switch (name)
                {
                    case "type":
                        // Parsing ignores case, so "boundary" is accepted. A value that names no
                        // GeopolType makes Enum.Parse throw.
                        geopolType = (GeopolType)Enum.Parse(typeof(GeopolType), value, true);
                        break;
                    default:
                        throw new Exception("Unknown attribute " + name + " found");

                }
            }
            numChildren = xmlNode.NumChildren;
            for (int i = 0; i < numChildren; i++)
            {
                childNode = xmlNode.GetChild(i);
                // Only Vertex elements are allowed, and any other tag aborts the read with an
                // exception.
                switch (childNode.Tag)
                {
                    case "Vertex":
                        item = ObjectFactory.New(childNode.Tag, childNode.Tag, childNode, this);
                        break;
                    default:
                        throw new Exception("Unexpected Type: " + childNode.Tag + " Encountered");
                }
                // Children are appended, so reading into a Geopol that already has items adds to
                // them rather than replacing them.
                items.Add(item);
            }
        }

        public GeopolType GeopolType
        {
            get { return geopolType; }
            set { geopolType = value; }

        }

        /// <summary>
        /// The four bound properties are read-only and return the text form produced by the
        /// latitude or longitude type.
        /// </summary>
        public string MinLatitude
        {
            get
            {
                return minLatitude.Value;
            }
        }

        public string MaxLatitude
        {
            get
            {
                return maxLatitude.Value;
            }
        }

        public string MinLongitude
        {
            get
            {
                return minLongitude.Value;
            }
        }

        public string MaxLongitude
        {
            get
            {
                return maxLongitude.Value;
            }
        }
    }



}
