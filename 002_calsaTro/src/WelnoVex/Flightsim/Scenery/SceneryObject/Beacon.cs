using System;
using Chilkat;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    [Serializable()]
    public class Beacon : SceneryBase
    {
        #region Attributes
        private BeaconType beaconType;
        private BeaconBaseType beaconBaseType;

        #endregion

        #region Constructor

        public Beacon(string objectName, byte[] rawdata, int offset, SceneryBase parent)
            : base()
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);

            // Input of zero or one byte skips decoding, leaving both enums at their default
            // values.
            if (rawdata.Length > 1)
            {
                Decompile(rawdata);
            }

        }

        public Beacon(string objectName, Chilkat.Xml xmlNode, SceneryBase parent) : base()
        {
            this.parent = parent;
            constructor(objectName);
            ReadXml(xmlNode);
        }

        private void constructor(string objectName)
        {
            this.type = SceneryObjectType.Beacon;
            if (objectName != String.Empty)
                name = objectName;
            else
                name = type.ToString();
            compiler = SceneryFile.FSCompiler.BGLComp;
        }

        #endregion

        #region Code
        public override string Code(FSVersion compileVersion, SceneryFile.FileType fileType)
        {
            XmlCode xmlOutput = new XmlCode(false);
            xmlOutput.OpenElement("Beacon");

            // Base attributes are emitted only for SDE output.
            if (fileType == SceneryFile.FileType.SDE)
                xmlOutput.Include(base.Code(compileVersion, fileType));

            // Enum names are written with ToString, so ReadXml can parse them back with
            // Enum.Parse.
            xmlOutput.Attribute("type", beaconType.ToString(), false);
            xmlOutput.CloseElement("baseType",beaconBaseType.ToString());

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

            // Type

            switch (BitConverter.ToInt16(rawdata, 0))
            {
                // The first 16-bit value picks both fields. Codes 501 to 503 are civilian airport,
                // heliport and sea base; 504 to 506 are the same three bases as military. For
                // example, 505 gives MILITARY with HELIPORT.
                case 501:
                    beaconType = BeaconType.CIVILIAN;
                    beaconBaseType = BeaconBaseType.AIRPORT;
                    break;
                case 502:
                    beaconType = BeaconType.CIVILIAN;
                    beaconBaseType = BeaconBaseType.HELIPORT;
                    break;
                case 503:
                    beaconType = BeaconType.CIVILIAN;
                    beaconBaseType = BeaconBaseType.SEA_BASE;
                    break;
                case 504:
                    beaconType = BeaconType.MILITARY;
                    beaconBaseType = BeaconBaseType.AIRPORT;
                    break;
                case 505:
                    beaconType = BeaconType.MILITARY;
                    beaconBaseType = BeaconBaseType.HELIPORT;
                    break;
                case 506:
                    beaconType = BeaconType.MILITARY;
                    beaconBaseType = BeaconBaseType.SEA_BASE;
                    break;
                default:
                    // Any other code throws, so no Beacon is built from an unrecognised record.
                    throw new Exception("Unexpected Beacon type encountered");
            }


        }

        public override void ReadXml(Xml data)
        {
            // Attributes are read from the inherited xmlNode field rather than the data parameter,
            // so base.ReadXml is called first.
            base.ReadXml(data);

            int numAttributes = xmlNode.NumAttributes;
            String attName,attVal;
            for (int pt = 0;pt < numAttributes;pt++)
            {
                attName = xmlNode.GetAttributeName(pt);
                // Names starting with sde are skipped. Values must match enum member names or
                // Enum.Parse throws, and any other attribute name throws as well.
                if (attName.Substring(0, 3) == "sde")
                    continue;
                attVal = xmlNode.GetAttributeValue(pt);
                switch (attName)
                {
                    case "type":
                        beaconType = (BeaconType)Enum.Parse(typeof(BeaconType), attVal);
                        break;
                    case "baseType":
                        beaconBaseType = (BeaconBaseType)Enum.Parse(typeof(BeaconBaseType), attVal);
                        break;
                    default:
                        throw new Exception("Unknown attribute " + attName + " found");

                }
            }

        }
        #endregion

        #region Properties
      /// <summary>
      /// Shown under Description in a property grid; a change here appears in the next Code output.
      /// </summary>
      [System.ComponentModel.Category("Description")]
      public BeaconType Beacon_Type
      {
         get
         {
            return beaconType;
         }
         set
         {
             beaconType = value;
         }
      }

      [System.ComponentModel.Category("Description")]
      public BeaconBaseType BeaconBase_Type
      {
         get
         {
            return beaconBaseType;
         }
         set
         {
             beaconBaseType = value;
         }
      }
        #endregion

    }
}
