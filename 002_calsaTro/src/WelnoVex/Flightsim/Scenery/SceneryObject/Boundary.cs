using System;

using Chilkat;

using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    /// <summary>
    /// An airspace boundary: its type, altitudes and name, and its points (BoundaryStart, Line, Arc, Circle, Origin)
    /// </summary>
    public class Boundary : SceneryBase
    {
        private BoundaryType boundaryType;
        private BoundaryAltitudeType minimumAltitudeType;
        private BoundaryAltitudeType maximumAltitudeType;
        private FSAltitude altitudeMinimum = new FSAltitude();
        private FSAltitude altitudeMaximum = new FSAltitude();
        private FSLatitude minLatitude = new FSLatitude();
        private FSLatitude maxLatitude = new FSLatitude();
        private FSLongitude minLongitude = new FSLongitude();
        private FSLongitude maxLongitude = new FSLongitude();
        private string boundaryName = string.Empty;

        public Boundary(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            if (rawdata.Length > 1)
                Decompile(rawdata);
        }

        public Boundary(string objectName, Xml xmlNode, SceneryBase parent)
        {
            this.parent = parent;
            constructor(objectName);
            ReadXml(xmlNode);
        }

        private void constructor(string objectName)
        {
            type = SceneryObjectType.Boundary;
            Constructor(objectName);
            compiler = FSCompiler.BGLComp;
            // Marks the boundary as compilable and registers the five point types through
            // loadChildren.
            canCompile = true;
            loadChildren();
        }

        protected override void loadChildren()
        {
            base.loadChildren();
            children.Add(MetaDataFactory.New(SceneryObjectType.BoundaryStart, 1, 1));
            children.Add(MetaDataFactory.New(SceneryObjectType.Line, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.Arc, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.Circle, 0, -1));
            children.Add(MetaDataFactory.New(SceneryObjectType.Origin, 0, -1));
        }

        public override string Code(FSVersion compileVersion, FileType fileType)
        {
            XmlCode code = new XmlCode(false);
            code.OpenElement("Boundary");
            if (fileType == FileType.SDE)
                code.Include(base.Code(compileVersion, fileType));
            code.Attribute("type", boundaryType.ToString());
            // An & in the name is written as &amp;, so the attribute holds an entity rather than a
            // bare ampersand.
            code.CloseAttribute("name", boundaryName.Replace("&", "&amp;"));
            foreach (SceneryBase item in items)
            {
                code.Include(item.Code(compileVersion, fileType));
            }
            code.CloseElement("Boundary");
            return code.Output;
        }

        /// <summary>
        /// FSX boundary record: header, then its name and point list sub-records
        /// </summary>
        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);
            addOffset("id", 0, DataType.Word);
            addOffset("size", 2, DataType.DWord);
            addOffset("type", 6, DataType.Byte);
            // These addOffset entries describe the header layout; the fields themselves are
            // decoded from the same positions just below.
            addOffset("minimumAltitudeType", 7, DataType.PackedByte, 0, 3);
            addOffset("maximumAltitudeType", 7, DataType.PackedByte, 4, 7);
            addOffset("minLongitude", 8, DataType.DWord);
            addOffset("minLatitude", 12, DataType.DWord);
            addOffset("altitudeMinimum", 16, DataType.DWord);
            addOffset("maxLongitude", 20, DataType.DWord);
            addOffset("maxLatitude", 24, DataType.DWord);
            addOffset("altitudeMaximum", 28, DataType.DWord);

            boundaryType = (BoundaryType)rawdata[6];
            // Byte 7 holds two altitude types in its nibbles: 0x31 gives minimum type 1 and
            // maximum type 3.
            minimumAltitudeType = (BoundaryAltitudeType)(rawdata[7] & 0x0F);
            maximumAltitudeType = (BoundaryAltitudeType)(rawdata[7] >> 4);
            minLongitude.Bgl = BitConverter.ToInt32(rawdata, 8);
            minLatitude.Bgl = BitConverter.ToInt32(rawdata, 12);
            altitudeMinimum.Bgl = BitConverter.ToInt32(rawdata, 16);
            maxLongitude.Bgl = BitConverter.ToInt32(rawdata, 20);
            maxLatitude.Bgl = BitConverter.ToInt32(rawdata, 24);
            altitudeMaximum.Bgl = BitConverter.ToInt32(rawdata, 28);

            // Sub-records follow the header, each with a 2-byte id and a 4-byte size that includes
            // those 6 bytes; the loop stops when fewer than 6 bytes remain, so a shorter tail is
            // ignored.
            int pointer = 32;
            while (pointer + 6 <= rawdata.Length)
            {
                int subRecordId = BitConverter.ToInt16(rawdata, pointer);
                int subRecordSize = BitConverter.ToInt32(rawdata, pointer + 2);
                // A size under 6 would leave the pointer stuck or moving back, and one past the
                // end would run outside the record, so both throw.
                if (subRecordSize < 6 || subRecordSize > rawdata.Length - pointer)
                    throw new Exception(string.Format("Invalid size {0} for ID {1} found in boundary record", subRecordSize, subRecordId));
                // Ids other than 0x19 and 0x21 are skipped by their size.
                switch (subRecordId)
                {
                    case 0x19:
                        // Example: a name sub-record at 32 with size 20 has its text in bytes 38
                        // to 51, and the next sub-record starts at 52.
                        boundaryName = FSConvert.ConvertBitString(BitConverter.ToString(rawdata, pointer + 6, subRecordSize - 6), true);
                        name = boundaryName;
                        break;
                    case 0x21:
                        // The point count is the word at +6, and the points start at +8.
                        decompilePoints(rawdata, pointer + 8, BitConverter.ToInt16(rawdata, pointer + 6));
                        break;
                }
                pointer += subRecordSize;
            }
        }

        /// <summary>
        /// Points of 10 bytes: type (bits 0-3 of byte 0), index (byte 1), longitude or unused (+2), latitude or radius (+6)
        /// </summary>
        private void decompilePoints(byte[] rawdata, int pointer, int count)
        {
            // Point i starts 10 * i bytes after the first, so with the first at 40 the third lies
            // at 60 to 69.
            for (int i = 0; i < count; i++, pointer += 10)
            {
                // Only the low nibble of byte 0 gives the type; each child gets its own 10-byte
                // copy and its absolute offset, offset + pointer.
                BoundaryLineType pointType = (BoundaryLineType)(rawdata[pointer] & 0x0F);
                int index = rawdata[pointer + 1];
                byte[] point = ByteArray.Get(rawdata, pointer, 10);
                switch (pointType)
                {
                    case BoundaryLineType.START:
                        BoundaryStart start = (BoundaryStart)ObjectFactory.New(SceneryObjectType.BoundaryStart, "", point, offset + pointer, this);
                        // A start point takes the altitude types and values from the boundary
                        // header.
                        start.MinimumAltitudeType = minimumAltitudeType;
                        start.AltitudeMinimum = altitudeMinimum.Value;
                        start.MaximumAltitudeType = maximumAltitudeType;
                        start.AltitudeMaximum = altitudeMaximum.Value;
                        items.Add(start);
                        break;
                    case BoundaryLineType.LINE:
                        items.Add(ObjectFactory.New(SceneryObjectType.Line, "", point, offset + pointer, this));
                        break;
                    case BoundaryLineType.ORIGIN:
                        items.Add(ObjectFactory.New(SceneryObjectType.Origin, "", point, offset + pointer, this));
                        break;
                    case BoundaryLineType.ARC_CLOCKWISE:
                    case BoundaryLineType.ARC_COUNTER_CLOCKWISE:
                        // Both arc kinds build an Arc; the point type decides its rotation, and
                        // byte 1 sets its index.
                        Arc arc = (Arc)ObjectFactory.New(SceneryObjectType.Arc, "", point, offset + pointer, this);
                        arc.Index = index;
                        arc.Rotation = pointType == BoundaryLineType.ARC_CLOCKWISE ? Rotation.CLOCKWISE : Rotation.COUNTER_CLOCKWISE;
                        items.Add(arc);
                        break;
                    case BoundaryLineType.CIRCLE:
                        Circle circle = (Circle)ObjectFactory.New(SceneryObjectType.Circle, "", point, offset + pointer, this);
                        circle.Index = index;
                        // A circle takes its index from byte 1 and the header's altitudes, like
                        // the start point.
                        circle.MinimumAltitudeType = minimumAltitudeType;
                        circle.AltitudeMinimum = altitudeMinimum.Value;
                        circle.MaximumAltitudeType = maximumAltitudeType;
                        circle.AltitudeMaximum = altitudeMaximum.Value;
                        items.Add(circle);
                        break;
                    default:
                        // Any other type throws and ends decoding of the whole record.
                        throw new Exception(string.Format("Unknown point type {0} found in boundary record", pointType));
                }
            }
        }

        public override void ReadXml(Xml data)
        {
            base.ReadXml(data);
            for (int i = 0; i < xmlNode.NumAttributes; i++)
            {
                string attribute = xmlNode.GetAttributeName(i);
                if (attribute.Substring(0, 3) == "sde")
                    continue;
                string value = xmlNode.GetAttributeValue(i);
                switch (attribute)
                {
                    case "type":
                        // Enum.Parse takes the exact member name and throws on any other.
                        boundaryType = (BoundaryType)Enum.Parse(typeof(BoundaryType), value);
                        break;
                    case "name":
                        // The name sets both the boundary name written by Code and the object's
                        // display name.
                        boundaryName = value;
                        name = value;
                        break;
                    default:
                        throw new Exception("Unknown attribute " + attribute + " found");
                }
            }
            for (int i = 0; i < xmlNode.NumChildren; i++)
            {
                Xml childNode = xmlNode.GetChild(i);
                switch (childNode.Tag)
                {
                    case "BoundaryStart":
                    case "Line":
                    case "Arc":
                    case "Circle":
                    case "Origin":
                        // Each allowed point element is built by ObjectFactory with its tag as
                        // both type and name; other tags throw.
                        items.Add(ObjectFactory.New(childNode.Tag, childNode.Tag, childNode, this));
                        break;
                    default:
                        throw new Exception("Unexpected Type: " + childNode.Tag + " Encountered");
                }
            }
        }
    }
}
