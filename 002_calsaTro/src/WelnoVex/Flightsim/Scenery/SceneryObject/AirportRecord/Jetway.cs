using System;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using Chilkat;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord {
	public class Jetway : SceneryBase {
		private int parkingNumber;
		private WelnoVex.Flightsim.Enumerations.ParkingName gateName;

		public Jetway(string objectName, byte[] rawdata, int offset, SceneryBase parent) {
			this.parent=parent;
			this.offset=offset;
			constructor(objectName);
			if(rawdata.Length > 1) {
				Decompile(rawdata);
			} 
		}

		public Jetway(string objectName, Chilkat.Xml xmlNode, SceneryBase parent) {
			this.parent=parent;
			constructor(objectName);
			ReadXml(xmlNode);
		}

		
		private void constructor(string objectName) {
			type=SceneryObjectType.Jetway;
			// An empty name falls back to the type's enum name.
			if(objectName != string.Empty) {
				name=objectName;
			} else {
				name=type.ToString();
			}

			compiler=FSCompiler.BGLComp;
			loadChildren();
		}

		override protected void loadChildren() {
			base.loadChildren();
			children.Add(MetaDataFactory.New(SceneryObjectType.SceneryObject,1,1));
			treeOrder="LibraryObject";
		}

		public override string Code(FSVersion compileVersion,FileType fileType) {
			XmlCode code=new XmlCode(false);
			code.OpenElement("Jetway");
			if(fileType == FileType.SDE) 
				code.Include(base.Code(compileVersion,fileType));
			// The two attributes come first, then each item's own XML inline.
			code.Attribute("gateName",gateName.ToString(),false);
			code.CloseAttribute("parkingNumber",parkingNumber);
			foreach(SceneryBase item in items) {
				code.Include(item.Code(compileVersion,fileType));
			}
			code.CloseElement("Jetway");
			return code.Output;

		}

		public override ObjectDraw Draw() {
			return base.Draw();
		}

		override public void Decompile(byte[] rawdata) {
			base.Decompile(rawdata);
			
			addOffset("id",0,DataType.Word);
			addOffset("size",2,DataType.DWord);
			// Layout: id word, size dword, parking number word at 6, gate name word at 8 and a
			// dword at 10. The nested object begins at byte 14.
			addOffset("parkingNumber",6,DataType.Word);
			addOffset("gateName",8,DataType.Word);
			addOffset("unknown",10,DataType.DWord);
			
			short id=BitConverter.ToInt16(rawdata,0);
			// size is the total record length, and it is used below to cut the nested object's
			// slice.
			int size=BitConverter.ToInt32(rawdata,2);
			parkingNumber=BitConverter.ToInt16(rawdata,6);
			gateName=(ParkingName)BitConverter.ToInt16(rawdata,8);
			int reserved=BitConverter.ToInt16(rawdata,14);

			// Everything from byte 14 to the end of the record goes to the nested object. For
			// example, size 100 gives an 86-byte slice at absolute offset offset+14.
			SceneryObject obj=new SceneryObject("Object",SceneryObjectType.LibraryObject,
				ByteArray.Get(rawdata,14,size-14),offset+14,this);
			items.Add(obj);

			// The name is the gate name's enum text followed by the number. ReadXml builds the
			// same name.
			name="Jetway "+gateName+" "+parkingNumber.ToString();
		}

		override public void ReadXml(Xml data) {
			base.ReadXml(data);
			int Count=xmlNode.NumAttributes;
			for(int i=0;i<Count;i++) {
				string key=xmlNode.GetAttributeName(i);
				if (key.Substring(0,3) == "sde") continue;
				string attribute=xmlNode.GetAttributeValue(i);
	
				switch(key) {
					case "gateName":
						// Enum.Parse is case-sensitive here, and an unknown gate name throws.
						gateName=(ParkingName)Enum.Parse(typeof(ParkingName),attribute);
						break;
					case "parkingNumber":
						// A non-numeric parkingNumber throws a FormatException.
						parkingNumber=Int32.Parse(attribute);
						break;
					default:
						throw new Exception("Unknown attribute "+key+" found");
				}
			}

			name="Jetway "+gateName+" "+parkingNumber.ToString();

			Count=xmlNode.NumChildren;
			SceneryBase childNode=new SceneryBase(); 
			for(int i=0;i<Count;i++) {
				Xml childXmlNode=xmlNode.GetChild(i);
				switch(childXmlNode.Tag) {
					// Only SceneryObject children are accepted. Any other tag aborts the load.
					case "SceneryObject":
						childNode=ObjectFactory.New("SceneryObject",childXmlNode.Tag,childXmlNode,this);
						break;
					default:
						throw new Exception("Unexpected Type: "+childXmlNode.Tag+" Encountered");
				} 
				items.Add(childNode);
			}

		}

		public int ParkingNumber {
			get {
				return parkingNumber;
			}
			set {
				parkingNumber=value;
			}
		}

		public ParkingName GateName {
			get {
				return gateName;
			}
			set {
				gateName=value;
			}
		}
	}
}
