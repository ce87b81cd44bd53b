/*
 * Groups an apron's edge light strings. Binary decoding turns a vertex table and an edge table
 * into chains of connected vertices, one EdgeLights child per chain. XML reading builds one
 * EdgeLights child per child node. Code writes the children, in item order, inside an
 * ApronEdgeLights element.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord {
	using System;
	using System.Collections;
	using WelnoVex.Flightsim.Enumerations;
	using WelnoVex.Flightsim.Scenery.SceneryFile;
	using WelnoVex.Flightsim.Common;

	[Serializable()]
	public class ApronEdgeLightCollection : SceneryBase {
		#region Constructors

		public ApronEdgeLightCollection(string objectName, byte[] rawdata, int offset, SceneryBase parent) {
			this.parent = parent;
			this.offset = offset;
			constructor(objectName);
			if(rawdata.Length > 1)
				Decompile(rawdata);
		}

		public ApronEdgeLightCollection(string objectName, Chilkat.Xml xmlNode, SceneryBase parent) {
			this.parent = parent;
			constructor(objectName);
			ReadXml(xmlNode);
		}
		#endregion

		/// <summary>
		/// Falls back to the type name when the given name is empty. loadChildren then registers
		/// EdgeLights as the child type.
		/// </summary>
		private void constructor(string objectName) {
			type = SceneryObjectType.ApronEdgeLights;
			if(objectName != string.Empty)
				name = objectName;
			else
				name = type.ToString();

			compiler = FSCompiler.BGLComp;

			loadChildren();
		}

		protected override void loadChildren() {
			base.loadChildren();
			children.Add(MetaDataFactory.New(SceneryObjectType.EdgeLights, 3, -1));
			treeOrder = "EdgeLights";
		}

		public override string Code(FSVersion compileVersion, FileType fileType) {
			XmlCode code = new XmlCode(false);
			code.Include("<ApronEdgeLights>");
			if(fileType == WelnoVex.Flightsim.Scenery.SceneryFile.FileType.SDE)
				code.Include(base.Code(compileVersion, fileType));

			foreach(SceneryBase lgt in items) {
				code.Include(lgt.Code(compileVersion, fileType));

			}
			code.CloseElement("ApronEdgeLights");

			return code.Output;
		}

		public override void Decompile(byte[] rawdata) {

			base.Decompile(rawdata);

			// Records a label, position and data type for each header field at its byte offset.
			// The labels are kept exactly as given.
			addOffset("id", 0, DataType.Word);
			addOffset("size", 2, DataType.DWord);
			addOffset("unknown1", 6, DataType.Word);
			addOffset("vertexCount", 8, DataType.Word);
			addOffset("edgeCount", 10, DataType.Word);
			addOffset("colorR?", 12, DataType.Byte);
			addOffset("colorG?", 13, DataType.Byte);
			addOffset("colorB?", 14, DataType.Byte);
			addOffset("colorA?", 15, DataType.Byte);
			addOffset("unknown2", 16, DataType.Float);
			addOffset("unknown3", 20, DataType.Float);

			int vertexCount = BitConverter.ToInt16(rawdata, 8);
			int edgeCount = BitConverter.ToInt16(rawdata, 10);

			// Vertices follow the 24-byte header at 8 bytes each, so vertex 3 starts at byte 48.
			int pointer = 24;
			ArrayList vsList = new ArrayList();

			for(int cnt = 0; cnt < vertexCount; cnt++, pointer += 8) {
				SceneryBase vertex = ObjectFactory.New(SceneryObjectType.Vertex, "Vertex " + cnt.ToString("000"), ByteArray.Get(rawdata, pointer, 8), offset + pointer, this);
				vertex.Comment = "Vertex " + cnt.ToString("000");
				vsList.Add(vertex);
			}

			int start = 0;
			int finish = 0;
			ArrayList vList = new ArrayList();
			int matchStart = 0;
			int matchFinish = 1;
			// The chain starts as vertices 0 and 1, and the edge pointer skips the first 8-byte
			// edge record, so that edge is taken to join them. The loop then reads the remaining
			// edgeCount - 1 records, taking start from bytes 4-5 and finish from bytes 6-7.
			vList.Add(vsList[0]);
			vList.Add(vsList[1]);
			pointer = 24 + vertexCount * 8 + 8;

			for(int cnt = 0; cnt < edgeCount - 1; cnt++, pointer += 8) {
				start = BitConverter.ToInt16(rawdata, (pointer) + 4);
				finish = BitConverter.ToInt16(rawdata, (pointer) + 6);

				// An edge whose start equals the chain's last vertex extends the chain. Any other
				// edge closes the current chain as an EdgeLights item and starts a new one.
				// Example: edges 0-1, 1-2, 2-3, 5-6 give the chains 0,1,2,3 and 5,6.
				if(start == matchFinish) {
					matchFinish = finish;
					vList.Add(vsList[finish]);
				}
				else {
					EdgeLights lights = new EdgeLights("", ByteArray.Empty, 0, this);
					lights.AddVertexList(vList);
					items.Add(lights);

					matchStart = start;
					matchFinish = finish;
					vList.Clear();
					vList.Add(vsList[start]);
					vList.Add(vsList[finish]);

				}
			}

			// The last open chain is added after the loop whether or not it grew.
			EdgeLights lights2 = new EdgeLights("", ByteArray.Empty, 0, this);
			lights2.AddVertexList(vList);
			items.Add(lights2);
		}

		/// <summary>
		/// Each child element becomes an item through ObjectFactory, named by its tag, in document
		/// order.
		/// </summary>
		public override void ReadXml(Chilkat.Xml data) {
			base.ReadXml(data);

			int count = data.NumChildren;

			for(int i = 0; i < count; i++) {
				Chilkat.Xml child = data.GetChild(i);
				SceneryBase obj = ObjectFactory.New("EdgeLights", child.Tag, child, this);
				items.Add(obj);
			}
		}
	}
}
