/*
 * Models a BoundaryStart scenery element: a reference position, minimum and maximum altitudes each
 * with an altitude type, and a latitude/longitude range. The element can be built from a binary
 * record or from XML attributes. The byte-array path fills only the position. The XML path fills
 * the position and both altitudes. Code writes these fields back out as one BoundaryStart XML
 * element. Both constructors set parent first and then run the shared helper, so the object type
 * is fixed before any data is read.
 */
using System;
using Chilkat;

using WelnoVex.Flightsim;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
	public class BoundaryStart : WelnoVex.Flightsim.Scenery.SceneryObject.SceneryBase
	{

		/// <summary>
		/// Altitude types are parsed from XML ignoring case and written back with ToString, so the
		/// enum member names are the spellings used in the XML.
		/// </summary>
		private	BoundaryAltitudeType	minimumAltitudeType;
		private	BoundaryAltitudeType	maximumAltitudeType;
        private FSAltitude				altitudeMinimum;
        private FSAltitude				altitudeMaximum;
		/// <summary>
		/// The range corners start as new coordinate objects; a new FSLatitude holds 0.0 until a
		/// property setter changes it.
		/// </summary>
		private FSLatitude				latitudeMinimum		=	new FSLatitude();
		private FSLongitude				longitudeMinimum	=	new FSLongitude();
		private FSLatitude				latitudeMaximum		=	new FSLatitude();
		private FSLongitude				longitudeMaximum	=	new FSLongitude();

		/// <summary>
		/// Only arrays longer than one byte are parsed. A zero- or one-byte array leaves an element
		/// with its default position and altitudes.
		/// </summary>
		public BoundaryStart(string objectName, byte[] rawdata, int offset, WelnoVex.Flightsim.Scenery.SceneryObject.SceneryBase parent)
		{
			this.parent		=	parent;
			this.offset		=	offset;
			constructor(objectName);
			if (rawdata.Length > 1)
				Decompile(rawdata);
		}

		/// <summary>
		/// Elements built from XML never set offset; all values come from the node's attributes.
		/// </summary>
		public BoundaryStart(string objectName,	Chilkat.Xml xmlNode, WelnoVex.Flightsim.Scenery.SceneryObject.SceneryBase	parent)
		{
			this.parent		=	parent;
			constructor(objectName);
			this.ReadXml(xmlNode);
		}

		private void constructor(string objectName)
		{
			type	=	SceneryObjectType.BoundaryStart;	

			Constructor(objectName);

			compiler	=	FSCompiler.BGLComp;
		}


		/// <summary>
		/// For SDE output the base class markup is included inside the element before its own
		/// attributes. CloseElement writes altitudeMaximum as the final attribute, so any new
		/// attribute must be added before that call.
		/// </summary>
		public	override	string	Code(FSVersion compileVersion, Scenery.SceneryFile.FileType fileType)
		{
			XmlCode code = new XmlCode(false);
			code.OpenElement("BoundaryStart");
			if (fileType == FileType.SDE) code.Include(base.Code(compileVersion, fileType));
			code.Attribute("lat", this.latitude.Value, false);
			code.Attribute("lon", this.longitude.Value, false);
			code.Attribute("minimumAltitudeType", this.minimumAltitudeType.ToString(), false);
			code.Attribute("altitudeMinimum", this.altitudeMinimum.Value, this.altitudeMinimum.Format, false);
			code.Attribute("maximumAltitudeType", this.maximumAltitudeType.ToString(), false);
			code.CloseElement("altitudeMaximum", this.altitudeMaximum.Value, this.altitudeMaximum.Format);

			return code.Output;
		}

		public override WelnoVex.Flightsim.Scenery.SceneryObject.ObjectDraw Draw()
		{
			return base.Draw();
		}



		/// <summary>
		/// The base parse runs first. Longitude is then read as a 32-bit integer from bytes 2–5 and
		/// latitude from bytes 6–9, and both go to the Bgl setters, which scale them to degrees
		/// (see FSLatitude.Bgl).
		/// </summary>
		public override void Decompile(byte[] rawdata)
		{
			base.Decompile(rawdata);
			longitude.Bgl = BitConverter.ToInt32(rawdata, 2);
			latitude.Bgl = BitConverter.ToInt32(rawdata, 6);
		}



		/// <summary>
		/// Base attributes are read first. Each attribute of the node is then matched by its exact,
		/// case-sensitive name.
		/// </summary>
		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml(data);

			// Keeps the node so the loop below and later reads work on the same element.
			xmlNode		=	data;
			var numAttributes = xmlNode.NumAttributes;

			for (int i = 0; i < numAttributes; i++)
			{
				string attributeName = xmlNode.GetAttributeName(i);
				// Attributes whose names begin with sde are skipped here rather than matched.
				if (attributeName.Substring(0, 3) == "sde") continue;
				var	attribute	=	xmlNode.GetAttributeValue(i);

				switch (attributeName)
				{
					case "lat":
						this.latitude.Xml = attribute;
						break;

					case "lon":
						this.longitude.Xml = attribute;
						break;

                    case "minimumAltitudeType":
                        // Enum.Parse ignores case; a value that names no BoundaryAltitudeType
                        // member throws and ends the read.
                        this.minimumAltitudeType = (BoundaryAltitudeType)Enum.Parse(typeof(BoundaryAltitudeType), attribute, true);
                        break;

                    case "altitudeMinimum":
						this.altitudeMinimum.Xml = attribute;
                        break;

                    case "maximumAltitudeType":
                        this.maximumAltitudeType = (BoundaryAltitudeType)Enum.Parse(typeof(BoundaryAltitudeType), attribute, true);
                        break;

                    case "altitudeMaximum":
						this.altitudeMaximum.Xml = attribute;
                        break;

					// Any attribute name not listed aborts the whole read, so every new XML
					// attribute needs a case here.
					default:
                        throw new Exception("Unknown attribute " + attributeName + " found");
				}
			}

		}


		/// <summary>
		/// The text form follows the global coordinate unit setting through FSLatitude.Value, for
		/// both get and set.
		/// </summary>
		[System.ComponentModel.Category("Description")]
		public		string		Latitude
		{
			get
			{
				return this.latitude.Value;
			}
			set
			{
				this.latitude.Value	=	value;
			}
		}

		[System.ComponentModel.Category("Description")]
		public		string		Longitude
		{
			get
			{
				return this.longitude.Value;
			}
			set
			{
				this.longitude.Value	=	value;
			}
		}

		[System.ComponentModel.Category("Description")]
        public		BoundaryAltitudeType		MinimumAltitudeType
		{
			get
			{
				return this.minimumAltitudeType;
			}
			set
			{
				this.minimumAltitudeType	=	value;
			}
		}
		
		/// <summary>
		/// Exposes only the numeric value; the altitude's Format stays on the altitude object and
		/// is used by Code.
		/// </summary>
		[System.ComponentModel.Category("Description")]
		public		double							AltitudeMinimum
		{
			get
			{
				return this.altitudeMinimum.Value;
			}
			set
			{
				this.altitudeMinimum.Value	=	value;
			}
		}

		[System.ComponentModel.Category("Description")]
		public		BoundaryAltitudeType		MaximumAltitudeType
		{
			get
			{
				return this.maximumAltitudeType;
			}
			set
			{
				this.maximumAltitudeType	=	value;
			}
		}
		
		[System.ComponentModel.Category("Description")]
		public		double							AltitudeMaximum
		{
			get
			{
				return this.altitudeMaximum.Value;
			}
			set
			{
				this.altitudeMaximum.Value	=	value;
			}
		}
		
		/// <summary>
		/// The range corners use the same unit-dependent text form as Latitude.
		/// </summary>
		[System.ComponentModel.Category("Description")]
		public		string		LatitudeMinimum
		{
			get
			{
				return this.latitudeMinimum.Value;
			}
			set
			{
				this.latitudeMinimum.Value	=	value;
			}
		}

		[System.ComponentModel.Category("Description")]
		public		string		LongitudeMinimum
		{
			get
			{
				return this.longitudeMinimum.Value;
			}
			set
			{
				this.longitudeMinimum.Value	=	value;
			}
		}

		[System.ComponentModel.Category("Description")]
		public		string		LatitudeMaximum
		{
			get
			{
				return this.latitudeMaximum.Value;
			}
			set
			{
				this.latitudeMaximum.Value	=	value;
			}
		}

		[System.ComponentModel.Category("Description")]
		public		string		LongitudeMaximum
		{
			get
			{
				return this.longitudeMaximum.Value;
			}
			set
			{
				this.longitudeMaximum.Value	=	value;
			}
		}


	}
}
