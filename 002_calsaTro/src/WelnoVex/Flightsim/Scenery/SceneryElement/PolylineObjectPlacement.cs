using System;
using System.ComponentModel;

using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using ChilkatXml = Chilkat.Xml;


namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
    public class PolylineObjectPlacement : SceneryBase
    {
        private System.Guid id = new System.Guid();
        /// <summary>
        /// Writes an opening PolylineObjectPlacement element and then the id as a closed element;
        /// no base.Code output is included for any file type.
        /// </summary>
        public override string Code(FSVersion compileVersion, FileType fileType)
        {
            XmlCode output = new XmlCode(false);
            output.OpenElement("PolylineObjectPlacement");
            output.CloseElement("id", id.ToString());
            return (output.Output);
        }
        public override ObjectDraw Draw()
        {
            return base.Draw();
        }
        /// <summary>
        /// The Guid(byte[]) constructor takes the whole buffer, so rawdata must be exactly 16 bytes
        /// long or it throws ArgumentException.
        /// </summary>
        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);
            // 0        id  Unique     GUID
            addOffset("id", 0, DataType.Guid); 
            id  = new Guid(rawdata);

        }
        public override void ReadXml(ChilkatXml data)
        {
            base.ReadXml(data);

            
            // Attributes
            int attCount =  xmlNode.NumAttributes;
            string attName; 
            string attValue;
            // xmlNode is read here rather than data, so base.ReadXml must store the element first.
            // Attributes starting with "sde" are skipped, id must parse with Guid(string), and any
            // other attribute name throws.
            for (int i = 0; i < attCount; i++)
            {
                attName = xmlNode.GetAttributeName(i);
                if (attName.StartsWith("sde"))
                    continue;
                attValue = xmlNode.GetAttributeValue(i);
                switch (attName)
                {
                    case ("id"):
                        id = new Guid(attValue);
                        break;
                    default:
                        throw (new Exception("Unknown attribute " + attName + " found"));
                }
            }

        }
        #region constructors
        /// <summary>
        /// A buffer of 0 or 1 bytes skips decoding and leaves id at its default.
        /// </summary>
        public PolylineObjectPlacement(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            if (rawdata.Length > 1)
                Decompile(rawdata);
        }
        public PolylineObjectPlacement(string objectName, ChilkatXml xmlNode, SceneryBase parent)
        {
            this.parent = parent;
            constructor(objectName);
            ReadXml(xmlNode);
        }
        /// <summary>
        /// Shared by both constructors: it sets the object type before calling the base Constructor
        /// with the name, then selects BGLComp as the compiler.
        /// </summary>
        private void constructor(string objectName)
        {
            type = SceneryObjectType.PolylineObjectPlacement;
            Constructor(objectName);
            compiler = FSCompiler.BGLComp;
        }

        #endregion

        #region Properties
        [Category("Description")]
        public System.Guid Id
        {
            get { return(id); }
            set { id = value; }
        }
        #endregion
    }
}
