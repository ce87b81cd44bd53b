using System;
using System.ComponentModel;
using WelnoVex.Flightsim.Enumerations;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
	public class Tower : SceneryBase
	{
		public Tower( string objectName, byte[] rawdata, int offset, SceneryBase parent)
		{
			this.parent = parent;	
			this.offset = offset;
			constructor(objectName);
			if (rawdata.Length > 1) Decompile(rawdata);
		}

		public Tower( string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent = parent;	
			constructor(objectName);
			ReadXml(xmlNode);
		}

		private void constructor(string objectName)
		{
			type = WelnoVex.Flightsim.Enumerations.SceneryObjectType.Tower;
			if (objectName != String.Empty) name = objectName;
			else name = type.ToString();
			compiler = SceneryFile.FSCompiler.BGLComp;

			loadChildren();
		}

		protected override void loadChildren()
		{
			base.loadChildren();
			children.Add(Common.MetaDataFactory.New(WelnoVex.Flightsim.Enumerations.SceneryObjectType.TowerObject, 0, 1));
			
			treeOrder = "TowerObject";
		}

		public override string Code(WelnoVex.Flightsim.Enumerations.FSVersion compileVersion, WelnoVex.Flightsim.Scenery.SceneryFile.FileType fileType)
		{
			Common.XmlCode code = new Common.XmlCode(false);

			// A tower at latitude 0 and longitude 0 counts as absent and yields the empty output,
			// whatever its altitude.
			if ((latitude.Decimal == 0) && (longitude.Decimal == 0))
			{
				return code.Output;
			}
			code.OpenElement("Tower");
			
			if (fileType == SceneryFile.FileType.SDE) code.Include(base.Code(compileVersion, fileType));

			code.Attribute("lat", latitude.Decimal, false);
			code.Attribute("lon", longitude.Decimal, false);
			code.CloseAttribute("alt", altitude.Value, altitude.Format);

			// Only the first item is written, so any further items added by ReadXml are not
			// emitted.
			if (items.Count > 0)
			{
				code.Include(items[0].Code(compileVersion, fileType));
			}

			code.CloseElement("Tower");

			return code.Output;
		}

		public override ObjectDraw Draw()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override void Decompile(byte[] rawdata)
		{
			base.Decompile(rawdata);

			// In the binary record longitude comes first at bytes 0–3, then latitude at 4–7 and
			// altitude at 8–11, each a 32-bit integer in Bgl form. The XML order is lat before
			// lon.
			addOffset("longitude", 0, DataType.DWord);
			addOffset("latitude", 4, DataType.DWord);
			addOffset("altitude", 8, DataType.DWord);

			longitude.Bgl = BitConverter.ToInt32(rawdata, 0);
			latitude.Bgl = BitConverter.ToInt32(rawdata, 4);
			altitude.Bgl = BitConverter.ToInt32(rawdata, 8);
			bglID = 0;
		}

		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml(data);

			int count = xmlNode.NumAttributes;
			string att, val;

			for (int i = 0; i < count; i ++)
			{
				att = xmlNode.GetAttributeName(i);
				// Attributes starting with "sde" belong to the base class, and any other unknown
				// name throws.
				if (att.Substring(0,3) != "sde")
				{

					val = xmlNode.GetAttributeValue(i);

					switch (att)
					{
						case "lat":
							latitude.Xml = val;
							break;
						case "lon":
							longitude.Xml = val;
							break;
						case "alt":
							altitude.Xml = val;
							break;
						default:
							throw new Exception("Unknown attribute " + att + " found");
					}
				}
			}

			count = xmlNode.NumChildren;

			SceneryObject so;
			Chilkat.Xml child;
			// Each child must be a SceneryObject element, and each becomes an item named "Tower
			// Object" with this tower as parent. Any other tag throws.
			for (int i = 0; i < count; i ++)
			{
				child = xmlNode.GetChild(i);
				switch (child.Tag)
				{
					case "SceneryObject":
						so = new SceneryObject("Tower Object", child, this);
						break;
					default:
						throw new Exception("Unexpected Type: " + child.Tag + " Encountered");
				}
				items.Add(so);
			}
		}

		public bool Exists
		{
			get
			{
				// Exists also checks altitude, so a tower at 0,0 with a non-zero altitude counts
				// as existing even though Code writes nothing for it.
				if ((latitude.Decimal == 0) && (longitude.Decimal == 0) && (altitude.Meters == 0))
				{
					return false;
				}
				return true;
			}
		}

		#region Properties
		[Category("Location")]
		public string Latitude
		{
			get {return latitude.Value;}
			set {latitude.Value = value;}
		}

		[Category("Location")]
		public string Longitude
		{
			get {return longitude.Value;}
			set {longitude.Value = value;}
		}

		[Category("Location")]
		public double Altitude
		{
			get { return altitude.Value; }
			set { altitude.Value = value; }
		}
		#endregion
	}
}
