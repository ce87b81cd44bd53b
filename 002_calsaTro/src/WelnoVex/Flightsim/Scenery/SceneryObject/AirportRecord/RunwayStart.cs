/*
 * Represents a runway start position that is read from an XML element and written back as a
 * RunwayStart XML element. The constructor sets the parent, fills in the name and type, and then
 * parses the node, so every attribute is read once when the object is created. Code later writes
 * the same attributes back, preceded by the base class's output only when the file type is SDE.
 */
using System;
using Chilkat;
using System.ComponentModel;
using System.Drawing.Design;
using WelnoVex.Flightsim;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
	[Serializable]
	public class RunwayStart : SceneryBase
	{
		/// <summary>
		/// Which runway end this start belongs to; ReadXml replaces it when the node carries an end
		/// attribute.
		/// </summary>
		private RunwayEnd end = 0;
		private StartType startType = StartType.RUNWAY;

		public RunwayStart(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent = parent;

			constructor(objectName);
			ReadXml(xmlNode);
		}

		private void constructor(string objectName)
		{
			type = SceneryObjectType.Start;
			// An empty name falls back to the enum member name, so an object built with "" is
			// named "Start".
			if (objectName != string.Empty)
				name = objectName;
			else
				name = type.ToString();
			compiler = FSCompiler.BGLComp;
		}

		public override string Code(FSVersion compileVersion, FileType fileType)
		{
			XmlCode buffer = new XmlCode(false);

			buffer.OpenElement("RunwayStart");
			if (fileType == FileType.SDE)
				buffer.Include(base.Code(compileVersion, fileType));

			buffer.Attribute("type", startType.ToString(), false);
			buffer.Attribute("lat", latitude.Decimal, false);
			buffer.Attribute("lon", longitude.Decimal, false);
			buffer.Attribute("alt", altitude.Value, altitude.Format, false);
			buffer.Attribute("heading", heading, false);
			buffer.CloseElement("end", end.ToString());

			return buffer.Output;
		}

		public override ObjectDraw Draw()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#region XML
		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml(data);

			int cnt = xmlNode.NumAttributes;
			string attrib;
			string value;

			for(int i = 0; i < cnt; i++)
			{
				attrib = xmlNode.GetAttributeName(i);
				// Attributes whose names begin with "sde" are passed over; any other name not in
				// the cases below throws, so one unexpected attribute stops the whole object from
				// loading.
				if (attrib.Substring(0, 3) == "sde")
					continue;
				value = xmlNode.GetAttributeValue(i);
				switch (attrib)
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
					case "heading":
						// The invariant culture makes "270.5" read as 270.5 whatever the machine's
						// locale is.
						heading = double.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
						break;
					case "type":
						// Enum.Parse here is case-sensitive, so the text must match a member name
						// exactly, such as "RUNWAY".
						startType = (StartType)Enum.Parse(typeof(StartType), value);
						break;
					case "end":
						end = (RunwayEnd)Enum.Parse(typeof(RunwayEnd), value);
						break;
					default:
						throw new Exception("Unknown attribute " + attrib + " found");
				}
			}
		}
		#endregion

		#region Properties
		[Category("Description")]
		public RunwayEnd End
		{
			get { return end; }
			set { end = value; }
		}

		/// <summary>
		/// Read-only, so the start type can only change through ReadXml.
		/// </summary>
		[Category("Description")]
		public StartType StartType
		{
			get { return startType; }
		}

		[Category("Location")]
		public string Latitude
		{
			get { return latitude.Value; }
			set { latitude.Value = value; }
		}

		[Category("Location")]
		public string Longitude
		{ 
			get { return longitude.Value; }
			set { longitude.Value = value; }
		}

		[Category("Location")]
		public double Altitude
		{
			get { return altitude.Value; }
			set { altitude.Value = value; }
		}

		[Category("Description")]
		public double Heading
		{
			get { return heading; }
			set { heading = value; }
		}
		#endregion
	}
}
