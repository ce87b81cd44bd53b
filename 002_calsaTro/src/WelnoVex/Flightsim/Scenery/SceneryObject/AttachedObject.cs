using System;
using System.Globalization;

using Chilkat;

using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    /// <summary>
    /// A library object or effect attached to an attach point of a scenery object's model
    /// </summary>
    public class AttachedObject : SceneryBase
    {
        private string attachPointName = string.Empty;
        private AttachRandom randomness;
        private double probability;

        public AttachedObject(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            // A record of one byte or less is not decoded, so the fields keep their defaults;
            // decoding always uses the FSX layout.
            if (rawdata.Length > 1)
                Decompile(rawdata, (int)FSVersion.FSX);
        }

        public AttachedObject(string objectName, Xml xmlNode, SceneryBase parent)
        {
            this.parent = parent;
            constructor(objectName);
            ReadXml(xmlNode);
        }

        private void constructor(string objectName)
        {
            type = SceneryObjectType.AttachedObject;
            Constructor(objectName);
            compiler = FSCompiler.BGLComp;
        }

        public override string Code(FSVersion compileVersion, FileType fileType)
        {
            XmlCode code = new XmlCode(false);
            code.OpenElement("AttachedObject");
            if (fileType == FileType.SDE)
                code.Include(base.Code(compileVersion, fileType));
            code.Attribute("attachpointName", attachPointName);
            // The GUID is written in braces; new Guid in ReadXml accepts that form, so the value
            // reads back.
            code.CloseAttribute("instanceId", "{" + instanceID.ToString() + "}");
            if (randomness != AttachRandom.ALWAYS_DISPLAY)
            {
                code.OpenElement("RandomAttach");
                code.Attribute("randomness", randomness.ToString());
                code.CloseElement("probability", probability);
            }
            // Children are written after the attributes and the optional RandomAttach element, in
            // the order of items.
            foreach (SceneryBase item in items)
            {
                code.Include(item.Code(compileVersion, fileType));
            }
            code.CloseElement("AttachedObject");
            return code.Output;
        }

        /// <summary>
        /// Attached object data: randomness (word), size (word), probability (float), instance (GUID),
        /// attach point name (64 characters), attached object id (word: 11 library object, 13 effect), its data
        /// </summary>
        public override void Decompile(byte[] rawdata, int fsVersion)
        {
            base.Decompile(rawdata, fsVersion);
            addOffset("randomness", 0, DataType.Word);
            addOffset("size", 2, DataType.Word);
            addOffset("probability", 4, DataType.Float);
            addOffset("instanceId", 8, DataType.Guid);
            addOffset("attachpointName", 24, DataType.String, ByteArray.Get(rawdata, 24, 64));
            addOffset("objectId", 88, DataType.Word);

            randomness = (AttachRandom)BitConverter.ToInt16(rawdata, 0);
            // Probability is rounded to four decimals, so a stored 0.33333334 becomes 0.3333.
            probability = Math.Round(BitConverter.ToSingle(rawdata, 4), 4);
            instanceID = new Guid(ByteArray.Get(rawdata, 8, 16));
            attachPointName = FSConvert.ConvertBitString(BitConverter.ToString(rawdata, 24, 64), true);
            name = "Attached " + attachPointName;
            // Everything after the 90-byte header is the attached object's own data; the child
            // gets offset + 90, measured from the same start as this record's offset.
            byte[] data = ByteArray.Get(rawdata, 90, rawdata.Length - 90);
            // The word at 88 picks the child type: 11 builds a LibraryObject, 13 an Effect, and
            // any other value throws, so a decoded record ends with exactly one child.
            switch (BitConverter.ToInt16(rawdata, 88))
            {
                case 11:
                    items.Add(ObjectFactory.New(SceneryObjectType.LibraryObject, "ObjectData", data, offset + 90, this));
                    break;
                case 13:
                    items.Add(ObjectFactory.New(SceneryObjectType.Effect, "EffectData", data, offset + 90, this));
                    break;
                default:
                    throw new Exception("Found unexpected attached object type");
            }
        }

        public override void ReadXml(Xml data)
        {
            base.ReadXml(data);
            for (int i = 0; i < xmlNode.NumAttributes; i++)
            {
                string attribute = xmlNode.GetAttributeName(i);
                // Attribute names starting with sde are skipped; other unknown names throw.
                if (attribute.Substring(0, 3) == "sde")
                    continue;
                string value = xmlNode.GetAttributeValue(i);
                switch (attribute)
                {
                    case "attachpointName":
                        attachPointName = value;
                        name = "Attached " + value;
                        break;
                    case "instanceId":
                        instanceID = new Guid(value);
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
                    // RandomAttach carries randomness and probability; without it these keep their
                    // current values.
                    case "RandomAttach":
                        for (int a = 0; a < childNode.NumAttributes; a++)
                        {
                            string value = childNode.GetAttributeValue(a);
                            switch (childNode.GetAttributeName(a))
                            {
                                case "randomness":
                                    randomness = (AttachRandom)Enum.Parse(typeof(AttachRandom), value);
                                    break;
                                case "probability":
                                    // Invariant culture makes "0.25" parse as a quarter whatever
                                    // the system locale.
                                    probability = double.Parse(value, CultureInfo.InvariantCulture);
                                    break;
                                default:
                                    throw new Exception("Unknown attribute " + childNode.GetAttributeName(a) + " found");
                            }
                        }
                        break;
                    case "LibraryObject":
                    case "Effect":
                        // The tag names both the factory type and the new object's name.
                        items.Add(ObjectFactory.New(childNode.Tag, childNode.Tag, childNode, this));
                        break;
                    default:
                        throw new Exception("Unexpected Type: " + childNode.Tag + " Encountered");
                }
            }
        }
    }
}
