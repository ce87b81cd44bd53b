using System;
using System.ComponentModel;

using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
    /// <summary>
    /// Compiled by BglComp
    /// </summary>
    public class AltitudeSampleLocation : SceneryBase
    {
        //properties

        [Category("Location")]
        public String Latitude
        { 
            get{ return latitude.Value; }
            set{ latitude.Value = value; }
        }

        [Category("Location")]
        public String Longitude
        { 
            get{ return longitude.Value; }
            set{ longitude.Value = value; } 
        }


        public AltitudeSampleLocation(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);

            // A record of one byte or less is not decoded, so the coordinates keep whatever the
            // base gave them; a full decode reads eight bytes.
            if(rawdata.Length > 1)
                Decompile(rawdata);
        }
        
        public AltitudeSampleLocation(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
        {
            this.parent     = parent;
            constructor(objectName);
            
            ReadXml(xmlNode);
        }

        private void constructor(string objectName)
        {
            // Shared by both constructors: sets the object type, runs the base setup and marks the
            // object for BglComp.
            type = SceneryObjectType.AltitudeSampleLocation;
            Constructor(objectName);
            compiler = Scenery.SceneryFile.FSCompiler.BGLComp;
        }

        public override string Code(Enumerations.FSVersion compileVersion, Scenery.SceneryFile.FileType fileType)
        {
            WelnoVex.Flightsim.Common.XmlCode rtn   = new WelnoVex.Flightsim.Common.XmlCode(false);
         
            //opening tag
            rtn.OpenElement("AltitudeSampleLocation");
            // Base-class output is embedded only when writing an SDE file; for other file types
            // the element carries just lat and lon.
            if(fileType == Scenery.SceneryFile.FileType.SDE)
                rtn.Include(base.Code(compileVersion,fileType));

            //attributes
            rtn.Attribute("lat", latitude.Value   , false);
            // lon must be the last attribute because it is passed to CloseElement, which ends the
            // element.
            rtn.CloseElement("lon", longitude.Value);

            return rtn.Output;
        }


        public override ObjectDraw Draw()
        {
            return base.Draw();
        }
        
        public override void Decompile(byte[] rawdata)
        {
        
            base.Decompile(rawdata);
            // In the record, longitude comes before latitude, the reverse of the XML attribute
            // order.
            addOffset("longitude" ,0, DataType.DWord);
            addOffset("latitude"  ,4, DataType.DWord);
            addOffset("altitude"  ,8, DataType.DWord);

            longitude.Bgl   = BitConverter.ToInt32(rawdata, 0);
            latitude.Bgl    = BitConverter.ToInt32(rawdata, 4);
        }

        public override void ReadXml(Chilkat.Xml data)
        {
            base.ReadXml(data);

            int iTotal     = xmlNode.NumAttributes;
            string tag, value;

            for(int i = 0 ; i < iTotal ; i++)
            {
                tag         = xmlNode.GetAttributeName(i);
            
                // Attributes starting with sde are passed over; any name other than lat or lon
                // throws, so unknown XML is rejected rather than ignored.
                if(tag.Substring(0,3) == "sde" ) continue;
            
                value       = xmlNode.GetAttributeValue(i);
                switch(tag)
                {
                    case "lat"              : latitude.Xml      = value;    break;
                    case "lon"              : longitude.Xml     = value;    break;
                    default:
                        throw new Exception("Unknown attribute " + tag + " found");
                 }
            }
        }


    }
}
