/*
 * Converts a flat-roof generic building between three forms: a fixed binary record, a
 * GenericBuilding XML element with a nested RectangularBuilding element, and typed properties
 * grouped by category for editing. Both constructors store the parent and then run the shared
 * constructor() helper to set the object type and name, before filling the fields from bytes or
 * XML if any were passed. Code writes the same fields back out as XML. The private fields are the
 * single state that the binary reader, ReadXml, Code and the properties all read and write, so a
 * value loaded by either reader shows up directly in the properties and in the emitted XML.
 */
using System;
using Chilkat;
using System.ComponentModel;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    /// <summary>
    /// Instances are marked serializable, so each field below, including the five FSDimension
    /// objects, is part of the serialized state.
    /// </summary>
    [Serializable]
    public class FlatRoofBuilding : WelnoVex.Flightsim.Scenery.SceneryObject.SceneryBase
    {
        /// <summary>
        /// Read as a 4-byte float from bytes 0-3 of the record, or parsed from XML with invariant
        /// culture, so "1.5" parses the same on every machine.
        /// </summary>
        private double scale;
        private int bottomTexture;
        private int roofTexture;
        private int topTexture;
        private int windowTexture;
        /// <summary>
        /// The five dimensions are created up front so that the readers can assign to their Meters
        /// or Xml members without a null check. The binary reader fills Meters, ReadXml fills Xml,
        /// the properties go through Value, and Code emits Meters.
        /// </summary>
        private WelnoVex.Flightsim.Types.FSDimension sizeX = new WelnoVex.Flightsim.Types.FSDimension();
        private WelnoVex.Flightsim.Types.FSDimension sizeZ = new WelnoVex.Flightsim.Types.FSDimension();
        private WelnoVex.Flightsim.Types.FSDimension sizeBottomY = new WelnoVex.Flightsim.Types.FSDimension();
        private WelnoVex.Flightsim.Types.FSDimension sizeWindowY = new WelnoVex.Flightsim.Types.FSDimension();
        private WelnoVex.Flightsim.Types.FSDimension sizeTopY = new WelnoVex.Flightsim.Types.FSDimension();
        private int textureIndexBottomX;
        private int textureIndexBottomZ;
        private int textureIndexWindowX;
        private int textureIndexWindowY;
        private int textureIndexWindowZ;
        private int textureIndexTopX;
        private int textureIndexTopZ;
        private int textureIndexRoofX;
        private int textureIndexRoofZ;
        /// <summary>
        /// FLAT is the default until a record or a roofType attribute replaces it; the RoofType
        /// property has no setter, so those two readers are the only ways to change it.
        /// </summary>
        private WelnoVex.Flightsim.Enumerations.BuildingRoof roofType = WelnoVex.Flightsim.Enumerations.BuildingRoof.FLAT;

        /// <summary>
        /// The offset is stored only on this path; the XML constructor leaves it at whatever the
        /// base holds.
        /// </summary>
        public FlatRoofBuilding(string objectName, byte[] rawdata, int offset, WelnoVex.Flightsim.Scenery.SceneryObject.SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            // constructor() must run before parsing so that type and name are already set when the
            // base reader runs.
            constructor(objectName);
            // Arrays of 0 or 1 bytes skip parsing and keep the defaults. Any longer array is
            // parsed, and the reads below reach byte 45, so an array shorter than 46 bytes makes
            // BitConverter throw.
            if (rawdata.Length > 1)
                Decompile(rawdata);
        }

        public FlatRoofBuilding(string objectName,Xml xmlNode,WelnoVex.Flightsim.Scenery.SceneryObject.SceneryBase parent)
        {
            this.parent = parent;
            constructor(objectName);
            // With a null node the object keeps its defaults, a FLAT roof and all values zero.
            if (xmlNode != null)
                ReadXml(xmlNode);
        }

        /// <summary>
        /// Shared setup for both constructors.
        /// </summary>
        private void constructor(string objectName)
        {
            type = WelnoVex.Flightsim.Enumerations.SceneryObjectType.FlatRoofBuilding;
            // An empty name falls back to the enum member name, here "FlatRoofBuilding". A null
            // objectName is not equal to string.Empty, so name becomes null rather than taking the
            // fallback.
            if (objectName != string.Empty)
                this.name = objectName;
            else
                name = type.ToString();
            compiler = WelnoVex.Flightsim.Scenery.SceneryFile.FSCompiler.BGLComp;
        }

        /// <summary>
        /// Builds the XML as a string. The base object's markup is included only for SDE output;
        /// for other file types the element holds just this building's own attributes.
        /// </summary>
        public override string Code(WelnoVex.Flightsim.Enumerations.FSVersion compileVersion,WelnoVex.Flightsim.Scenery.SceneryFile.FileType fileType)
        {
            WelnoVex.Flightsim.Common.XmlCode xmlCode = new WelnoVex.Flightsim.Common.XmlCode(false);
            xmlCode.OpenElement("GenericBuilding");
            if (fileType == WelnoVex.Flightsim.Scenery.SceneryFile.FileType.SDE)
                xmlCode.Include(base.Code(compileVersion,fileType));
            // The GenericBuilding attributes come first. The call to CloseAttribute for
            // windowTexture ends that attribute list before the nested RectangularBuilding element
            // opens.
            xmlCode.Attribute("scale",scale,false);
            xmlCode.Attribute("bottomTexture",bottomTexture,false);
            xmlCode.Attribute("roofTexture",roofTexture,false);
            xmlCode.Attribute("topTexture",topTexture,false);
            xmlCode.CloseAttribute("windowTexture",windowTexture);
            xmlCode.OpenElement("RectangularBuilding");
            // The roof type is written as the enum member name, the same form that Enum.Parse in
            // ReadXml accepts.
            xmlCode.Attribute("roofType",RoofType.ToString(),false);
            // Sizes are written as Meters, while ReadXml fills them through the Xml member of each
            // FSDimension.
            xmlCode.Attribute("sizeX",sizeX.Meters,false);
            xmlCode.Attribute("sizeZ",sizeZ.Meters,false);
            xmlCode.Attribute("sizeBottomY",sizeBottomY.Meters,false);
            xmlCode.Attribute("textureIndexBottomX",textureIndexBottomX,false);
            xmlCode.Attribute("textureIndexBottomZ",textureIndexBottomZ,false);
            xmlCode.Attribute("sizeWindowY",sizeWindowY.Meters,false);
            xmlCode.Attribute("textureIndexWindowX",textureIndexWindowX,false);
            xmlCode.Attribute("textureIndexWindowY",textureIndexWindowY,false);
            xmlCode.Attribute("textureIndexWindowZ",textureIndexWindowZ,false);
            xmlCode.Attribute("sizeTopY",sizeTopY.Meters,false);
            xmlCode.Attribute("textureIndexTopX",textureIndexTopX,false);
            xmlCode.Attribute("textureIndexTopZ",textureIndexTopZ,false);
            xmlCode.Attribute("textureIndexRoofX",textureIndexRoofX,false);
            xmlCode.CloseElement("textureIndexRoofZ",textureIndexRoofZ);
            xmlCode.CloseElement("GenericBuilding");
            return xmlCode.Output;
        }

        public override ObjectDraw Draw()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The record is parsed at fixed byte positions. A 4-byte float sits at 0, and 2-byte words
        /// follow at every even offset from 4 to 44, so the record spans 46 bytes.
        /// </summary>
        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);
            // Each addOffset call only registers a field name, position and type with the base.
            // The values are read separately below, so a layout change must update both lists.
            addOffset("scale",0,WelnoVex.Flightsim.Enumerations.DataType.Float);
            // The id and size words are registered here but not copied into any field of this
            // class.
            addOffset("id",4,WelnoVex.Flightsim.Enumerations.DataType.Word);
            addOffset("size",6,WelnoVex.Flightsim.Enumerations.DataType.Word);
            addOffset("subType",8,WelnoVex.Flightsim.Enumerations.DataType.Word);
            addOffset("sizeX",10,WelnoVex.Flightsim.Enumerations.DataType.Word);
            addOffset("sizeZ",12,WelnoVex.Flightsim.Enumerations.DataType.Word);
            addOffset("bottomTexture",14,WelnoVex.Flightsim.Enumerations.DataType.Word);
            addOffset("sizeBottomY",16,WelnoVex.Flightsim.Enumerations.DataType.Word);
            addOffset("textureIndexBottomX",18,WelnoVex.Flightsim.Enumerations.DataType.Word);
            addOffset("textureIndexBottomZ",20,WelnoVex.Flightsim.Enumerations.DataType.Word);
            addOffset("windowTexture",22,WelnoVex.Flightsim.Enumerations.DataType.Word);
            addOffset("sizeWindowY",24,WelnoVex.Flightsim.Enumerations.DataType.Word);
            addOffset("textureIndexWindowX",26,WelnoVex.Flightsim.Enumerations.DataType.Word);
            addOffset("textureIndexWindowY",28,WelnoVex.Flightsim.Enumerations.DataType.Word);
            addOffset("textureIndexWindowZ",30,WelnoVex.Flightsim.Enumerations.DataType.Word);
            addOffset("topTexture",32,WelnoVex.Flightsim.Enumerations.DataType.Word);
            addOffset("sizeTopY",34,WelnoVex.Flightsim.Enumerations.DataType.Word);
            addOffset("textureIndexTopX",36,WelnoVex.Flightsim.Enumerations.DataType.Word);
            addOffset("textureIndexTopZ",38,WelnoVex.Flightsim.Enumerations.DataType.Word);
            addOffset("roofTexture",40,WelnoVex.Flightsim.Enumerations.DataType.Word);
            addOffset("textureIndexRoofX",42,WelnoVex.Flightsim.Enumerations.DataType.Word);
            addOffset("textureIndexRoofZ",44,WelnoVex.Flightsim.Enumerations.DataType.Word);

            // BitConverter uses the machine's byte order. On a little-endian host, bytes 0x0A 0x00
            // at offset 10 give sizeX 10 meters.
            scale = BitConverter.ToSingle(rawdata,0);
            // The word registered as subType at offset 8 is cast straight to BuildingRoof. A
            // number with no matching member is still stored, just as an unnamed enum value.
            roofType = (WelnoVex.Flightsim.Enumerations.BuildingRoof)BitConverter.ToInt16(rawdata,8);
            // ToInt16 is signed, so a stored 0xFFFF reads as -1 rather than 65535 in every size
            // and texture field.
            sizeX.Meters = BitConverter.ToInt16(rawdata,10);
            sizeZ.Meters = BitConverter.ToInt16(rawdata,12);
            bottomTexture = BitConverter.ToInt16(rawdata,14);
            sizeBottomY.Meters = BitConverter.ToInt16(rawdata,16);
            textureIndexBottomX = BitConverter.ToInt16(rawdata,18);
            textureIndexBottomZ = BitConverter.ToInt16(rawdata,20);
            windowTexture = BitConverter.ToInt16(rawdata,22);
            sizeWindowY.Meters = BitConverter.ToInt16(rawdata,24);
            textureIndexWindowX = BitConverter.ToInt16(rawdata,26);
            textureIndexWindowY = BitConverter.ToInt16(rawdata,28);
            textureIndexWindowZ = BitConverter.ToInt16(rawdata,30);
            topTexture = BitConverter.ToInt16(rawdata,32);
            sizeTopY.Meters = BitConverter.ToInt16(rawdata,34);
            textureIndexTopX = BitConverter.ToInt16(rawdata,36);
            textureIndexTopZ = BitConverter.ToInt16(rawdata,38);
            roofTexture = BitConverter.ToInt16(rawdata,40);
            textureIndexRoofX = BitConverter.ToInt16(rawdata,42);
            textureIndexRoofZ = BitConverter.ToInt16(rawdata,44);
        }

        /// <summary>
        /// Reads the GenericBuilding node through the base first and then walks the node's own
        /// attributes and children.
        /// </summary>
        public override void ReadXml(Xml data)
        {
            base.ReadXml(data);
            // The loops use the xmlNode member rather than the data parameter.
            int count = xmlNode.NumAttributes;
            string name,value;
            for (int loop=0; loop<count; loop++)
            {
                name = xmlNode.GetAttributeName(loop);
                // Attributes whose names start with "sde" are passed over here and left to the
                // base reader.
                if (name.Substring(0,3) == "sde")
                    continue;
                value = xmlNode.GetAttributeValue(loop);
                // Only the five GenericBuilding attributes are accepted, and any other name aborts
                // the whole read with an exception. Fields set before the throw keep their new
                // values.
                switch (name)
                {
                    case "scale":
                        // Only scale uses invariant culture. The int.Parse calls use the current
                        // culture and throw on empty or non-numeric text.
                        scale = double.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
                        break;
                    case "bottomTexture":
                        bottomTexture = int.Parse(value);
                        break;
                    case "roofTexture":
                        roofTexture = int.Parse(value);
                        break;
                    case "topTexture":
                        // This case goes through the TopTexture property, which sets the same
                        // field as a direct assignment.
                        TopTexture = int.Parse(value);
                        break;
                    case "windowTexture":
                        windowTexture = int.Parse(value);
                        break;
                    default:
                        throw new Exception("Unknown attribute " + name + " found");
                }
            }
            // RectangularBuilding is the only child accepted, and any other tag throws. If the
            // element appears twice, the later attributes overwrite the earlier ones.
            count = xmlNode.NumChildren;
            for (int loop=0; loop<count; loop++)
            {
                Xml xmlChild = xmlNode.GetChild(loop);
                switch (xmlChild.Tag)
                {
                    case "RectangularBuilding":
                        int attributeCount = xmlChild.NumAttributes;
                        // Unlike the outer loop, this one has no "sde" skip, so any attribute not
                        // listed below throws.
                        for (int attribCount=0; attribCount<attributeCount; attribCount++)
                        {
                            name = xmlChild.GetAttributeName(attribCount);
                            value = xmlChild.GetAttributeValue(attribCount);
                            switch (name)
                            {
                                case "roofType":
                                    // Enum.Parse is case-sensitive here and throws on a name that
                                    // is not a BuildingRoof member.
                                    roofType = (WelnoVex.Flightsim.Enumerations.BuildingRoof)Enum.Parse(typeof(WelnoVex.Flightsim.Enumerations.BuildingRoof), value);
                                    break;
                                case "sizeX":
                                    // Sizes are handed to FSDimension as raw text through its Xml
                                    // member, and that member does the conversion.
                                    sizeX.Xml = value;
                                    break;
                                case "sizeZ":
                                    sizeZ.Xml = value;
                                    break;
                                case "sizeBottomY":
                                    sizeBottomY.Xml = value;
                                    break;
                                case "textureIndexBottomX":
                                    textureIndexBottomX = int.Parse(value);
                                    break;
                                case "textureIndexBottomZ":
                                    textureIndexBottomZ = int.Parse(value);
                                    break;
                                case "sizeWindowY":
                                    sizeWindowY.Xml = value;
                                    break;
                                case "textureIndexWindowX":
                                    textureIndexWindowX = int.Parse(value);
                                    break;
                                case "textureIndexWindowY":
                                    textureIndexWindowY = int.Parse(value);
                                    break;
                                case "textureIndexWindowZ":
                                    textureIndexWindowZ = int.Parse(value);
                                    break;
                                case "sizeTopY":
                                    sizeTopY.Xml = value;
                                    break;
                                case "textureIndexTopX":
                                    textureIndexTopX = int.Parse(value);
                                    break;
                                case "textureIndexTopZ":
                                    textureIndexTopZ = int.Parse(value);
                                    break;
                                case "textureIndexRoofX":
                                    textureIndexRoofX = int.Parse(value);
                                    break;
                                case "textureIndexRoofZ":
                                    textureIndexRoofZ = int.Parse(value);
                                    break;
                                default:
                                    throw new Exception("Unknown attribute " +name + " found");
                            }
                        }
                        break;
                    default:
                        throw new Exception("Unexpected Type: " + xmlChild.Tag + " Encountered");
                }
            }
        }

        /// <summary>
        /// The Category attributes group the properties under Settings, Bottom, Window, Top and
        /// Roof headings in a PropertyGrid; they have no effect on parsing or output.
        /// </summary>
        [Category("Settings")]
        public double Scale{
            get {return scale;}
            set {scale = value;}
        }
        [Category("Bottom")]
        public int BottomTexture{
            get {return bottomTexture;}
            set {bottomTexture = value;}
        }
        [Category("Roof")]
        public int RoofTexture{
            get {return roofTexture;}
            set {roofTexture = value;}
        }
        [Category("Top")]
        public int TopTexture{
            get {return topTexture;}
            set {topTexture = value;}
        }
        [Category("Window")]
        public int WindowTexture{
            get {return windowTexture;}
            set {windowTexture = value;}
        }
        [Category("Settings")]
        public int SizeX{
            // The size properties go through FSDimension.Value and cast the result to int in the
            // getter, so any fractional part is cut off when read here.
            get {return (int)sizeX.Value;}
            set {sizeX.Value = value;}
        }
        [Category("Settings")]
        public int SizeZ{
            get {return (int)sizeZ.Value;}
            set {sizeZ.Value = value;}
        }
        [Category("Bottom")]
        public int SizeBottomY{
            get {return (int)sizeBottomY.Value;}
            set {sizeBottomY.Value = value;}
        }
        [Category("Bottom")]
        public int TextureIndexBottomX{
            get {return textureIndexBottomX;}
            set {textureIndexBottomX = value;}
        }
        [Category("Window")]
        public int SizeWindowY{
            get {return (int)sizeWindowY.Value;}
            set {sizeWindowY.Value = value;}
        }
        [Category("Window")]
        public int TextureIndexWindowX{
            get {return textureIndexWindowX;}
            set {textureIndexWindowX = value;}
        }
        [Category("Window")]
        public int TextureIndexWindowY{
            get {return textureIndexWindowY;}
            set {textureIndexWindowY = value;}
        }
        [Category("Window")]
        public int TextureIndexWindowZ{
            get {return textureIndexWindowZ;}
            set {textureIndexWindowZ = value;}
        }
        [Category("Top")]
        public int SizeTopY{
            get {return (int)sizeTopY.Value;}
            set {sizeTopY.Value = value;}
        }
        [Category("Top")]
        public int TextureIndexTopX{
            get {return textureIndexTopX;}
            set {textureIndexTopX = value;}
        }
        [Category("Top")]
        public int TextureIndexTopZ{
            get {return textureIndexTopZ;}
            set {textureIndexTopZ = value;}
        }
        [Category("Roof")]
        public int TextureIndexRoofX{
            get {return textureIndexRoofX;}
            set {textureIndexRoofX = value;}
        }
        [Category("Roof")]
        public int TextureIndexRoofZ{
            get {return textureIndexRoofZ;}
            set {textureIndexRoofZ = value;}
        }
        /// <summary>
        /// Read-only, and Code uses it when writing the roofType attribute.
        /// </summary>
        [Category("Roof")]
        public WelnoVex.Flightsim.Enumerations.BuildingRoof RoofType{
            get {return roofType;}
        }
    }
}
