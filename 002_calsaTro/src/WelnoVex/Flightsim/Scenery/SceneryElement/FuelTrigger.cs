using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Designers = System.ComponentModel.Design.Serialization;

using Chilkat;

using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
    public class FuelTrigger : SceneryBase
    {
        /// <summary>
        /// There is one value per fuel type, in the same order as the two-bit fields of the service
        /// word. A field that getServices finds to be zero gets the enum's zero value.
        /// </summary>
        FuelAvailability av073, av087, av100, av130, av145, mogas, jet, jeta, jeta1, jetap, jetb, jet4, jet5;

        int vertexCount;

        public FuelTrigger(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);
            // Records of zero or one byte are not decoded, which leaves every fuel value at its
            // default and no vertices.
            if (rawdata.Length > 1) Decompile(rawdata);
        }

        /// <summary>
        /// This constructor doesn't set offset. ReadXml then fills in a single fuel type from the
        /// node's attributes.
        /// </summary>
        public FuelTrigger(string objectName, Xml xmlNode, SceneryBase parent)
        {
            this.parent = parent;
            constructor(objectName);
            ReadXml(xmlNode);
        }

        /// <summary>
        /// This is the setup shared by both constructors. It sets the object type before calling
        /// the base Constructor, then selects BGLComp and registers the allowed child type.
        /// </summary>
        private void constructor(string objectName)
        {
            type = SceneryObjectType.FuelTrigger;
            Constructor(objectName);
            compiler = SceneryFile.FSCompiler.BGLComp;
            loadChildren();
        }

        protected override void loadChildren()
        {
            base.loadChildren();

            // Registers BiasVertex as the child type this element can hold. The arguments 3 and -1
            // are passed unchanged to MetaDataFactory.
            children.Add(MetaDataFactory.New(SceneryObjectType.BiasVertex, 3, -1));

            treeOrder = "BiasVertex";
        }

        // Output for CMP and BGL
        public override string Code(FSVersion compileVersion, SceneryFile.FileType fileType)
        {
            // This flag is set by any fuel type that gets emitted. If it stays false, the method
            // returns an empty string, and any vertex output is discarded along with it.
            bool found = false;
            XmlCode code = new XmlCode(false);

            // Fuel Availability Nodes
            if (av073 != FuelAvailability.NO)
            {
                found = true;
                // Each available fuel type becomes its own Fuel element. The type attribute is
                // written first, and CloseElement adds availability last as the enum name, which
                // is the same text ReadXml turns back into a value with Enum.Parse.
                code.OpenElement("Fuel");
                code.Attribute("type", "73", false);
                code.CloseElement("availability", av073.ToString());
            }
            if (av087 != FuelAvailability.NO)
            {
                found = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "87", false);
                code.CloseElement("availability", av087.ToString());
            }
            if (av100 != FuelAvailability.NO)
            {
                found = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "100", false);
                code.CloseElement("availability", av100.ToString());
            }
            if (av130 != FuelAvailability.NO)
            {
                found = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "130", false);
                code.CloseElement("availability", av130.ToString());
            }
            if (av145 != FuelAvailability.NO)
            {
                found = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "145", false);
                code.CloseElement("availability", av145.ToString());
            }
            if (mogas != FuelAvailability.NO)
            {
                found = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "MOGAS", false);
                code.CloseElement("availability", mogas.ToString());
            }
            if (jet != FuelAvailability.NO)
            {
                found = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "JET", false);
                code.CloseElement("availability", jet.ToString());
            }
            if (jeta != FuelAvailability.NO)
            {
                found = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "JETA", false);
                code.CloseElement("availability", jeta.ToString());
            }
            if (jeta1 != FuelAvailability.NO)
            {
                found = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "JETA1", false);
                code.CloseElement("availability", jeta1.ToString());
            }
            if (jetap != FuelAvailability.NO)
            {
                found = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "JETAP", false);
                code.CloseElement("availability", jetap.ToString());
            }
            if (jetb != FuelAvailability.NO)
            {
                found = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "JETB", false);
                code.CloseElement("availability", jetb.ToString());
            }
            if (jet4 != FuelAvailability.NO)
            {
                found = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "JET4", false);
                code.CloseElement("availability", jet4.ToString());
            }
            if (jet5 != FuelAvailability.NO)
            {
                found = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "JET5", false);
                code.CloseElement("availability", jet5.ToString());
            }

            // Vertex output comes after all Fuel elements, in the order the vertices were decoded
            // or added to items.
            foreach (SceneryBase b in items)
            {
                code.Include(b.Code(compileVersion, fileType));
            }

            // For example, with all thirteen values at NO and three vertices present, the method
            // returns nothing.
            if (!found)
                return string.Empty;
            else 
                return code.Output;
        }

        public override ObjectDraw Draw()
        {
            return base.Draw();
        }

        public override void Decompile(byte[] rawdata)
        {
            // The layout is an 8-byte header followed by vertexCount vertices of 8 bytes each, so
            // a record with 2 vertices spans 24 bytes.
            base.Decompile(rawdata);

            // These entries list bit ranges 0-1 through 24-25 of the service word, two bits per
            // fuel type, in the same order that getServices decodes them.
            addOffset("type73", 0, DataType.PackedDWord, 0, 1);
            addOffset("type87", 0, DataType.PackedDWord, 2, 3);
            addOffset("type100", 0, DataType.PackedDWord, 4, 5);
            addOffset("type130", 0, DataType.PackedDWord, 6, 7);
            addOffset("type145", 0, DataType.PackedDWord, 8, 9);
            addOffset("typeMOGAS", 0, DataType.PackedDWord, 10, 11);
            addOffset("typeJET", 0, DataType.PackedDWord, 12, 13);
            addOffset("typeJETA", 0, DataType.PackedDWord, 14, 15);
            addOffset("typeJETA1", 0, DataType.PackedDWord, 16, 17);
            addOffset("typeJETAP", 0, DataType.PackedDWord, 18, 19);
            addOffset("typeJETB", 0, DataType.PackedDWord, 20, 21);
            addOffset("typeJET4", 0, DataType.PackedDWord, 22, 23);
            addOffset("typeJET5", 0, DataType.PackedDWord, 24, 25);
            // Bits 26 to 31 are listed here but are not decoded into any field.
            addOffset("unused", 0, DataType.PackedDWord, 26, 29);
            addOffset("pistonType", 0, DataType.PackedDWord, 30, 30);
            addOffset("jetType", 0, DataType.PackedDWord, 31, 31);

            addOffset("vertexCount", 4, DataType.DWord);

            getServices(rawdata);

            vertexCount = BitConverter.ToInt32(rawdata, 4);

            // Each vertex receives its own 8-byte slice and its position offset+scan. With offset
            // 100, the first vertex starts at 108 and the second at 116.
            int scan = 8;
            for (int c = 0; c < vertexCount; c++)
            {
                SceneryBase go = ObjectFactory.New(SceneryObjectType.BiasVertex, "Vertex "+c.ToString(), ByteArray.Get(rawdata, scan, 8), offset+scan, this);
                items.Add(go);
                scan += 8;
            }
        }

        /// <summary>
        /// Splits the service word at byte 0 into thirteen two-bit fields, with field b occupying
        /// bits 2b and 2b+1.
        /// </summary>
        private void getServices(byte[] rawdata)
        {
            UInt32 func = BitConverter.ToUInt32(rawdata, 0);
            FuelAvailability[] fuels = new FuelAvailability[13];

            // The mask starts over bits 0-1 and moves two bits to the left for each fuel type,
            // reaching bits 24-25 for the thirteenth type.
            Int32 mask = 3;
            for (int b = 0; b < 13; b++)
            {
                int fa;
                // A zero field leaves fuels[b] at the array default. Otherwise the masked bits are
                // shifted back down to a value from 1 to 3. For example, a word of 0x8 at b = 1
                // gives mask 0xC and masked value 8, which shifts right by 2 to give 2.
                if ((fa = (int)(func & mask)) != 0)
                {
                    fa = fa >> (b * 2);
                    fuels[b] = (FuelAvailability)fa;
                }
                mask = mask << 2;
            }

            av073 = fuels[0];
            av087 = fuels[1];
            av100 = fuels[2];
            av130 = fuels[3];
            av145 = fuels[4];
            mogas = fuels[5];
            jet = fuels[6];
            jeta = fuels[7];
            jeta1 = fuels[8];
            jetap = fuels[9];
            jetb = fuels[10];
            jet4 = fuels[11];
            jet5 = fuels[12];
        }

        /// <summary>
        /// Each XML node describes one fuel type. The type and availability attributes are
        /// collected first, then the availability is stored in the matching field, and the other
        /// fuel fields keep their current values.
        /// </summary>
        public override void ReadXml(Xml data)
        {
            base.ReadXml(data);
            // This is stored before the attributes are scanned, because the loop below reads from
            // xmlNode.
            xmlNode = data;

            string type = string.Empty;
            // If the node has no availability attribute, the chosen type is set to NO. If it has
            // no type attribute, the empty type falls through to the default case and throws.
            FuelAvailability avl = FuelAvailability.NO;

            int count = xmlNode.NumAttributes;
            for (int c = 0; c < count; c++)
            {
                string attrName = xmlNode.GetAttributeName(c);
                // Attributes whose names begin with sde are skipped rather than rejected.
                if (attrName.Substring(0,3) == "sde") continue;
                string attrValue = xmlNode.GetAttributeValue(c);

                switch (attrName)
                {
                    case "type":
                        type = attrValue;
                        break;
                    case "availability":
                        // Enum.Parse is case-sensitive here and throws on any name that isn't a
                        // FuelAvailability member.
                        avl = (FuelAvailability)Enum.Parse(typeof(FuelAvailability), attrValue);
                        break;
                    default:
                        throw new Exception("Unknown attribute " + attrName + " found");
                }
            }

            switch (type)
            {
                case "73":
                    av073 = avl;
                    break;
                case "87":
                    av087 = avl;
                    break;
                case "100":
                    av100 = avl;
                    break;
                case "130":
                    av130 = avl;
                    break;
                case "145":
                    av145 = avl;
                    break;
                case "MOGAS":
                    mogas = avl;
                    break;
                case "JET":
                    jet = avl;
                    break;
                case "JETA":
                    jeta = avl;
                    break;
                case "JETA1":
                    jeta1 = avl;
                    break;
                case "JETAP":
                    jetap = avl;
                    break;
                case "JETB":
                    jetb = avl;
                    break;
                case "JET4":
                    jet4 = avl;
                    break;
                case "JET5":
                    jet5 = avl;
                    break;
                // UNKNOWN is accepted but stores nothing.
                case "UNKNOWN":
                    break;
                default:
                    throw new Exception("Unknown Fuel Type " + type + " found");
            }
        }

        #region Properties
        /// <summary>
        /// Each property reads and writes its field directly. Setting one to NO removes that fuel
        /// type from the output of Code.
        /// </summary>
        [CategoryAttribute("Services")]
        public FuelAvailability AV073
        {
            get { return av073; }
            set { av073 = value; }
        }
        [CategoryAttribute("Services")]
        public FuelAvailability AV087
        {
            get { return av087; }
            set { av087 = value; }
        }
        [CategoryAttribute("Services")]
        public FuelAvailability AV100
        {
            get { return av100; }
            set { av100 = value; }
        }
        [CategoryAttribute("Services")]
        public FuelAvailability AV130
        {
            get { return av130; }
            set { av130 = value; }
        }
        [CategoryAttribute("Services")]
        public FuelAvailability AV145
        {
            get { return av145; }
            set { av145 = value; }
        }
        [CategoryAttribute("Services")]
        public FuelAvailability MOGAS
        {
            get { return mogas; }
            set { mogas = value; }
        }
        [CategoryAttribute("Services")]
        public FuelAvailability JET
        {
            get { return jet; }
            set { jet = value; }
        }
        [CategoryAttribute("Services")]
        public FuelAvailability JETA
        {
            get { return jeta; }
            set { jeta = value; }
        }
        [CategoryAttribute("Services")]
        public FuelAvailability JETA1
        {
            get { return jeta1; }
            set { jeta1 = value; }
        }
        [CategoryAttribute("Services")]
        public FuelAvailability JETAP
        {
            get { return jetap; }
            set { jetap = value; }
        }
        [CategoryAttribute("Services")]
        public FuelAvailability JETB
        {
            get { return jetb; }
            set { jetb = value; }
        }
        [CategoryAttribute("Services")]
        public FuelAvailability JET4
        {
            get { return jet4; }
            set { jet4 = value; }
        }
        [CategoryAttribute("Services")]
        public FuelAvailability JET5
        {
            get { return jet5; }
            set { jet5 = value; }
        }
        #endregion
    }
}
