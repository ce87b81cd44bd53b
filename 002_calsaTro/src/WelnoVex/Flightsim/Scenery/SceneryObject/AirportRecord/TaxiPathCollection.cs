using System;
using Chilkat;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord {
	public class TaxiPathCollection : SceneryBase {

		public TaxiPathCollection(string objectName, byte[] rawdata, int offset, SceneryBase parent) {
			this.parent=parent;
			this.offset=offset;
			constructor(objectName);
			if(rawdata.Length > 1) {
				Decompile(rawdata);
			} 
		}

		public TaxiPathCollection(string objectName, Chilkat.Xml xmlNode, SceneryBase parent) {
			this.parent=parent;
			constructor(objectName);
			ReadXml(xmlNode);
		}

		private void constructor(string objectName) {
			type=SceneryObjectType.TaxiwayPaths;
			if(objectName != string.Empty) {
				name=objectName;
			} else {
				name=type.ToString();
			}
			compiler=FSCompiler.BGLComp;
			// The child metadata is registered directly here rather than in a loadChildren
			// override.
			children.Add(MetaDataFactory.New(SceneryObjectType.TaxiwayPath,0,-1));
			treeOrder="TaxiwayPath";

		}

		public override string Code(FSVersion compileVersion,FileType fileType) {
			XmlCode code=new XmlCode(false);
			foreach(SceneryBase item in items) {
				code.Include(item.Code(compileVersion,fileType));
			}
			return code.Output;
		}
			
		public override ObjectDraw Draw() {
			throw new Exception("The method or operation is not implemented.");
		}

		public override void Decompile(byte[] rawdata) {
			base.Decompile(rawdata);

			addOffset("id",0,DataType.Word);
			addOffset("size",2,DataType.DWord);
			addOffset("count",6,DataType.Word);

			// The count word at byte 6 gives the number of entries, which follow the 8-byte
			// header. For example, count 3 puts entries at 8, 28 and 48 and ends at 68. Each entry
			// gets the absolute offset, offset+tempOffset.
			short count=BitConverter.ToInt16(rawdata,6);
			int tempOffset=8;
			int tempLength=20;
			for(int i=0;i<count;i++) {
				TaxiwayPath taxiwayPath=new TaxiwayPath("Taxiway Path",
					ByteArray.Get(rawdata,tempOffset,tempLength),offset+tempOffset,this);
				tempOffset+=tempLength;
				items.Add(taxiwayPath);
			}
		}

	}
}
