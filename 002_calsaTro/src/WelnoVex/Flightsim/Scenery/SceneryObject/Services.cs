using System;
using System.ComponentModel;
using WelnoVex.General;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;
using Chilkat;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    public class Services : SceneryBase
    {

        #region Member Variables
        private FSIdent airportIdent = new FSIdent(true);

        private FuelAvailability av073;
        private FuelAvailability av087;
        private FuelAvailability av100;
        private FuelAvailability av130;
        private FuelAvailability av145;
        private FuelAvailability mogas;
        private FuelAvailability jet;
        private FuelAvailability jeta;
        private FuelAvailability jeta1;
        private FuelAvailability jetap;
        private FuelAvailability jetb;
        private FuelAvailability jet4;
        private FuelAvailability jet5;
        private bool onAirport = false;

        #endregion

        public Services(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName); 

            if (rawdata.Length > 1)
                this.Decompile(rawdata);
        }

        /// <summary>
        /// offset is not set on this path.
        /// </summary>
        public Services(string objectName, Chilkat.Xml xmlNode, SceneryBase parent) 
        {
            this.parent = parent;
            constructor(objectName);
            this.ReadXml(xmlNode);
       }

        private void constructor(string objectName)
        {
            this.type = SceneryObjectType.Services;
            // A null objectName passes the string.Empty check and is stored unchanged.
            if (objectName != string.Empty)
                this.name = objectName;
            else
                this.name = this.type.ToString();

            compiler = FSCompiler.BGLComp;
        }

        /// <summary>
        /// Emits one self-contained Fuel element per grade in fixed order, with the grade code as
        /// type and the enum name as availability. writecode records whether anything was emitted,
        /// so a Services object with every grade at NO yields an empty string rather than XmlCode's
        /// output.
        /// </summary>
        public override string Code(FSVersion compileVersion, FileType fileType)
        {
            bool writecode = false;
            XmlCode code = new XmlCode(false);
            if (av073 != FuelAvailability.NO)
            {
                writecode = true;
                code.OpenElement("Fuel");
                // The type codes written here are the exact strings that ReadXml switches on, so
                // the two lists must stay in step.
                code.Attribute("type", "73", false);
                // Availability is written with the enum's ToString and read back by Enum.Parse in
                // ReadXml, so renaming a FuelAvailability member changes the XML text.
                code.CloseElement("availability", av073.ToString());
            }
            if (av087 != FuelAvailability.NO)
            {
                writecode = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "87", false);
                code.CloseElement("availability", av087.ToString());
            }
            if (av100 != FuelAvailability.NO)
            {
                writecode = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "100", false);
                code.CloseElement("availability", av100.ToString());
            }
            if (av130 != FuelAvailability.NO)
            {
                writecode = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "130", false);
                code.CloseElement("availability", av130.ToString());
            }
            if (av145 != FuelAvailability.NO)
            {
                writecode = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "145", false);
                code.CloseElement("availability", av145.ToString());
            }
            if (mogas != FuelAvailability.NO)
            {
                writecode = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "MOGAS", false);
                code.CloseElement("availability", mogas.ToString());
            }
            if (jet != FuelAvailability.NO)
            {
                writecode = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "JET", false);
                code.CloseElement("availability", jet.ToString());
            }
            if (jeta != FuelAvailability.NO)
            {
                writecode = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "JETA", false);
                code.CloseElement("availability", jeta.ToString());
            }
            if (jeta1 != FuelAvailability.NO)
            {
                writecode = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "JETA1", false);
                code.CloseElement("availability", jeta1.ToString());
            }
            if (jetap != FuelAvailability.NO)
            {
                writecode = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "JETAP", false);
                code.CloseElement("availability", jetap.ToString());
            }
            if (jetb != FuelAvailability.NO)
            {
                writecode = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "JETB", false);
                code.CloseElement("availability", jetb.ToString());
            }
            if (jet4 != FuelAvailability.NO)
            {
                writecode = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "JET4", false);
                code.CloseElement("availability", jet4.ToString());
            }
            if (jet5 != FuelAvailability.NO)
            {
                writecode = true;
                code.OpenElement("Fuel");
                code.Attribute("type", "JET5", false);
                code.CloseElement("availability", jet5.ToString());
            }

            if (!writecode)
                return string.Empty;
            else
                return code.Output;
        }

        public override ObjectDraw Draw()
        {
            return base.Draw();
        }

        /// <summary>
        /// Splits the 32-bit word at offset 0 into thirteen two-bit fields, lowest bits first, so
        /// grade i sits in bits 2i and 2i+1. For flags 0x2D (binary 101101), grade 0 gets 1, grade
        /// 1 gets 3 (0x2D &amp; 0x0C = 12, shifted right 2) and grade 2 gets 2 (0x2D &amp; 0x30 =
        /// 32, shifted right 4). Bits 26 to 31 are never read.
        /// </summary>
        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);
            uint flags = BitConverter.ToUInt32(rawdata, 0);
            FuelAvailability[] fuels = new FuelAvailability[13];
            int checkbits = 0x03;
            int result;

            for (int i = 0; i < 13; i++)
            {
                // A zero field leaves fuels[i] at the enum's default value. A nonzero field is
                // masked in place and then shifted down, so the value cast to the enum is always
                // 1, 2 or 3.
                if ((result = (int)(flags & checkbits )) != 0)
                {
                    result >>= (i * 2);
                    fuels[i] = (FuelAvailability)result;
                }
                // The mask moves up two bits per grade: 0x03, 0x0C, 0x30, and so on up to
                // 0x03000000 for grade 12.
                checkbits <<= 2;
            }

            // Array index follows the grade order used throughout: 73, 87, 100, 130, 145, MOGAS,
            // JET, JETA, JETA1, JETAP, JETB, JET4, JET5.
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
        /// After base.ReadXml, stores data in xmlNode and then walks its children. Every child must
        /// be a Fuel element; any other tag stops the read with an exception, and grades read
        /// before it stay set.
        /// </summary>
        public override void ReadXml(Xml data)
        {
            base.ReadXml(data);
            xmlNode = data;

            // tricky - we have child nodes as well as we want to store the parent for later saving.
            int numChildren = xmlNode.NumChildren;
            // fuelType and fuelAv are declared outside the child loop, so a Fuel element missing
            // one of the two attributes takes the value left by the previous element. For the
            // first element the starting values are an empty type, which throws at the type
            // switch, and NO.
            string fuelType = string.Empty;
            FuelAvailability fuelAv = FuelAvailability.NO;
            for (int i = 0; i < numChildren; i++)
            {
                Xml node = xmlNode.GetChild(i);
                switch (node.Tag)
                {
                    case "Fuel":

                        int numAttributes = node.NumAttributes;
                        string attName;
                        string attValue;

                        for (int j = 0; j < numAttributes; j++)
                        {
                            // The xml name for these attributes is sde followed a name of the type that the SDE storage
                            // Uses for the attribute - since we don't do any program adjustments to these name we set them in
                            // constructor - we ignore them here.
                            attName = node.GetAttributeName(j);
                            // An attribute name shorter than three characters makes Substring
                            // throw before the name is checked.
                            if (attName.Substring(0, 3) == "sde")
                                continue;
                            attValue = node.GetAttributeValue(j);
                            switch (attName)
                            {
                                case "type":
                                    fuelType = attValue;
                                    break;
                                case "availability":
                                    // Enum.Parse matches member names case-sensitively and throws
                                    // ArgumentException for unmatched text. A numeric string is
                                    // also accepted and cast as is.
                                    fuelAv = (FuelAvailability)Enum.Parse(typeof(FuelAvailability), attValue);
                                    break;                                
                                default:
                                    throw new Exception("Unknown attribute " + attName + " found");

                            }
                        }
                        // The grade is assigned only after all attributes are read, so the order
                        // of type and availability in the element does not matter. UNKNOWN is
                        // accepted and discarded; any other unlisted code throws.
                        switch (fuelType)
                        { 
                            case "73":
                                av073 = fuelAv;
                                break;
                            case "87":
                                av087 = fuelAv;
                                break;
                            case "100":
                                av100 = fuelAv;
                                break;
                            case "130":
                                av130 = fuelAv;
                                break;
                            case "145":
                                av145 = fuelAv;
                                break;
                            case "MOGAS":
                                mogas = fuelAv;
                                break;
                            case "JET":
                                jet = fuelAv;
                                break;
                            case "JETA":
                                jeta = fuelAv;
                                break;
                            case "JETA1":
                                jeta1 = fuelAv;
                                break;
                            case "JETAP":
                                jetap = fuelAv;
                                break;
                            case "JETB":
                                jetb = fuelAv;
                                break;
                            case "JET4":
                                jet4 = fuelAv;
                                break;
                            case "JET5":
                                jet5 = fuelAv;
                                break;
                            case "UNKNOWN":
                                break;
                            default:
                                throw new Exception("Unknown Fuel Type " + fuelType + " found");
                                
                        }

                        break;
                    default:
                        throw new Exception("Unexpected Type: " + node.Tag + " Encountered");
                }
            }
        }

        #region Properties

        /// <summary>
        /// ReadOnly(true) only stops editing in a property grid. Code can still call the setter,
        /// which writes the ID of the FSIdent object.
        /// </summary>
        [Category("Location"), ReadOnly(true)]
        public string AirportIdent
        {
            get { return airportIdent.ID; }
            set { airportIdent.ID = value; }
        }

        [Category("Debug"), ReadOnly(true)]
        public bool OnAirport
        {
            get { return onAirport; }
            set { onAirport = value; }
        }

        /// <summary>
        /// The grade properties read and write the fields directly, with no check that a value is a
        /// defined FuelAvailability member. Code writes an undefined value through ToString as
        /// digits.
        /// </summary>
        [Category("Services")]
        public FuelAvailability AV073
        {
            get { return av073; }
            set { av073 = value; }
        }

        [Category("Services")]
        public FuelAvailability AV087
        {
            get { return av087; }
            set { av087 = value; }
        }

        [Category("Services")]
        public FuelAvailability AV100
        {
            get { return av100; }
            set { av100 = value; }
        }

        [Category("Services")]
        public FuelAvailability AV130
        {
            get { return av130; }
            set { av130 = value; }
        }

        [Category("Services")]
        public FuelAvailability AV145
        {
            get { return av145; }
            set { av145 = value; }
        }

        [Category("Services")]
        public FuelAvailability MOGAS
        {
            get { return mogas; }
            set { mogas = value; }
        }

        [Category("Services")]
        public FuelAvailability JET
        {
            get { return jet; }
            set { jet = value; }
        }

        [Category("Services")]
        public FuelAvailability JETA
        {
            get { return jeta; }
            set { jeta = value; }
        }

        [Category("Services")]
        public FuelAvailability JETA1
        {
            get { return jeta1; }
            set { jeta1 = value; }
        }

        [Category("Services")]
        public FuelAvailability JETAP
        {
            get { return jetap; }
            set { jetap = value; }
        }

        [Category("Services")]
        public FuelAvailability JETB
        {
            get { return jetb; }
            set { jetb = value; }
        }

        [Category("Services")]
        public FuelAvailability JET4
        {
            get { return jet4; }
            set { jet4 = value; }
        }

        [Category("Services")]
        public FuelAvailability JET5
        {
            get { return jet5; }
            set { jet5 = value; }
        }
        #endregion
    }
}
