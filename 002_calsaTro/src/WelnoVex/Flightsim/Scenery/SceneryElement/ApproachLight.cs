using System;
using System.ComponentModel;

using Chilkat;

using WelnoVex.General;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Enumerations;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
    /// <summary>
    /// Approach light settings for an airport runway
    /// </summary>
    public class ApproachLight : SceneryBase
    {
        #region fields

        private int iD;
        private bool endlights = false;
        private bool reil = false;
        private bool touchdown = false;
        private ApproachLightType lightType;
        /// <summary>
        /// Used only to test single bits of the packed byte at offset 6.
        /// </summary>
        private Flags flags = new Flags();
        private int strobeCount;

        private RunwayEnd runwayEnd;

        #endregion

        /// <summary>
        /// Constructor for creation
        /// </summary>
        /// <param name="objectName">Node name for object</param>
        /// <param name="rawdata">Data to be read</param>
        /// <param name="offset">Offset of object within cplied <code>SceneryObject<code></param>
        /// <param name="parent">Parent <code>SceneryObject</code></param>
        public ApproachLight(string objectName, byte[] rawdata, int offset, SceneryObject.SceneryBase parent)
        {
            this.parent = parent;
            // The offset is stored only on the binary path; the XML constructor does not assign
            // it.
            this.offset = offset;

            constructor(objectName);
            if (rawdata.Length > 1) Decompile(rawdata);
        }

        /// <summary>
        /// Constructor for creation
        /// </summary>
        /// <param name="objectName">Node name for object</param>
        /// <param name="xmlNode">Chilkat XML node to read</param>
        /// <param name="parent">Parent <code>SceneryObject</code></param>
        public ApproachLight(string objectName, Xml xmlNode, SceneryObject.SceneryBase parent)
        {
            this.parent = parent;

            constructor(objectName);
            ReadXml(xmlNode);
        }

        private void constructor(string objectName)
        {
            type = Enumerations.SceneryObjectType.ApproachLights;
            
            Constructor(objectName);
            runwayEnd = RunwayEnd.NOT_SET;
            this.compiler = SceneryFile.FSCompiler.BGLComp;
        }

        /// <summary>
        /// Primary outputh method of the object, returning the appropriate compiler text.
        /// </summary>
        /// <param name="compileVersion">Simulator version the object is compiling for.</param>
        /// <param name="fileType">File type the parent instance is compiling for.</param>
        /// <returns></returns>
        public override string Code(FSVersion compileVersion, FileType fileType)
        {
            XmlCode x = new XmlCode(false);
            x.OpenElement("ApproachLights");
            // Base element code is included only for SDE output, so other file types carry just
            // the lighting attributes.
            if (fileType == FileType.SDE)
                x.Include(base.Code(compileVersion, fileType));
            x.Attribute("end", this.runwayEnd.ToString(), false);
            x.Attribute("system", this.lightType.ToString(), false);
            x.Attribute("strobes", this.strobeCount, false);
            x.Attribute("reil", this.reil, false);
            x.Attribute("touchdown", this.touchdown, false);
            // endLights is passed to CloseElement, so it is always written as the last attribute.
            x.CloseElement("endLights", this.endlights);

            return x.Output;
        }

        public override ObjectDraw Draw()
        {           
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Reads the <code>byte[]</code> and loads data into the class varables
        /// </summary>
        /// <param name="rawdata"><code>byte[]</code> to be read</param>
        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);

            // Registers the field layout as name, byte offset and type, plus a bit range for
            // packed bytes: system uses bits 0 to 4 of byte 6, and endLights, reil and touchdown
            // use bits 5, 6 and 7.
            base.addOffset("id", 0, DataType.Word);
            base.addOffset("size", 2, DataType.DWord);
            base.addOffset("system", 6, DataType.PackedByte, 0, 4);
            base.addOffset("endLights", 6, DataType.PackedByte, 5, 5);
            base.addOffset("reil", 6, DataType.PackedByte, 6, 6);
            base.addOffset("touchdown", 6, DataType.PackedByte, 7, 7);
            base.addOffset("strobeCount", 7, DataType.Byte);

            //Basic information
            this.iD = BitConverter.ToInt16(rawdata, 0);
            // Only id 15 marks the primary end; every other id is treated as the secondary end.
            if (this.iD == 15)
            {
                this.name = "Primary Approach Lights";
                this.runwayEnd = RunwayEnd.PRIMARY;
            }
            else
            {
                this.name = "Secondary Approach Lights";
                this.runwayEnd = RunwayEnd.SECONDARY;
            }
            int sizeCheck = BitConverter.ToInt32(rawdata, 2);

            //Interpret the flags
            Byte value = rawdata[6];
            //System Type
            this.lightType = (ApproachLightType)BitMath.Unpack(value, 0, 4);
            //Flags
            this.endlights = this.flags.Get(value, 5);
            this.reil = this.flags.Get(value, 6);
            this.touchdown = this.flags.Get(value, 7);
            //Strobe Count
            this.strobeCount = rawdata[7];
        }

        /// <summary>
        /// Reads a <code>Chilkat.Xml</code> reference and loads data into the class variables
        /// </summary>
        /// <param name="data"><code>Chilkat.Xml</code> reference to be read</param>
        public override void ReadXml(Xml data)
        {
            base.ReadXml(data);
            // Attributes are read from this.xmlNode, not from the data argument, so base.ReadXml
            // has to run first.
            int x = this.xmlNode.NumAttributes;
            string attribute, val;

            for (int i = 0; i < x; i++)
            {
                attribute = this.xmlNode.GetAttributeName(i);
                // An attribute name shorter than three characters makes Substring throw
                // ArgumentOutOfRangeException.
                if (attribute.Substring(0, 3) == "sde")
                {
                    //Do Nothing
                }
                else
                {
                    val = this.xmlNode.GetAttributeValue(i);
                    switch (attribute)
                    {
                        case "end":
                            // Enum.Parse is case-sensitive here: "PRIMARY" parses, but "primary"
                            // throws ArgumentException.
                            this.runwayEnd = (RunwayEnd)Enum.Parse(typeof(RunwayEnd), val);
                            break;
                        case "system":
                            this.lightType = (ApproachLightType)Enum.Parse(typeof(ApproachLightType), val);
                            break;
                        case "strobes":
                            this.strobeCount = int.Parse(val);
                            break;
                        case "reil":
                            // ConvertStBool returns true only for YES or TRUE in any letter case;
                            // every other value, such as "1", gives false.
                            this.reil = FSConvert.ConvertStBool(val);
                            break;
                        case "touchdown":
                            this.touchdown = FSConvert.ConvertStBool(val);
                            break;
                        case "endLights":
                            this.endlights = FSConvert.ConvertStBool(val);
                            break;
                        default:
                            // Any unlisted attribute aborts the whole read, so a new attribute
                            // needs its own case.
                            throw new Exception("Unknown attribute " + attribute + " found");
                    }
                }
            }
            this.name = this.runwayEnd.ToString() + " ApproachLights";

        }

        /// <summary>
        /// The setters write straight into the fields that Code emits, with no range checks.
        /// </summary>
        [CategoryAttribute("Description")]
        public bool EndLights { get { return this.endlights; } set { this.endlights = value; } }
        [CategoryAttribute("Description")]
        public bool REIL { get { return this.reil; } set { this.reil = value; } }
        [CategoryAttribute("Description")]
        public bool Touchdown { get { return this.touchdown; } set { this.touchdown = value; } }
        [CategoryAttribute("Description")]
        public ApproachLightType LightType { get { return this.lightType; } set { this.lightType = value; } }
        [CategoryAttribute("Description")]
        public int StrobeCount { get { return this.strobeCount; } set { this.strobeCount = value; } }
        [CategoryAttribute("Description")]
        public RunwayEnd RunwayEnd { get { return this.runwayEnd; } set { this.runwayEnd = value; } }
        
    }
}
