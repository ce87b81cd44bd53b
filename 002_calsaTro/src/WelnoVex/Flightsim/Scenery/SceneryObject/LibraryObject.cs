using System;
using System.ComponentModel;
using System.Xml;

using WelnoVex.General;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    [Serializable()]
    public class LibraryObject : SceneryBase
    {
        #region Private declarations
        private Guid   guid = Guid.Empty;
        private double   scale = 1.00;
        private string sim = "FS9";

        #endregion

        #region Constructors
		public LibraryObject(string objectName, byte[] rawdata, int offset, SceneryBase parent)
		{
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            if (rawdata.Length > 1)
		        Decompile(rawdata);
		}
		public LibraryObject(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
		{
            this.parent = parent;
		    constructor(objectName);
            ReadXml(xmlNode);
		}
        private void constructor(string objectName)
        {
		    type = SceneryObjectType.LibraryObject;
            if (objectName != String.Empty)
                name = objectName;
            else
                name = type.ToString();
            compiler = FSCompiler.BGLComp;
        }

        #endregion

        protected override void loadChildren()
        {
            base.loadChildren();
        }


        public override string Code(FSVersion compileVersion, FileType fileType)
        {
            XmlCode output = new XmlCode(false);
            output.OpenElement("LibraryObject");
            if (fileType == FileType.SDE)
                output.Include(base.Code(compileVersion, fileType));
            // The GUID is written wrapped in braces, and the Guid(string) constructor that ReadXml
            // ends in accepts that form.
            output.Attribute("name", "{" + guid.ToString() + "}", false);
            // The format keeps between two and five decimals: 1 becomes "1.00" and 0.123456
            // becomes "0.12346".
            output.Attribute("scale", scale, "##0.00###", false);
            output.CloseElement(); 

            // Only items[0] is written, after CloseElement; any further children do not appear in
            // the output.
            if (items.Count > 0)
            {
                output.Include(items[0].Code(compileVersion, fileType));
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
            // 0        name    Unique GUID    GUID                   d335355e0a8243e69dca897f8c965168
            // 16        scale    Float    4    Object Scale (1.0f is 100%)
            addOffset("name", 0, DataType.Guid);
            addOffset("scale", 16, DataType.Float);

            // The GUID comes from the first 16 bytes in Guid byte order, and the scale is a 4-byte
            // float at offset 16 that is widened to double.
            guid = new Guid(ByteArray.Get(rawdata, 0, 16));
            scale = BitConverter.ToSingle(rawdata, 16);

        }
        public override void ReadXml(Chilkat.Xml data)
        {
            base.ReadXml(data); 
            
            // Attributes
            int attCount = xmlNode.NumAttributes;
            string attName; 
            string attValue;
            // Names starting with "sde" are skipped, and any attribute other than name and scale
            // throws.
            for (int i = 0; i < attCount; i++)
            {
                attName = xmlNode.GetAttributeName(i);
                if (attName.Substring(0,3) == "sde")
                    continue;
                attValue = xmlNode.GetAttributeValue(i);
                switch (attName)
                {
                    case ("name"):
                        guid = new Guid(FSConvert.ConvertOldGuid(attValue));
                        break;
                    case ("scale"):
                        // InvariantInfo makes "1.5" parse as one and a half whatever the current
                        // culture is.
                        scale = double.Parse(attValue, System.Globalization.NumberFormatInfo.InvariantInfo);
                        break;
                    default:
                        throw (new Exception("Unknown attribute " + attName + " found"));
                }
            }
        }
        #region Properties
        [Category("Library Object")]
        [Description("GUID of Object")]
        public Guid GUID
        {
            get { return (guid); }
            set { guid = value; }
        }
        [Category("Library Object")]
        [Description("Scale of Object")]
        public double Scale
        {
            get { return (scale); }
            set { scale = value; }
        }

        #endregion
    }
}
