using System;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using Chilkat;
using BitMath=WelnoVex.General.BitMath;

namespace WelnoVex.Flightsim.Scenery.SceneryElement {
	public class Transition : SceneryBase {
		private TransitionType transitionType;// 1 byte
		private int legCount;
		private FixType fixType;
		private Types.FSIdent fixIdent=new Types.FSIdent(false);
		private Types.FSRegion fixRegion=new Types.FSRegion();
		private Types.FSIdent airportIdent=new Types.FSIdent(false);
		private DMEArc dmeArc;

		public Transition(string objectName, byte[] rawdata, int offset, SceneryBase parent) {
			this.parent=parent;
			this.offset=offset;
			constructor(objectName);
			// Raw data of one byte or less skips decoding and leaves every field at its default.
			if(rawdata.Length>1)
				Decompile(rawdata);
		}
		public Transition(string objectName, Xml xmlNode, SceneryBase parent) {
			this.parent=parent;
			constructor(objectName);
			ReadXml(xmlNode);
		}

		private void constructor(string objectName) {
			type=SceneryObjectType.Transition;
			Constructor(objectName);
			compiler=FSCompiler.BGLComp;
			isSortable=false;
			loadChildren();
		}

		override protected void loadChildren() {
			base.loadChildren();
			children.Add(MetaDataFactory.New(SceneryObjectType.DmeArc,0,-1));
			children.Add(MetaDataFactory.New(SceneryObjectType.TransitionLeg,0,-1));
			treeOrder="DmeArc,TransitionLeg";
		}





		#region ISceneryUnit Members

		public override string Code(FSVersion compileVersion,FileType fileType) {
			XmlCode code=new XmlCode(false);
			code.OpenElement("Transition");
			// Base attributes are included only for SDE output.
			if(fileType == FileType.SDE) 
				code.Include(base.Code(compileVersion,fileType));
			code.Attribute("transitionType",transitionType.ToString(),false);
			code.Attribute("fixType",fixType.ToString(),false);
			code.Attribute("fixRegion",fixRegion.ID,false);
			code.Attribute("fixIdent",fixIdent.ID,false);
			code.CloseAttribute("altitude",altitude.Value,altitude.Format);
			// Two passes over items fix the output order, DmeArc first and then the legs, whatever
			// order they were added in.
			foreach(SceneryBase item in items) {
				if(item is DMEArc) {
					DMEArc dmearc=(DMEArc)item;
					code.Include(dmearc.Code(compileVersion,fileType));
				} 
			}
			// The opening tag goes in as raw text, and CloseElement closes it after the legs.
			code.Include("<TransitionLegs>");
			foreach(SceneryBase item in items) {
				if(item is Leg) {
					Leg leg=(Leg)item;
					code.Include(leg.Code(compileVersion,fileType));
				} 
			}
			code.CloseElement("TransitionLegs");
			code.CloseElement("Transition");
			return code.Output;

		}

		public override WelnoVex.Flightsim.Scenery.SceneryObject.ObjectDraw Draw() {
			return base.Draw();
		}

		#endregion

		public override void Decompile(byte[] rawdata) {
			base.Decompile(rawdata);
			// Record Header
			addOffset("id",0,DataType.Word);
			// Each addOffset names a field with its byte position, data type and, for packed
			// words, a bit range. The values themselves are read separately below.
			addOffset("size",2,DataType.DWord);
			addOffset("transitionType",6,DataType.Byte);
			addOffset("legCount",7,DataType.Byte);
			addOffset("fixType",8,DataType.PackedDWord,0,4);
			addOffset("fixIdent",8,DataType.PackedDWord,5,31);
			addOffset("fixRegion",12,DataType.PackedDWord,0,10);
			addOffset("airportIcao",12,DataType.PackedDWord,11,31);
			addOffset("altitude",16,DataType.Float);
			
			
			transitionType=(TransitionType)rawdata[6];
			legCount=rawdata[7];
			// Fix Offset
			UInt32 tempData=BitConverter.ToUInt32(rawdata,8);
			fixType=(FixType)BitMath.Unpack(tempData,0,4);
			fixIdent.Bgl=BitMath.Unpack(BitConverter.ToUInt32(rawdata,8),5,31);
			fixRegion.Bgl=(int)BitMath.Unpack(BitConverter.ToUInt32(rawdata,12),0,10);
			airportIdent.Bgl=BitMath.Unpack(BitConverter.ToUInt32(rawdata,12),11,31);
			// The float at byte 16 is stored as meters.
			altitude.Meters=BitConverter.ToSingle(rawdata,16);

			// The fixed header is 20 bytes.
			int tempOffset=20;
			// A DME transition inserts a 16-byte arc block at bytes 20–35, which pushes the legs
			// header to byte 36. Other types start the legs header at byte 20.
			if(transitionType==TransitionType.DME) // Sometimes this existeth not

			{
				addOffset("dmeIdent",20,DataType.DWord);
				addOffset("dmeRegion",24,DataType.PackedDWord,0,10);
				addOffset("dmeAirportIcao",24,DataType.PackedDWord,11,31);
				addOffset("radial",28,DataType.DWord);
				addOffset("distance",32,DataType.Float);
				
				int tempLen=16;
				dmeArc=new DMEArc("DmeArc",
					ByteArray.Get(rawdata,tempOffset,tempLen),
					offset+tempOffset,this);
				items.Add(dmeArc);
				tempOffset=36;
			} 
				
			addOffset("transtionLegId",tempOffset,DataType.Word);
			addOffset("transitionLegSize",tempOffset+2,DataType.DWord);
			addOffset("transitionLegCount",tempOffset+6,DataType.Word);
			// Extract Transition Legs
			int tempId=BitConverter.ToInt16(rawdata,tempOffset);
			// Any id word other than 47 at the legs header throws.
			if(tempId!=47) { // Illegal Array
				throw new Exception("Not found Transition Legs");
			}
			// The legs header count replaces the header byte value, and it drives the loop below.
			legCount=BitConverter.ToInt16(rawdata,tempOffset+6);
			// This skips the 8-byte legs header: an id word, a size dword and a count word.
			tempOffset+=8;
			// Each leg is 44 bytes. For example, a non-DME record with two legs has them at bytes
			// 28 and 72 and ends at 116. Each leg gets the absolute offset, offset+tempOffset.
			for(int i=0;i<legCount;i++) {
				Leg leg=new Leg(string.Empty,SceneryObjectType.TransitionLeg,
					ByteArray.Get(rawdata,tempOffset,44),offset+tempOffset,this);
				items.Add(leg);
				tempOffset+=44;
			}
		}

		public override void ReadXml(Xml data) {
			base.ReadXml(data);
			bool found;
			int Count=xmlNode.NumAttributes;
			string key,attribute;
			
			for(int i=0;i<Count;i++) {
				key=xmlNode.GetAttributeName(i);
				// Attributes beginning with "sde" are left to the base class.
				if (key.Substring(0,3) == "sde") continue;
				attribute=xmlNode.GetAttributeValue(i);
			
				switch(key) {
					case "transitionType":
						transitionType=(TransitionType)Enum.Parse(typeof(TransitionType),attribute);
						break;
					case "fixType":
						fixType=(FixType)Enum.Parse(typeof(FixType),attribute);
						break;
					case "fixRegion":
						fixRegion.ID=attribute;
						break;
					case "fixIdent":
						fixIdent.ID=attribute;
						break;
					case "altitude":
						altitude.Xml=attribute;
						break;
					default:
						// Any attribute not handled above aborts the load.
						throw new Exception("Unknown attribute "+key+" found");
				}
				// The name is rebuilt after every attribute, so it ends up using the
				// transitionType value parsed last.
				name="Transition "+transitionType.ToString();
			}
			Count=xmlNode.NumChildren;
			SceneryBase childNode=new SceneryBase();
			for(int i=0;i<Count;i++) {
				Xml childXmlNode=xmlNode.GetChild(i);
				found=false;
				switch(childXmlNode.Tag) {
					case "DmeArc":
						childNode=ObjectFactory.New("DmeArc",childXmlNode.Tag,childXmlNode,this);
						break;
					// The legs are flattened straight into items. Setting found to true stops the
					// container node itself from being added below.
					case "TransitionLegs": // Now pass this up a level
						int Count2=childXmlNode.NumChildren;
						for(int j=0;j<Count2;j++) {
							Xml childXmlNode2=childXmlNode.GetChild(j);
							childNode=ObjectFactory.New("TransitionLeg","Transition Leg",childXmlNode2,this);
							items.Add(childNode);
						}
						found=true;
						break;
					default:
						throw new Exception("Unexpected Type: "+childXmlNode.Tag+" Encountered");

				} 
				// Only a DmeArc child reaches this add.
				if(!found) items.Add(childNode);
			}
		}


		[System.ComponentModel.Category("Description")]
		public double Altitude {
			set {altitude.Value=value;}
			get {return altitude.Value;}
		}
		[System.ComponentModel.Category("Location")]
		public string Region {
			set {fixRegion.ID=value;}
			get {return fixRegion.ID;}
		}
		[System.ComponentModel.Category("Location")]
		public string AirportIdent {
			set {airportIdent.ID=value;}
			get {return airportIdent.ID;}
		}
	
		[System.ComponentModel.Category("Description")]
		public string FixIdent {
			set {fixIdent.ID=value;}
			get {return fixIdent.ID;}
		}
		[System.ComponentModel.Category("Description")]
		public FixType FixType {
			set {fixType=value;}
			get {return fixType;}
		}

		[System.ComponentModel.Category("Debug")]
		public int LegCount {
			get {return legCount;}

		}


		[System.ComponentModel.Category("Description")]
		public TransitionType TransitionType {
			set {transitionType=value;}
			get {return transitionType;}
		}
	}


}
