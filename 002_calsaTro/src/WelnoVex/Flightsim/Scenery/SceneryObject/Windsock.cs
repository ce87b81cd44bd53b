using System;
using System.ComponentModel;
using Chilkat;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Enumerations;
using System.Xml;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    [Serializable()]
    public class Windsock : SceneryBase
    {
        #region Attributes

        private FSDimension poleHeight = new FSDimension();
        private FSDimension sockLength = new FSDimension();
        /// <summary>
        /// Colour channels are kept as separate bytes; the alpha bytes of the binary record are not
        /// stored.
        /// </summary>
        private byte poleColorR, poleColorG, poleColorB, sockColorR, sockColorG, sockColorB;
        private bool lighted;

        #endregion

        #region Constructors

        public Windsock(string objectName, byte[] rawdata, int offset, SceneryBase parent)
            : base()
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);

            // Records of zero or one byte are not decoded. The dimensions stay as freshly
            // constructed, the colours stay 0 and lighted stays false.
            if (rawdata.Length > 1)
            {
                Decompile(rawdata);
            }

        }

        public Windsock(string objectName, Chilkat.Xml xmlNode, SceneryBase parent) : base()
        {
            this.parent = parent;
            constructor(objectName);
            ReadXml(xmlNode);
        }

        private void constructor(string objectName)
        {
            this.type = SceneryObjectType.Windsock;
            if (objectName != String.Empty)
                name = objectName;
            else
                name = type.ToString();
            compiler = SceneryFile.FSCompiler.BGLComp;
        }

        #endregion

        #region Code
        public override string Code(FSVersion compileVersion,SceneryFile.FileType fileType)
        {
            XmlCode xmlOutput = new XmlCode(false);
            xmlOutput.OpenElement("Windsock");

            if (fileType == SceneryFile.FileType.SDE)
                xmlOutput.Include(base.Code(compileVersion, fileType));
            
            xmlOutput.Attribute("poleHeight", poleHeight.Value, poleHeight.Format, false);
            xmlOutput.Attribute("sockLength", sockLength.Value, sockLength.Format, false);
            // The lighted flag is written as TRUE or FALSE, and the attribute list ends with
            // CloseAttribute rather than CloseElement.
            xmlOutput.CloseAttribute("lighted", lighted.ToString().ToUpper());

            xmlOutput.OpenElement("PoleColor");
            // Colours are written in red, green, blue order, although the binary record stores
            // them blue first.
            xmlOutput.Attribute("red", poleColorR, false);
            xmlOutput.Attribute("green", poleColorG, false);
            xmlOutput.CloseElement("blue", poleColorB);

            xmlOutput.OpenElement("SockColor");
            xmlOutput.Attribute("red", sockColorR, false);
            xmlOutput.Attribute("green", sockColorG, false);
            xmlOutput.CloseElement("blue", sockColorB);

            // Windsock is closed by name only after PoleColor and SockColor, so both are written
            // inside it, matching the child loop in ReadXml.
            xmlOutput.CloseElement("Windsock");
            return xmlOutput.Output;

        }
        #endregion

        #region Draw
        public override ObjectDraw Draw()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        #region decompiling
        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata); // complete the preliminary work
            // Layout: two 32-bit floats for pole height and sock length, then pole and sock
            // colours as four bytes each in blue, green, red, alpha order, then a 16-bit lighted
            // word at offset 16.
            addOffset("poleHeight", 0, DataType.Float);
            addOffset("sockLength", 4, DataType.Float);
            addOffset("poleColorB", 8, DataType.Byte);
            addOffset("poleColorG", 9, DataType.Byte);
            addOffset("poleColorR", 10, DataType.Byte);
            addOffset("poleColorA", 11, DataType.Byte);
            addOffset("sockColorB", 12, DataType.Byte);
            addOffset("sockColorG", 13, DataType.Byte);
            addOffset("sockColorR", 14, DataType.Byte);
            addOffset("sockColorA", 15, DataType.Byte);
            addOffset("poleLighted", 16, DataType.Word);

            // Both floats are taken as metres.
            poleHeight.Meters = BitConverter.ToSingle(rawdata, 0);
            sockLength.Meters = BitConverter.ToSingle(rawdata, 4);

            // Alpha bytes 11 and 15 are listed as offsets but not read into any field.
            poleColorB = rawdata[8];
            poleColorG = rawdata[9];
            poleColorR = rawdata[10];

            sockColorB = rawdata[12];
            sockColorG = rawdata[13];
            sockColorR = rawdata[14];

            // Only a value of exactly 1 counts as lighted; 0, 2 or any other value gives false.
            lighted = BitConverter.ToInt16(rawdata, 16) == 1;

        }

        public override void ReadXml(Xml data)
        {
            base.ReadXml(data);

            // Attributes are read from the inherited xmlNode field, not from data, after
            // base.ReadXml. Names starting with sde are skipped, and any other unexpected name
            // throws.
            int numAttributes = xmlNode.NumAttributes;
            String attName, attVal;
            for (int pt = 0; pt < numAttributes; pt++)
            {
                attName = xmlNode.GetAttributeName(pt);
                if (attName.Substring(0, 3) == "sde")
                    continue;
                attVal = xmlNode.GetAttributeValue(pt);
                switch (attName)
                {
                    case "poleHeight":
                        // Pole height and sock length take their XML text through the FSDimension
                        // Xml setter.
                        poleHeight.Xml = attVal;
                        break;
                    case "sockLength":
                        sockLength.Xml = attVal;
                        break;
                    case "lighted":
                        // FSConvert.ConvertStBool turns the text back into a boolean; Code writes
                        // the value as TRUE or FALSE.
                        lighted = FSConvert.ConvertStBool(attVal);
                        break;
                    default:
                        throw new Exception("Unknown attribute " + attName + " found");

                }
            }
            // Children
            int numChildren;
            Xml xmlChild;
            numChildren = xmlNode.NumChildren;
            SceneryBase foundInsert = new SceneryBase();
            // Only PoleColor and SockColor children are accepted, and any other tag throws. A
            // missing child leaves that colour at its previous value.
            for (int pt = 0; pt < numChildren; pt++)
            {
                xmlChild = xmlNode.GetChild(pt);
                switch (xmlChild.Tag)
                {
                    case "PoleColor":

                        int numAtts = xmlChild.NumAttributes;
                        for (int att = 0; att < numAtts;att++)
                            {
                                attName = xmlChild.GetAttributeName(att);
                                if (attName.Substring(0, 3) == "sde")
                                    continue;
                                attVal = xmlChild.GetAttributeValue(att);
                                switch (attName)
                                {
                                    case "red":
                                        // byte.Parse needs a whole number from 0 to 255; a value
                                        // such as 256 or -1 throws.
                                        poleColorR = byte.Parse(attVal);
                                        break;
                                    case "blue":
                                        poleColorB = byte.Parse(attVal);
                                        break;
                                    case "green":
                                        poleColorG = byte.Parse(attVal);
                                        break;
                                    default:
                                        throw new Exception("Unknown attribute " + attName + " found");
                                }
                            }
                        break;
                        
                     case "SockColor":

                        // numAtts is reused from the PoleColor case, and the SockColor attributes
                        // are handled in the same way.
                        numAtts = xmlChild.NumAttributes;
                        for (int att = 0; att < numAtts; att++)
                        {
                            attName = xmlChild.GetAttributeName(att);
                            if (attName.Substring(0, 3) == "sde")
                                continue;
                            attVal = xmlChild.GetAttributeValue(att);
                            switch (attName)
                            {
                                case "red":
                                    sockColorR = byte.Parse(attVal);
                                    break;
                                case "blue":
                                    sockColorB = byte.Parse(attVal);
                                    break;
                                case "green":
                                    sockColorG = byte.Parse(attVal);
                                    break;
                                default:
                                    throw new Exception("Unknown attribute " + attName + " found");
                            }
                        }
                        break;

                    default:
                        throw new Exception("Unexpected Type: " + xmlChild.Tag + " Encountered");
                }
            }

        }
    #endregion

    #region Properties
      /// <summary>
      /// A change here shows up as the lighted attribute in the next Code call.
      /// </summary>
      [System.ComponentModel.Category("Windsock")]
      public bool Lighted
      {
         get
         {
            return lighted;
         }
         set
         {
             lighted = value;
         }
      }


      /// <summary>
      /// Read and written through sockLength.Value, the same member Code emits as sockLength.
      /// </summary>
      [System.ComponentModel.Category("Sock")]
      public double SockLength
      {
         get
         {
            return sockLength.Value;
         }
         set
         {
             sockLength.Value = value;
         }
      }

      [System.ComponentModel.Category("Sock")]
      public byte SockColorR
      {
         get
         {
            return sockColorR;
         }
         set
         {
             sockColorR = value;
         }
      }

      [System.ComponentModel.Category("Sock")]
      public byte SockColorG
      {
         get
         {
             return sockColorG;
         }
         set
         {
             sockColorG = value;
         }
      }

      [System.ComponentModel.Category("Sock")]
      public byte SockColorB
      {
         get
         {
            return sockColorB;
         }
         set
         {
             sockColorB = value;
         }
      }

      /// <summary>
      /// Read and written through FSDimension.Value, so a value set here is what Code emits for
      /// poleHeight.
      /// </summary>
      [System.ComponentModel.Category("Pole")]
      public double PoleHeight
      {
         get
         {
                return poleHeight.Value;
         }
         set
         {
                poleHeight.Value = value;
         }
      }

      [System.ComponentModel.Category("Pole")]
      public byte PoleColorR
      {
         get
         {
            return poleColorR;
         }
         set
         {
             poleColorR = value;
         }
      }

      [System.ComponentModel.Category("Pole")]
      public byte PoleColorG
      {
         get
         {
            return poleColorG;
         }
         set
         {
            poleColorG = value;
         }
      }

      [System.ComponentModel.Category("Pole")]
      public byte PoleColorB
      {
         get
         {
            return poleColorB;
         }
         set
         {
             poleColorB = value;
         }
      }


        #endregion


    }
}
