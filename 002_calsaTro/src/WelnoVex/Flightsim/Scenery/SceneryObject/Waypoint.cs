using System;
using System.ComponentModel;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
	[Serializable()]
	public class Waypoint : SceneryBase
	{
		private Enumerations.WaypointType waypointType;
		private Types.FSMagVar magVar = new WelnoVex.Flightsim.Types.FSMagVar();
		private Types.FSIdent waypointIdent = new Types.FSIdent(true);
		private Types.FSRegion region = new Types.FSRegion();
		private byte routeEntryCount;
		private Types.FSIdent airportIdent = new Types.FSIdent(false);
		private bool onAirport=false;
		private string routeName;

		public Waypoint(string objectName, byte[] rawdata, int offset, SceneryBase parent)
		{
			this.parent=parent;
			this.offset = offset;
			constructor(objectName);
			if (rawdata.Length > 1) Decompile(rawdata);
		}

		public Waypoint(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent=parent;
			constructor(objectName);
			ReadXml(xmlNode);
		}

		private void constructor(string objectName)
		{
			type=Enumerations.SceneryObjectType.Waypoint;
			if (objectName!=string.Empty) name=objectName;
			else name=this.type.ToString();
			compiler=SceneryFile.FSCompiler.BGLComp;
			canCompile=true;
			loadChildren();
		}

		#region SceneryBase

		/// <summary>
		/// Adds Route metadata after the base's child entries and sets the tree ordering to Route.
		/// </summary>
		protected override void loadChildren()
		{
			base.loadChildren();
			this.children.Add(Common.MetaDataFactory.New(Enumerations.SceneryObjectType.Route, 0, -1));
			this.treeOrder="Route";
		}

		#region SceneryBase

		public override string Code(Flightsim.Enumerations.FSVersion compileVersion, SceneryFile.FileType fileType)
		{
            Common.XmlCode xml = new WelnoVex.Flightsim.Common.XmlCode(false);

			xml.OpenElement("Waypoint");
            if (fileType == SceneryFile.FileType.SDE) xml.Include(base.Code(compileVersion, fileType));

			xml.Attribute("lat", this.latitude.Decimal, false); 
			xml.Attribute("lon", this.longitude.Decimal, false); 
			xml.Attribute("waypointType", this.waypointType.ToString(), false); 
			xml.Attribute("magvar", this.magVar.Degrees, false);
			xml.Attribute("waypointRegion", this.region.ID, true);
            xml.CloseAttribute("waypointIdent", this.waypointIdent.ID);

            // Each item writes its own element inside the Waypoint element, after the attributes
            // have been closed.
            foreach(SceneryBase item in items)
            {
                xml.Include(item.Code(compileVersion, fileType));
            }
			xml.CloseElement("Waypoint");

			return xml.Output;
		}

		public override ObjectDraw Draw()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Header layout: a word id, a dword size, a byte type, a byte route count, two dword
		/// coordinates, a float magnetic variation, a dword ident, and a packed dword. The packed
		/// dword holds the region in bits 0-10 and the airport ident in bits 11-31. The header
		/// alone needs 28 bytes.
		/// </summary>
		public override void Decompile(byte[] rawdata)
		{
			base.Decompile(rawdata);

			addOffset("id", 0, Enumerations.DataType.Word);
			addOffset("size", 2, Enumerations.DataType.DWord);
			addOffset("type", 6, Enumerations.DataType.Byte);
			addOffset("routeCount", 7, Enumerations.DataType.Byte);
			addOffset("longitude", 8, Enumerations.DataType.DWord);
			addOffset("latitude", 12, Enumerations.DataType.DWord);
			addOffset("magVar", 16, Enumerations.DataType.Float);
			addOffset("ident", 20, Enumerations.DataType.DWord);
			addOffset("waypointRegion", 24, Enumerations.DataType.PackedDWord, 0, 10);
			addOffset("airportIdent", 24, Enumerations.DataType.PackedDWord, 11, 31);

			this.waypointType=(Enumerations.WaypointType)rawdata[6];
			this.routeEntryCount=rawdata[7];
			this.longitude.Bgl=BitConverter.ToInt32(rawdata, 8);
			this.latitude.Bgl=BitConverter.ToInt32(rawdata, 12);
			this.magVar.Bgl=BitConverter.ToSingle(rawdata, 16);
			this.waypointIdent.Bgl=BitConverter.ToUInt32(rawdata, 20);
			// The region and airport ident both come from the same 32-bit word at offset 24,
			// unpacked by BitMath.Unpack with the bit ranges registered above.
			this.region.Bgl=(int)General.BitMath.Unpack(BitConverter.ToUInt32(rawdata, 24), 0, 10);
			this.airportIdent.Bgl=General.BitMath.Unpack(BitConverter.ToUInt32(rawdata, 24), 11, 31);
			this.name="Waypoint "+this.waypointIdent.ID;

			// decompile routes
			int startOffset=28;
			int endOffset=rawdata.Length-startOffset;
			int routeLen=33;
			int position=startOffset;
			while (position < endOffset)
			{
				SceneryElement.Route r = new SceneryElement.Route("", Common.ByteArray.Get(rawdata, position, routeLen), this.offset+position, this);
				this.items.Add(r);
				position+=routeLen;
			}
		}

		/// <summary>
		/// Reads the header attributes of this.xmlNode after the base reader, skipping names
		/// prefixed "sde"; any unknown name throws. waypointType must be a WaypointType member name
		/// or a number, or Enum.Parse throws.
		/// </summary>
		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml(data);

			// handle attributes of this element (if any)
			int max=this.xmlNode.NumAttributes;
			string name;
			string value;
			for (int i = 0; i < max; i++)
			{
				name=this.xmlNode.GetAttributeName(i);
				if (name.Substring(0,3)=="sde"); // ignore - already proccessed
				else
				{
					value=this.xmlNode.GetAttributeValue(i);
					switch(name)
					{
						case "lat": 
							this.latitude.Xml=value; 
							break;
						case "lon": 
							this.longitude.Xml=value; 
							break;
						case "waypointType": 
							this.waypointType=(Enumerations.WaypointType)Enum.Parse(typeof(Enumerations.WaypointType), value); 
							break;
						case "magvar": 
							this.magVar.Degrees=Double.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo); 
							break;
						case "waypointRegion": 
							this.region.ID=value; 
							break;
						case "waypointIdent": 
							this.waypointIdent.ID=value; 
							break;
						default:
							throw new Exception("Unknown attribute "+name+" found");
					}
				}
			}
			// The display name is rebuilt after all attributes have been read, so it reflects the
			// final waypointIdent whatever the attribute order.
			this.name="Waypoint "+this.waypointIdent.ID;

			// handle children of this element (if any)
			max = xmlNode.NumChildren;
			Chilkat.Xml ch;
			SceneryBase sb = new SceneryBase();

			// Each Route child is built by ObjectFactory with this waypoint as parent and appended
			// to items in document order. Any other tag throws before anything is added for it.
			for (int i = 0; i < max; i++)
			{
				ch=xmlNode.GetChild(i);
				switch(ch.Tag)
				{
					case "Route":
						sb=SceneryFile.ObjectFactory.New("Route", ch.Tag, ch, this);
						break;
					default:
						throw new Exception("Unexpected Type: "+ch.Tag+" Encountered");
				}
				this.items.Add(sb);
			}
		}
		#endregion
		#endregion

		#region Properties

		[Browsable(false)]
		public bool OnAirport
		{
			get { return this.onAirport; }
			set { this.onAirport=value; }
		}

		[Category("Description")]
		public Enumerations.WaypointType WaypointType
		{
			get { return this.waypointType; }
			set { this.waypointType=value; }
		}

		[Category("Debug")]
		public int RouteEntryCount
		{
			get { return this.routeEntryCount; }
		}

		[Category("Location")]
		public string Latitude
		{
			get { return this.latitude.Value; }
			set { this.latitude.Value=value; }
		}

		[Category("Location")]
		public string Longitude
		{
			get { return this.longitude.Value; }
			set { this.longitude.Value=value; }
		}

		[Category("Location")]
		public double MagVar
		{
			get { return this.magVar.Degrees; }
		}

		[Category("Description")]
		public string WaypointIdent
		{
			get { return this.waypointIdent.ID; }
			set { this.waypointIdent.ID=value; }
		}

		[Category("Description")]
		public string RouteName
		{
			get { return this.routeName; }
		}

		[Category("Location")]
		public string Region
		{
			get { return this.region.ID; }
			set { this.region.ID=value; }
		}

		[Category("Location")]
		public string AirportIdent
		{
			get { return this.airportIdent.ID; }
		}
		#endregion
	}
}
