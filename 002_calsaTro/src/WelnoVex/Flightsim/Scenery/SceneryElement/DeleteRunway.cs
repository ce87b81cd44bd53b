/*
 * Models a scenery record that deletes a runway, chosen by surface, number and designator, and
 * converts it between a Chilkat XML node and DeleteRunway XML text. Both constructors set the
 * parent, then run the shared setup, then load data. ReadXml fills the three enum fields, the
 * properties let callers edit them, and Code writes them back out.
 */
using Chilkat;
using WelnoVex.Flightsim.Common;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
	public class DeleteRunway : WelnoVex.Flightsim.Scenery.SceneryObject.SceneryBase
	{
		private Enumerations.RunwaySurface surface;
		private Enumerations.RunwayNumber runwayNumber;
		private Enumerations.RunwayDesignator runwayDesignator;
		
		public DeleteRunway(string objectName, byte[] rawdata, int offset, WelnoVex.Flightsim.Scenery.SceneryObject.SceneryBase parent) 
		{
			this.parent = parent;
			this.offset = offset;
			// Shared setup runs before any data is loaded, so the type and compiler are already
			// set when reading starts.
			constructor(objectName);
			if(rawdata.Length > 1)
				Decompile(rawdata);
		}

		public DeleteRunway(string objectName, Chilkat.Xml xmlNode, WelnoVex.Flightsim.Scenery.SceneryObject.SceneryBase parent)
		{
			this.parent = parent;
			constructor(objectName);
			ReadXml(xmlNode);
		}

		/// <summary>
		/// Marks the object as a DeleteRunway, passes the name to the base Constructor and selects
		/// BGLComp as its compiler.
		/// </summary>
		private void constructor(string objectName)
		{
			type = Enumerations.SceneryObjectType.DeleteRunway;
			Constructor(objectName);
			compiler = Scenery.SceneryFile.FSCompiler.BGLComp;
		}

		public override string Code(Enumerations.FSVersion compileVersion, SceneryFile.FileType fileType)
		{
			WelnoVex.Flightsim.Common.XmlCode code = new XmlCode(false);

			code.OpenElement("DeleteRunway");
			// Only SDE output includes the base class's own code, matching the sde attributes that
			// base.ReadXml reads back.
			if(fileType == Scenery.SceneryFile.FileType.SDE)
				code.Include(base.Code(compileVersion, fileType));
			code.Attribute("surface",surface.ToString(), false);
			code.Attribute("number",runwayNumber.ToString(), false);
			// The designator goes through CloseElement, so it is written last and the element is
			// closed with it.
			code.CloseElement("designator",runwayDesignator.ToString());
			
			return code.Output;
		}

		public override void Decompile(byte[] rawdata)
		{

		}

		public override void ReadXml(Chilkat.Xml data)
		{
			// The base class reads the sde-prefixed attributes, so the loop below skips them.
			base.ReadXml(data);
			int attCount = xmlNode.NumAttributes;
			string attname, attvalue;

			for(int attidx = 0; attidx < attCount; attidx++)
			{
				attname = xmlNode.GetAttributeName(attidx);
				//skip all attributes required for SDE files, as these are read by the base class
				if(attname.Substring(0,3) == "sde")
					continue;
				attvalue = xmlNode.GetAttributeValue(attidx);
				
				switch (attname)
				{
					case "surface":
						// Enum.Parse throws when the text names no member of the enum.
						surface = (Enumerations.RunwaySurface)System.Enum.Parse(typeof(Enumerations.RunwaySurface),attvalue);
						break;
					case "number":
						runwayNumber = (Enumerations.RunwayNumber)System.Enum.Parse(typeof(Enumerations.RunwayNumber),attvalue);
						break;
					case "designator":
						runwayDesignator = (Enumerations.RunwayDesignator)System.Enum.Parse(typeof(Enumerations.RunwayDesignator),attvalue);
						break;
					default:
						// Any other attribute stops the load, so a node with an unexpected
						// attribute is rejected.
						throw new System.Exception("Unknown attribute " + attname + " found");

				}


			}

		}

		#region /*** Properties ***/

		/// <summary>
		/// Category groups these properties under "Data" in a property grid.
		/// </summary>
		[System.ComponentModel.Category("Data")]
		public Enumerations.RunwaySurface Surface
		{
			get { return surface; }
			set { surface = value; }
		}
		[System.ComponentModel.Category("Data")]
		public Enumerations.RunwayNumber Number
		{
			get { return runwayNumber; }
			set { runwayNumber = value; }
		}
		[System.ComponentModel.Category("Data")]
		public Enumerations.RunwayDesignator Designator
		{
			get { return runwayDesignator; }
			set { runwayDesignator = value; }
		}


		#endregion
	}
}
