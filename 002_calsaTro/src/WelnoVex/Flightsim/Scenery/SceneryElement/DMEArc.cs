/*
 * Holds the data of a DmeArc element: a DME identifier and region, an airport identifier, a radial
 * and a distance. It can be filled from a 16-byte binary record or from XML attributes. Code
 * writes the radial, distance, region and identifier back as one DmeArc element. Construction
 * follows the usual order: parent is set, then the shared helper runs, then the data is parsed.
 */
using System;
using Chilkat;

using WelnoVex.Flightsim;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Types;
using WelnoVex.General;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
	public class DMEArc : WelnoVex.Flightsim.Scenery.SceneryObject.SceneryBase
	{

		/// <summary>
		/// Kept as a float, but the binary path fills it from a 32-bit integer, so values read from
		/// bytes are whole numbers.
		/// </summary>
		private	float		radial;
		private	FSIdent		ident			=	new FSIdent(true);
		private	FSRegion	region			=	new FSRegion();
		private	FSIdent		airportIdent	=	new FSIdent(false);
		private FSDistance	distance;


		/// <summary>
		/// Byte arrays of one byte or less skip parsing, which leaves the radial at 0.
		/// </summary>
		public DMEArc(string objectName, byte[] rawdata, int offset, WelnoVex.Flightsim.Scenery.SceneryObject.SceneryBase parent)
		{
			this.parent		=	parent;
			this.offset		=	offset;
			constructor(objectName);
			if (rawdata.Length > 1)
				Decompile(rawdata);
		}

		public DMEArc(string objectName,	Chilkat.Xml xmlNode, WelnoVex.Flightsim.Scenery.SceneryObject.SceneryBase	parent)
		{
			this.parent		=	parent;
			constructor(objectName);
			this.ReadXml(xmlNode);
		}

		private void constructor(string objectName)
		{
			type	=	SceneryObjectType.DmeArc;	

			Constructor(objectName);

			compiler	=	FSCompiler.BGLComp;
		}


		/// <summary>
		/// For SDE output the base markup is nested first. dmeIdent is written by CloseElement and
		/// must stay the last attribute.
		/// </summary>
		public	override	string	Code(FSVersion compileVersion, Scenery.SceneryFile.FileType fileType)
		{
			XmlCode code = new XmlCode(false);
			code.OpenElement("DmeArc");
			if (fileType == FileType.SDE) code.Include(base.Code(compileVersion, fileType));
            code.Attribute("radial", this.radial, false);
			code.Attribute("distance", this.distance.Value, this.distance.Format, false);
			code.Attribute("dmeRegion", this.region.ID, false);
			code.CloseElement("dmeIdent", this.ident.ID);
            
            return code.Output;
		}

		public override WelnoVex.Flightsim.Scenery.SceneryObject.ObjectDraw Draw()
		{
			return base.Draw();
		}


		 
		/// <summary>
		/// Each addOffset entry matches one of the reads further down. When the layout changes,
		/// keep the offsets and bit ranges in both lists in step.
		/// </summary>
		public override	void Decompile(byte[] rawdata)
		{
			base.Decompile(rawdata);

			//	dmeIdent
			//	dmeRegion		packed 0 - 10
			//	airportIcao		packed 11 - 31
			//	Radial			DWord
			//	Distance		Float

			this.addOffset("dmeIdent",0, DataType.DWord); 
			// Bits 0–10 hold 11 bits and bits 11–31 hold 21 bits, so the two fields together fill
			// the whole 32-bit word.
			this.addOffset("dmeRegion", 4,DataType.PackedDWord,0,10);
			this.addOffset("airportIcao", 4,DataType.PackedDWord,11,31);
			this.addOffset("radial",8, DataType.DWord);
			this.addOffset("distance",12, DataType.Float);


			this.ident.Bgl							=	System.BitConverter.ToUInt32(rawdata, 0);

			// The packed word is read once and then split into region and airport identifier with
			// the same bit ranges registered above.
			var packeddata							=	System.BitConverter.ToUInt32(rawdata, 4);
			this.region.Bgl							=	(int)BitMath.Unpack(packeddata, 0, 10);
			this.airportIdent.Bgl					=	BitMath.Unpack(packeddata, 11, 31);
			// Read as a signed integer and widened to float, so a stored 270 becomes 270.0.
			this.radial								=	System.BitConverter.ToInt32(rawdata, 8);
			// The float is taken as meters; Distance then exposes it through distance.Value.
			this.distance.Meters					=	System.BitConverter.ToSingle(rawdata, 12);
		}


		/// <summary>
		/// Names starting with sde are skipped. radial is parsed with the invariant culture, so a
		/// dot is the decimal separator whatever the machine's locale.
		/// </summary>
		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml(data);

			var	numAttributes = xmlNode.NumAttributes;

			for (int i = 0; i < numAttributes; i++)
			{
				string attributeName = xmlNode.GetAttributeName(i);
                
                if (attributeName.Substring(0,3) == "sde")
                    continue;

				var	attribute	=	xmlNode.GetAttributeValue(i);

				switch (attributeName)
				{
                    case "radial":
                        this.radial = float.Parse(attribute, System.Globalization.NumberFormatInfo.InvariantInfo);
                        break;

                    case "distance":
						this.distance.Xml = attribute;
                        break;

                    case "dmeRegion":
                        this.region.ID = attribute;
                        break;

                    case "dmeIdent":
                        this.ident.ID = attribute;
                        break;

					// An unlisted attribute throws, so new XML attributes each need a case.
					default:
                        throw new Exception("Unknown attribute " + attributeName + " found");
				}
			}

		}


		[System.ComponentModel.Category("Description")]
		public		string		Ident
		{
			get
			{
				return this.ident.ID;
			}
			set
			{
				this.ident.ID	=	value;
			}
		}

		/// <summary>
		/// Filled only from the binary record's packed word or from this setter; ReadXml does not
		/// set it.
		/// </summary>
		[System.ComponentModel.Category("Location")]
		public		string		AirportIdent
		{
			get
			{
				return this.airportIdent.ID;
			}
			set
			{
				this.airportIdent.ID	=	value;
			}
		}

		[System.ComponentModel.Category("Location")]
		public		string		Region
		{
			get
			{
				return this.region.ID;
			}
			set
			{
				this.region.ID	=	value;
			}
		}

		[System.ComponentModel.Category("Description")]
		public		float		Radial
		{
			get
			{
				return this.radial;
			}
			set
			{
				this.radial	=	value;
			}
		}
		
		[System.ComponentModel.Category("Description")]
		public		double		Distance
		{
			get
			{
				return this.distance.Value;
			}
			set
			{
				this.distance.Value	=	value;
			}
		}

		


	}
}
