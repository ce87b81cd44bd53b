using System;
using System.ComponentModel;
using Chilkat;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Common;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
	public class GlideSlope : SceneryBase
	{
		private float pitch;
		/// <summary>
		/// Filled through Bgl from the binary block or Xml from XML; Code writes its Value using
		/// its own Format.
		/// </summary>
		private FSDistance range = new FSDistance();

		public GlideSlope(string objectName, byte[] rawdata, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;
			constructor(objectName);
			// An array of 0 or 1 bytes skips decoding and leaves every field at its default.
			if(rawdata.Length > 1)
				Decompile(rawdata);
		}

		public GlideSlope(string objectName, Xml xmlNode, SceneryBase parent)
		{
			this.parent = parent;
			constructor(objectName);
			ReadXml(xmlNode);
		}

		private void constructor(string objectName)
		{
			type = SceneryObjectType.GlideSlope;

			Constructor(objectName);
			compiler = FSCompiler.BGLComp;
		}

        #region Public methods

        public override string Code(FSVersion compileVersion, FileType fileType)
        {
            XmlCode code = new XmlCode(false);
            code.OpenElement("GlideSlope");
            // Only SDE output places the base class's text inside the open tag, ahead of lat.
            if (fileType == FileType.SDE)
                code.Include(base.Code(compileVersion, fileType));
            code.Attribute("lat", latitude.Value, false);
            code.Attribute("lon", longitude.Value, false);
            code.Attribute("alt", altitude.Value, altitude.Format, false);
            code.Attribute("pitch", pitch, false);
            // range is the final attribute and ends the tag with "/>", so no end tag is needed.
            code.CloseElement("range", range.Value, range.Format);
            return code.Output;
        }

        public override ObjectDraw Draw()
        {
            throw (new Exception("The method or operation is not implemented."));
        }

        /// <summary>
        /// The block is 28 bytes: a 2-byte id, a 4-byte size, 2 unnamed bytes, then longitude,
        /// latitude and altitude as 32-bit integers at 8, 12 and 16, and range and pitch as 32-bit
        /// floats at 20 and 24. The values are read with BitConverter in the machine's byte order,
        /// and a shorter array makes it throw.
        /// </summary>
        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);
            // Decompile this object
            // Global data
            addOffset("id", 0, DataType.Word);
            addOffset("size", 2, DataType.DWord);
            addOffset("unknown", 6, DataType.Word);
            addOffset("longitude", 8, DataType.DWord);
            addOffset("latitude", 12, DataType.DWord);
            addOffset("altitude", 16, DataType.DWord);
            addOffset("range", 20, DataType.Float);
            addOffset("pitch", 24, DataType.Float);

            longitude.Bgl = BitConverter.ToInt32(rawdata, 8);
            latitude.Bgl = BitConverter.ToInt32(rawdata, 12);
            altitude.Bgl = BitConverter.ToInt32(rawdata, 16);
            range.Bgl = BitConverter.ToSingle(rawdata, 20);
            pitch = BitConverter.ToSingle(rawdata, 24);
        }

        public override void ReadXml(Xml data)
        {
            base.ReadXml(data);
            // Attributes
            int nAttr = xmlNode.NumAttributes;
            for (int i = 0; i < nAttr; i++)
            {
                string name = xmlNode.GetAttributeName(i);
                // Names starting with sde are skipped. This check needs every name to be at least
                // three characters long, and lat, lon and alt are exactly three.
                if (name.Substring(0, 3) == "sde")
                    continue;

                string value = xmlNode.GetAttributeValue(i);
                switch (name)
                {
                    case "lat":
                        latitude.Xml = value;
                        break;
                    case "lon":
                        longitude.Xml = value;
                        break;
                    case "alt":
                        altitude.Xml = value;
                        break;
                    case "pitch":
                        // The invariant culture means 3.5 must use a period; text that is not a
                        // number throws.
                        pitch = float.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
                        break;
                    case "range":
                        range.Xml = value;
                        break;
                    default:
                        // Any other attribute stops the read with an exception rather than being
                        // ignored.
                        throw (new Exception("Unknown attribute " + name + " found"));
                }
            }
        }
        #endregion

        #region Accessors
        [Category("Data")]
        public string Latitude
        {
            get { return latitude.Value; }
            set { latitude.Value = value; }
        }
        
        [Category("Data")]
        public string Longitude
        {
            get { return longitude.Value; }
            set { longitude.Value = value; }
        }

        [Category("Data")]
        public double Altitude
        {
            get { return altitude.Value; }
            set { altitude.Value = value; }
        }

        [Category("Data")]
        public double Range
        {
            get { return range.Value; }
            set { range.Value = value; }
        }

        [Category("Data")]
        public float Pitch
        {
            get { return pitch; }
            set { pitch = value; }
        }
        #endregion
	}
}
