using System;

using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using ChilkatXml = Chilkat.Xml;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    [Serializable()]
    public class Effect : SceneryBase
    {
        #region Private declarations
        private string effectName;
        private string effectParameters;
        #endregion

        #region Constructors
        public Effect(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset    = offset;
            constructor(objectName);
            if (rawdata.Length > 1)
                Decompile(rawdata);
        }
        public Effect(string objectName, ChilkatXml xmlNode, SceneryBase parent)
        {
            this.parent = parent;
            constructor(objectName);
            ReadXml(xmlNode);
        }
        private void constructor(string objectName)
        {
            type = SceneryObjectType.Effect;
            if (objectName != String.Empty)
                name = objectName;
            else
                name = type.ToString();
            compiler = FSCompiler.BGLComp;
        }

        #endregion

        #region Overrides
        public override string Code(FSVersion compileVersion, FileType fileType)
        {
            // Base XML is included only for SDE output, before the effect's own attribute.
            XmlCode output = new XmlCode(false);
            output.OpenElement("Effect");
            if (fileType == FileType.SDE)
                output.Include(base.Code(compileVersion, fileType));
            output.Attribute("effectName", effectName, false);
            // The XML key effectParams is the same one ReadXml accepts, so the output can be read
            // back even though the field is named effectParameters.
            output.CloseElement("effectParams", this.EffectParameters);
            return (output.Output);
        }
        public override ObjectDraw Draw()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);
            // 0        Effect Name          String                 '$color' + ??
            // 80        Effect Params       String                 '$color' + ??
            addOffset("effectName", 0, DataType.String, ByteArray.Get(rawdata, 0, 80));
            addOffset("effectParameters", 80, DataType.String, ByteArray.Get(rawdata, 80, rawdata.Length - 80));

            // Each field is turned into hyphenated hex text by BitConverter.ToString and then
            // passed to ConvertBitString. The parameter length is rawdata.Length - 80, so
            // BitConverter throws for a buffer shorter than 80 bytes.
            effectName       = FSConvert.ConvertBitString(BitConverter.ToString(rawdata, 0, 80), true);
            effectParameters = FSConvert.ConvertBitString(BitConverter.ToString(rawdata, 80, rawdata.Length - 80), true);
        }
        public override void ReadXml(Chilkat.Xml data)
        {
            base.ReadXml(data);

            // Attributes
            int attCount = xmlNode.NumAttributes;
            string attName;
            string attValue;
            // Besides the skipped "sde" attributes, only effectName and effectParams are accepted,
            // and their values are stored as given without conversion; any other name throws.
            for (int i = 0; i < attCount; i++)
            {
                attName = xmlNode.GetAttributeName(i);
                if (attName.Substring(0, 3) == "sde")
                    continue;
                attValue = xmlNode.GetAttributeValue(i);
                switch (attName)
                {
                    case ("effectName"):
                        effectName = attValue;
                        break;
                    case ("effectParams"):
                        effectParameters = attValue;
                        break;
                    default:
                        throw (new Exception("Unknown attribute " + attName + " found"));
                }
            }
        }

        #endregion

        #region Properties
        public string EffectName
        {
            get { return effectName; }
            set { effectName = value; }
        }
        public string EffectParameters
        {
            get { return effectParameters; }
            set { effectParameters = value; }
        }

        #endregion
    }
}
