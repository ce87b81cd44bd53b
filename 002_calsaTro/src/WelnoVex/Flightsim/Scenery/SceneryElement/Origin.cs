using System;
using System.ComponentModel;
using Chilkat;

using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Common;


namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
    /// <summary>
    /// Scenery element holding one latitude/longitude pair, decoded from a binary record or read
    /// from XML, and written back as an Origin element.
    /// </summary>
    public class Origin : SceneryBase
    {

        int index;

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        #region Origin

        /// <summary>
        /// Empty or one-byte rawdata skips decoding and leaves default coordinates; null rawdata
        /// throws before decoding.
        /// </summary>
        public Origin(string objectName, Byte[] rawdata, int offset, SceneryBase parent)
        {

            this.parent = parent;
            this.offset = offset;
            constructor(objectName);

            // Setup rawdata if we have some
            if (rawdata.Length > 1)
                Decompile(rawdata);

        } // Origin


        /// <summary>
        /// This path never sets offset, so it keeps its default.
        /// </summary>
        public Origin(string objectName, Xml xmlNode, SceneryBase parent)
        {
            // Inherited things
            this.parent = parent;
            // Initialize our object's data holders
            constructor(objectName);
            // Get the new data
            ReadXml(xmlNode);

        } // Origin


        void constructor(string objectName)
        {
            type = SceneryObjectType.Origin;
            Constructor(objectName);
            compiler = FSCompiler.BGLComp;
        } // constructor

        #endregion Origin



        #region Code

        // Output xml
        public override string Code(FSVersion compileVersion, FileType fileType)
        {

            XmlCode c = new XmlCode(false);

            c.OpenElement("Origin");

            // Includes sde properties
            if (fileType == FileType.SDE)
                c.Include(base.Code(compileVersion, fileType));

            // Latitude goes out as an attribute, and longitude closes the element, so lat always
            // comes before lon.
            c.Attribute("lat", latitude.Value, false);
            c.CloseElement("lon", longitude.Value);

            return c.Output;

        } // Code


        #endregion Code










        #region Draw

        // Draws this SceneryObject on the parents drawing canvas with screen x, and y set by
        // parent's drawing canvas.
        public override ObjectDraw Draw()
        {
            return base.Draw();
        } // Draw

        #endregion Draw


        #region Decompile

        // Sets up local data from the provided string offset
        public override void Decompile(Byte[] rawdata)
        {

            // Get inherited
            base.Decompile(rawdata);

            // Add the offsets for things
            addOffset("type", 0, DataType.Byte);
            // Record layout: type byte at 0, index byte at 1, longitude at 2 to 5, latitude at 6
            // to 9. Longitude comes first in the record.
            addOffset("index", 1, DataType.Byte);
            addOffset("longitude", 2, DataType.DWord);
            addOffset("latitude", 6, DataType.DWord);

            // All Record objects know how to set their long and lat this way
            longitude.Bgl = BitConverter.ToInt32(rawdata, 2);
            // Needs at least 10 bytes of rawdata, or BitConverter throws.
            latitude.Bgl = BitConverter.ToInt32(rawdata, 6);

        } // Decompile

        #endregion Decompile

        #region ReadXml

        // Sets up local data from the xml node
        public override void ReadXml(Xml data)
        {

            // Get inherited
            base.ReadXml(data);

            int i = xmlNode.NumAttributes;
            string id;
            string value;

            // Attribute names must be at least three characters long, because a shorter name makes
            // Substring throw before the switch.
            for (int n = 0; n < i; n++)
            {

                // Get the element attribute info
                id = xmlNode.GetAttributeName(n);

                // Ignore sde properties, handled by base.ReadXml
                if (id.Substring(0, 3) == "sde")
                {
                    continue;
                }

                // sde attributes were skipped above, so every remaining attribute must be lat or
                // lon.
                value = xmlNode.GetAttributeValue(n);

                switch (id)
                {


                    case "lat":
                        // Read this one in from XML, preserving the FS latitude format
                        latitude.Xml = value;
                        break;

                    case "lon":
                        // Read this one in from XML, preserving the FS longitude format
                        longitude.Xml = value;
                        break;



                    // Any other attribute aborts the whole read, even if lat and lon were already
                    // set.
                    default:
                        throw new Exception("Unknown attribute " + id + " found");

                }

            }

        } // ReadXml(Xml data)

        #endregion ReadXml

        #region Properties


        /// <summary>
        /// Plain string pass-throughs for the property grid. The category only groups them there.
        /// </summary>
        [System.ComponentModel.Category("Description")]
        public string Latitude
        {
            // FS latitude
            get { return latitude.Value; }
            set { latitude.Value = value; }
        }


        [System.ComponentModel.Category("Description")]
        public string Longitude
        {
            get { return longitude.Value; }
            set { longitude.Value = value; }
        }



        #endregion Properties


    }


} // WelnoVex.Flightsim.Scenery.SceneryElement
