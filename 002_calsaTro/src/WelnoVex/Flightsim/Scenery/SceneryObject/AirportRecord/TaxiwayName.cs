/*
 * Holds one taxiway name entry of an airport: a position index supplied by the caller and the name
 * text, which is read either from an 8-byte raw block or from an XML node's attributes. Both
 * reading paths end by setting the display name to "TaxiName " followed by the text. Code writes
 * the index and the name back out as a TaxiName element.
 */
using System;
using System.ComponentModel;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryElement;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
	[Serializable]
	public class TaxiwayName : SceneryBase 
	{
#region Private Data Area -------------------------------------------------------------------
		/// <summary>
		/// Position of this entry, set by the constructor from the caller rather than from the raw
		/// bytes.
		/// </summary>
		private int index;
		private string taxiName;

#endregion
#region Constructors ------------------------------------------------------------------------
		// Construct from byte array
		public TaxiwayName(string objectName, int indexer, byte[] rawdata, int offset, SceneryBase parent) 
		{
			this.parent=parent;
			this.offset=offset;
			constructor(objectName, indexer);
			if (rawdata.Length > 1) Decompile(rawdata);
		}

		public TaxiwayName(string objectName, int indexer, Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent=parent;
			constructor(objectName, indexer);
			ReadXml(xmlNode);
		}

		private void constructor(string objectName, int indexer)
		{
			// The type is fixed here, so unlike Fence no type is passed in; an empty objectName
			// falls back to the type's enum name.
			index=indexer;
			type = SceneryObjectType.TaxiwayName;
			if (objectName != string.Empty) name =objectName;
			else name = type.ToString();
			compiler = FSCompiler.BGLComp;
		}

		
#endregion
#region Destructors -------------------------------------------------------------------------
#endregion
#region Internal ----------------------------------------------------------------------------
		
		public override string Code(FSVersion compileVersion, FileType fileType)
		{
			// 1. Construct Xml representation of
			// this object below it's parent tag

			XmlCode data = new XmlCode(false);
			data.OpenElement("TaxiName");
			// For SDE output the base class's code is included before the index and name
			// attributes.
			if (fileType == FileType.SDE) data.Include(base.Code(compileVersion, fileType));
			data.Attribute("index", index, false);
			data.CloseElement("name", taxiName);

			return data.Output;
		}

		public override ObjectDraw Draw()
		{

			throw new Exception("The method or operation is not implemented.");
		}

		public override void Decompile(byte[] rawdata)
		{
			base.Decompile (rawdata);
			// The name occupies a fixed 8 bytes at the start of the block.
			addOffset("taxiName", 0, DataType.String, rawdata);

			// BitConverter.ToString renders those 8 bytes as dash-separated hex pairs, which
			// ConvertBitString turns into the name text; a block shorter than 8 bytes makes
			// BitConverter throw.
			taxiName = FSConvert.ConvertBitString(BitConverter.ToString(rawdata,0,8),true);
			// For example, a name of A gives the display name "TaxiName A".
			name = "TaxiName " + taxiName;
		}

		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml (data);
			int max = xmlNode.NumAttributes;
			string a;
			string v;

			for (int i=0; i < max; i++)
			{
				a = xmlNode.GetAttributeName(i);
				// sde-prefixed attributes are skipped; anything other than index or name throws.
				if (a.Substring(0,3)=="sde") continue;
				v = xmlNode.GetAttributeValue(i);

				switch (a)
				{
					case "index":
						// int.Parse here uses the current culture.
						index = int.Parse(v);
						break;

					case "name":
						taxiName = v;
						break;

					default:
						throw new Exception("Unknown attribute " + a + " found");
				}
			}

			// The display name is built after the loop so it reflects the final name attribute;
			// with no name attribute the text stays null and the display name is "TaxiName ".
			name = "TaxiName " + taxiName;
		}
#endregion
#region Public ------------------------------------------------------------------------------
#region Properties --------------------------------------------------------------------------
		
		[CategoryAttribute("Description")]
		public int Index
		{
			get{return index;}
			set{index = value;}
		}

		[CategoryAttribute("Description")]
		public string TaxiName
		{
			get{return taxiName;}
			set{taxiName = value;}
		}
#endregion
#endregion
	}
}
