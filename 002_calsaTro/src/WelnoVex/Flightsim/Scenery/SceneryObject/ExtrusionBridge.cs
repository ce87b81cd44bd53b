using System;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
	/// <summary>
	/// Summary description for ExtrusionBridge.
	/// </summary>
	[Serializable]
	public class ExtrusionBridge:SceneryBase
	{

		// properties
		private ImageComplexity imageComplexity;
		/// <summary>
		/// Code writes the Meters value of this dimension, while the RoadWidth property reads and
		/// writes Value.
		/// </summary>
		private FSDimension roadWidth=new FSDimension();
		private Guid extrusionProfile=new Guid();
		private Guid materialSet=new Guid();
		private float probability;
		/// <summary>
		/// Becomes true only when byte 108 of a binary record equals 2, or through the
		/// suppressPlatform XML attribute. Code writes it upper-cased as TRUE or FALSE.
		/// </summary>
		private bool suppressPlatform=false;

		// alt sample locs
		private SceneryBase element=new SceneryBase();

		// polyline placement count
		private int placementCount=0;

		// polyline points
		private int pointCount=0;


		public ExtrusionBridge(string objectName,byte[] rawdata,int offset,SceneryBase parent)
		{
			this.parent=parent;
			this.offset=offset;
			constructor(objectName);
			// Do we have some raw data to decompile ?
			if (rawdata.Length>1) Decompile(rawdata);
		}


		public ExtrusionBridge(string objectName,Chilkat.Xml xmlNode,SceneryBase parent)
		{
			this.parent=parent;
			constructor(objectName);
			ReadXml(xmlNode);
		}

	
		private void constructor(string objectName)
		{
			type=SceneryObjectType.ExtrusionBridge;
			// An empty objectName falls back to the type name, "ExtrusionBridge".
			if (objectName!=String.Empty) name=objectName; else name=type.ToString();
			compiler=SceneryFile.FSCompiler.BGLComp;
			canCompile=true;
			loadChildren();
		}


		protected override void loadChildren()
		{
			base.loadChildren ();
			// Four child kinds are registered, and treeOrder lists them in the same order.
			children.Add(MetaDataFactory.New(SceneryObjectType.AltitudeSampleLocation,0,-1));
			children.Add(MetaDataFactory.New(SceneryObjectType.PolylineObjectPlacement,0,-1));
			children.Add(MetaDataFactory.New(SceneryObjectType.PolylinePoint,0,-1));
            children.Add(MetaDataFactory.New(SceneryObjectType.BankShear, 0, -1));
			treeOrder="AltitudeSampleLocation,PolylineObjectPlacement,PolylinePoint,BankShear";
		}


		#region compiler overwrites
		/// <summary>
		/// Child markup is first sorted into three buffers by Type, and only these three types are
		/// collected for output.
		/// </summary>
		public override string Code(FSVersion compileVersion,SceneryFile.FileType fileType)
		{
			XmlCode myCode=new XmlCode(false);

			XmlCode sampLocCode=new XmlCode(false);
			XmlCode polyPlaceCode=new XmlCode(false);
			XmlCode polyPointsCode=new XmlCode(false);

			foreach(SceneryBase sc in items)
			{
				SceneryObjectType t=sc.Type;
				string code=sc.Code (compileVersion,fileType);
				switch (t)
				{
					case SceneryObjectType.AltitudeSampleLocation:
						sampLocCode.Include(code);
						break;
					case SceneryObjectType.PolylineObjectPlacement:
						polyPlaceCode.Include(code);
						break;
					case SceneryObjectType.PolylinePoint:
						polyPointsCode.Include(code);
						break;
				}	
			}

			myCode.OpenElement("ExtrusionBridge");
			if (fileType==FileType.SDE) myCode.Include(base.Code(compileVersion,fileType));
			// The three GUIDs are written inside braces. CloseAttribute with materialSet ends the
			// attribute list before the nested lists.
			myCode.Attribute("instanceId","{"+instanceID.ToString()+"}",false);
			myCode.Attribute("imageComplexity",imageComplexity.ToString(),false);
			myCode.Attribute("probability",probability,false);
			myCode.Attribute("suppressPlatform",suppressPlatform.ToString().ToUpper (),false);
			myCode.Attribute("roadWidth",roadWidth.Meters,true);
			myCode.Attribute("extrusionProfile","{"+extrusionProfile.ToString()+"}",false);
			myCode.CloseAttribute ("materialSet","{"+materialSet.ToString ()+"}");

			if (sampLocCode.Output.Length>0)
			{
				myCode.Include("<AltitudeSampleLocationList>");
				myCode.Include(sampLocCode.Output);
				myCode.CloseElement("AltitudeSampleLocationList");
			}

			if (polyPointsCode.Output.Length>0)
			{
				myCode.Include("<PolylinePointList>");
				myCode.Include(polyPointsCode.Output);
				myCode.CloseElement("PolylinePointList");
			}

			if (polyPlaceCode.Output.Length>0)
			{
				myCode.Include("<PolylineObjectPlacementList>");
				myCode.Include(polyPlaceCode.Output);
				myCode.CloseElement("PolylineObjectPlacementList");
			}

			myCode.CloseElement("ExtrusionBridge");
			return myCode.Output;
		}


		public override ObjectDraw Draw()
		{
			throw new Exception ("The method or operation is not implemented.");
		}

		#endregion compiler overwrites


		#region bgl specific decompile/compile overwrites
		/// <summary>
		/// Decompiles the entire extrusion at once, creating all children. This rountine
		/// does not use the standard decompiler class for child objects but instead creates and adds
		/// child objects directly in the parent class constructor. This was done because of the complexity
		/// of the extrusion object (a parent with multiple parents).
		/// </summary>
		public override void Decompile(byte[] rawdata)
		{
			// The fixed header covers bytes 0 to 111, and bits 0 to 6 of the word at 16 are
			// registered as separate flags. Of these positions, only imageComplexity, the three
			// GUIDs, roadWidth, probability and the suppress byte are stored in fields by this
			// method.
			base.Decompile (rawdata);

			addOffset ("id",0,DataType.Word);
			addOffset ("size",2,DataType.Word);
			addOffset ("longitude",4,DataType.DWord);
			addOffset ("latitude",8,DataType.DWord);
			addOffset ("altitude",12,DataType.DWord);
			addOffset ("altitudeIsAgl",16,DataType.PackedWord,0,0);
			addOffset ("noAutogenSupress",16,DataType.PackedWord,1,1);
			addOffset ("noCrash",16,DataType.PackedWord,2,2);
			addOffset ("noFog",16,DataType.PackedWord,3,3);
			addOffset ("noShadow",16,DataType.PackedWord,4,4);
			addOffset ("noZWrite",16,DataType.PackedWord,5,5);
			addOffset ("noZTest",16,DataType.PackedWord,6,6);
			addOffset ("pitch",18,DataType.Word);
			addOffset ("bank",20,DataType.Word);
			addOffset ("heading",22,DataType.Word);
			addOffset ("imageComplexity",24,DataType.Word);
			addOffset ("unknown",26,DataType.Word);
			addOffset ("instanceId",28,DataType.Guid);
			addOffset ("profile",44,DataType.Guid);
			addOffset ("materialSet",60,DataType.Guid);
			addOffset ("altSampleLocLon1",76,DataType.DWord);
			addOffset ("altSampleLocLat1",80,DataType.DWord);
			addOffset ("altSampleLocAlt1",84,DataType.DWord);
			addOffset ("altSampleLocLon2",88,DataType.DWord);
			addOffset ("altSampleLocLat2",92,DataType.DWord);
			addOffset ("altSampleLocAlt2",96,DataType.DWord);
			addOffset ("roadWidth",100,DataType.Float);
			addOffset ("probability",104,DataType.Float);			
			addOffset ("suppress",108,DataType.Byte);						
			addOffset ("placementCount",109,DataType.Byte);
			addOffset ("pointCount",110,DataType.Word);

			imageComplexity=(ImageComplexity)BitConverter.ToInt16 (rawdata,24);
			instanceID=new Guid(ByteArray.Get(rawdata,28,16));
			extrusionProfile=new System.Guid(ByteArray.Get(rawdata,44,16));
			materialSet=new System.Guid(ByteArray.Get(rawdata,60,16));			
			roadWidth.Meters=BitConverter.ToSingle (rawdata,100);	
			probability=BitConverter.ToSingle (rawdata,104);		
			if (rawdata[108]==2) suppressPlatform=true;			

			// create our two alt sample locs
			element=SceneryFile.ObjectFactory.New (SceneryObjectType.AltitudeSampleLocation,"",ByteArray.Get(rawdata,76,12),offset+76,this);
			items.Add (element) ;
			element=SceneryFile.ObjectFactory.New (SceneryObjectType.AltitudeSampleLocation,"",ByteArray.Get(rawdata,88,12),offset+88,this);		
			items.Add (element) ;

			// create our polyline placements
			placementCount=rawdata[109];
			pointCount=BitConverter.ToInt16 (rawdata,110);
			int rawpos=112;

			// Placements take 16 bytes each and points 12 bytes each, read back to back through
			// rawpos. With 2 placements and 3 points, placements start at 112 and 128, points at
			// 144, 156 and 168, and the record ends at 180.
			int ix=0;
			for (; ix<placementCount; ix++)
			{
				element=SceneryFile.ObjectFactory.New (SceneryObjectType.PolylineObjectPlacement,"",ByteArray.Get(rawdata,rawpos,16),offset+rawpos,this);		
				rawpos+=16;
				items.Add (element) ;
			}

			// create our polyline points
			ix=0;
			for (; ix<pointCount; ix++)
			{				
				element=SceneryFile.ObjectFactory.New (SceneryObjectType.PolylinePoint,"",ByteArray.Get(rawdata,rawpos,12),offset+rawpos,this);		
				rawpos+=12;
				items.Add (element) ;
			}
		}


		/// <summary>
		/// Reads data from an xmlnode and reconstructs its data within the current object. 
		/// </summary>
		/// <param name="data"></param>
		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml (data);
			// Attributes come from xmlNode after base.ReadXml(data). Names starting with "sde" are
			// skipped, and any name not listed below throws.
			int numAttributes=xmlNode.NumAttributes;

			// loop through all bridge attributes
			string attributeName, attributeValue;
			int i=0;
			for (; i<numAttributes; i++)
			{
				attributeName=xmlNode.GetAttributeName (i);
				// strip sde attributes
				if (attributeName.Substring(0,3)!="sde")
				{
					attributeValue=xmlNode.GetAttributeValue (i);
					switch (attributeName)
					{
						case "instanceId":
							instanceID=new Guid(attributeValue);
							break;
						case "probability":
							// Invariant culture keeps the decimal point fixed regardless of
							// locale.
							probability=float.Parse (attributeValue, System.Globalization.NumberFormatInfo.InvariantInfo);
							break;
						case "suppressPlatform":
							// FSConvert.ConvertStBool turns the attribute text into the flag; Code
							// writes it back upper-cased.
							suppressPlatform=FSConvert.ConvertStBool (attributeValue);
							break;
						case "imageComplexity":
							ImageComplexity=(ImageComplexity)Enum.Parse (typeof(ImageComplexity),attributeValue);
							break;
						case "roadWidth":
							roadWidth.Xml=attributeValue;
							break;
						case "extrusionProfile":
							ExtrusionProfile=new Guid(attributeValue);
							break;
						case "materialSet":
							MaterialSet=new Guid(attributeValue);
							break;

						default :
							throw (new Exception ("Unknown attribute "+attributeName+" found"));
					}
				}

			}

			// loop through children
			numAttributes=xmlNode.NumChildren;
			SceneryBase item=new SceneryBase();
			i=0;

			int j, childCount;
			Chilkat.Xml child, listItem;
			// Each entry of a list is created through ObjectFactory with the list's item type and
			// the entry's own tag, then added to items in document order. A child tag other than
			// the three list names throws.
			for (; i<numAttributes; i++)
			{
				child=xmlNode.GetChild (i);
				switch (child.Tag)
				{
					case "AltitudeSampleLocationList":
						childCount=child.NumChildren;
						j=0;
						for (; j<childCount; j++)
						{
							listItem=child.GetChild (j);
							item=SceneryFile.ObjectFactory.New ("AltitudeSampleLocation",listItem.Tag,listItem,this);
							items.Add (item);
						}
						break;

					case "PolylineObjectPlacementList":
						childCount=child.NumChildren;
						j=0;
						for (; j<childCount; j++)
						{
							listItem=child.GetChild (j);
							item=SceneryFile.ObjectFactory.New ("PolylineObjectPlacement",listItem.Tag,listItem,this);
							items.Add (item);
						}
						break;

					case "PolylinePointList":
						childCount=child.NumChildren;
						j=0;
						for (; j<childCount; j++)
						{
							listItem=child.GetChild (j);
							item=SceneryFile.ObjectFactory.New ("PolylinePoint",listItem.Tag,listItem,this);
							items.Add (item);
						}
						break;

					default:
						throw (new Exception ("Unexpected Type: "+child.Tag+" Encountered"));
				}
			}
		}
		#endregion bgl specific decompile/compile overwrites


		public ImageComplexity ImageComplexity
		{
			get	{ return imageComplexity;}
			set	{ imageComplexity=value;}
		}


		public double RoadWidth
		{
			get	{ return roadWidth.Value;}
			set	{ roadWidth.Value=value;}
		}


		public Guid ExtrusionProfile
		{
			get	{ return extrusionProfile;}
			set	{ extrusionProfile=value;}
		}


		public Guid MaterialSet
		{
			get	{ return materialSet;}
			set	{ materialSet=value;}
		}


		public float Probability
		{
			get	{ return probability;}
			set	{ probability=value;}
		}


		public bool SuppressPlatform
		{
			get	{ return suppressPlatform;}
			set	{ suppressPlatform=value;}
		}

	}
}
