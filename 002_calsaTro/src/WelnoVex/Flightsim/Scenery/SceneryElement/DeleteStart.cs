using System;
using System.ComponentModel;

using Chilkat;

using WelnoVex.General;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
    /// <summary>
    /// Removes a runway start from an airport.
    /// </summary>
    class DeleteStart : SceneryBase
    {
        #region fields

        /// <summary>
        /// Each of these is written to and read from XML by its enum name.
        /// </summary>
        private StartType startType;
        private RunwayNumber runwayNumber;
        private RunwayDesignator runwayDesignator;

        #endregion

        /// <summary>
        /// Constructor for creation
        /// </summary>
        /// <param name="objectName">Node name for object</param>
        /// <param name="rawdata">Data to be read</param>
        /// <param name="offset">Offset of object within cplied <code>SceneryObject<code></param>
        /// <param name="parent">Parent <code>SceneryObject</code></param>
        public DeleteStart(string objectName, byte[] rawdata, int offset, SceneryObject.SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;

            constructor(objectName);
            // A buffer of zero or one byte is not decoded. The fields then keep their enum
            // defaults.
            if (rawdata.Length > 1) Decompile(rawdata);
        }

        /// <summary>
        /// Constructor for creation
        /// </summary>
        /// <param name="objectName">Node name for object</param>
        /// <param name="xmlNode">Chilkat XML node to read</param>
        /// <param name="parent">Parent <code>SceneryObject</code></param>
        public DeleteStart(string objectName, Xml xmlNode, SceneryObject.SceneryBase parent)
        {
            this.parent = parent;

            constructor(objectName);
            ReadXml(xmlNode);
        }

        private void constructor(string objectName)
        {
            // The type is set before the shared Constructor call and the compiler after it. Keep
            // this order when adding set-up steps.
            type = Enumerations.SceneryObjectType.DeleteStart;

            Constructor(objectName);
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
            x.OpenElement("DeleteStart");
            // The base class output is included only for SDE files. Other file types get just the
            // three start attributes.
            if (fileType == FileType.SDE)
                x.Include(base.Code(compileVersion, fileType));
            x.Attribute("type", this.startType.ToString(),false);
            x.Attribute("number", this.runwayNumber.ToString(), false);
            // The designator goes through CloseElement rather than Attribute, so any new attribute
            // must be written before this line.
            x.CloseElement("designator", this.runwayDesignator.ToString());

            return x.Output;
        }

        /// <summary>
        /// Reads the <code>byte[]</code> and loads data into the class varables
        /// </summary>
        /// <param name="rawdata"><code>byte[]</code> to be read</param>
        public override void Decompile(byte[] rawdata)
        {
        }

        /// <summary>
        /// Reads a <code>Chilkat.Xml</code> reference and loads data into the class variables
        /// </summary>
        /// <param name="data"><code>Chilkat.Xml</code> reference to be read</param>
        public override void ReadXml(Xml data)
        {
            // The base call fills this.xmlNode. The loop reads that field rather than the data
            // parameter, so the base call must run first.
            base.ReadXml(data);
            int x = this.xmlNode.NumAttributes;
            string attribute, val;

            for (int i = 0; i < x; i++)
            {
                attribute = this.xmlNode.GetAttributeName(i);
                // Attributes whose names begin with "sde" are skipped.
                if (attribute.Substring(0, 3) == "sde")
                {
                    //Do Nothing
                }
                else
                {
                    val = this.xmlNode.GetAttributeValue(i);
                    switch (attribute)
                    {
                        case "type":
                            // Enum.Parse without ignoreCase is case-sensitive. It throws
                            // ArgumentException for a name it does not recognise.
                            this.startType = (StartType)Enum.Parse(typeof(StartType), val); break;
                        case "number":
                            this.runwayNumber = (RunwayNumber)Enum.Parse(typeof(RunwayNumber), val); break;
                        case "designator":
                            this.runwayDesignator = (RunwayDesignator)Enum.Parse(typeof(RunwayDesignator), val); break;
                        default:
                            // Any other attribute aborts the whole read. The fields parsed before
                            // it keep their new values.
                            throw new Exception("Unknown attribute " + attribute + " found");
                    }
                }
            }
        }

        [CategoryAttribute("Data")]
        public StartType StartType { get { return this.startType; } set { this.startType = value; } }
        [CategoryAttribute("Data")]
        public RunwayNumber Number { get { return this.runwayNumber; } set { this.runwayNumber = value; } }
        [CategoryAttribute("Data")]
        public RunwayDesignator Designator { get { return this.runwayDesignator; } set { this.runwayDesignator = value; } }

    }
}
