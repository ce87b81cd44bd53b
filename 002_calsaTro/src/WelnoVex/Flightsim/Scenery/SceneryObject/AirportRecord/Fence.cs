/*
 * Represents a blast or boundary fence record of an airport, built either from a raw byte block or
 * from an XML node and written back out as XML by Code. The byte-array constructor stores parent
 * and offset before parsing so that each vertex child can be given an absolute position. The XML
 * constructor hands the node to ReadXml. Both paths fill the shared items list with Vertex
 * objects, which Code emits in list order between the fence's opening and closing tags.
 */
using System;
using System.ComponentModel;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryElement;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
	public class Fence:SceneryBase
	{
#region Private Data Area -------------------------------------------------------------------

		/// <summary>
		/// Vertex count read from bytes 6–7; only the raw-byte parse assigns it, so a fence built
		/// from XML reports zero here.
		/// </summary>
		private short vertexCount;
		private Guid profile;
  #endregion
#region Constructors ------------------------------------------------------------------------
		// Construct from byte array
		public Fence(string objectName, SceneryObjectType thisType,  byte[] rawdata, int offset, SceneryBase parent)
		{
			// parent and offset must be set before parsing, because each vertex's position is
			// computed from this.offset.
			this.parent=parent;
			this.offset=offset;
			constructor(objectName, thisType);
			// Arrays of zero or one byte skip parsing and leave the fence at its defaults.
			if (rawdata.Length > 1) Decompile(rawdata);
		}

		public Fence(string objectName,SceneryObjectType thisType,  Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent=parent;
			constructor(objectName, thisType);
			ReadXml(xmlNode);
		}

		private void constructor(string objectName, SceneryObjectType thisType)
		{
			type = thisType;
			// An empty name falls back to the enum name of the type; null is not equal to
			// string.Empty and is stored as is.
			if (objectName != string.Empty) name = objectName;
			else name = type.ToString();
			compiler = FSCompiler.BGLComp;
			loadChildren();
		}

		protected override void loadChildren()
		{
			base.loadChildren ();
			children.Add(MetaDataFactory.New(SceneryObjectType.Vertex,2,-1));
			treeOrder = "Vertex";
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
            // Only BlastFence selects the BlastFence tag; every other type is written as
            // BoundaryFence, and the closing tag below repeats the same test so the pair always
            // matches.
            if (type == SceneryObjectType.BlastFence)
            {
                data.OpenElement("BlastFence");
            }
            else
            {
                data.OpenElement("BoundaryFence");
            }
            // SDE output also carries the base class's own code inside the element.
            if (fileType == FileType.SDE) data.Include(base.Code(compileVersion, fileType));

			// Guid.ToString gives the hyphenated form without braces, so they are added here;
			// ReadXml reads this braced form back through the Guid constructor.
			data.CloseAttribute("profile", "{" + profile.ToString() + "}");

			foreach (SceneryBase o in items)
			{
				data.Include(o.Code(compileVersion, fileType));
			}

            if (type == SceneryObjectType.BlastFence)
            {
                data.CloseElement("BlastFence");
            }
            else
            {
                data.CloseElement("BoundaryFence");
            }

            return data.Output;
		}

		public override ObjectDraw Draw()
		{
			return base.Draw ();
		}

		public override void Decompile(byte[] rawdata)
		{
			base.Decompile (rawdata);

			// Fixed header layout: 2-byte id, 4-byte size, 2-byte count, then two 16-byte GUIDs at
			// 8 and 24, so vertex data begins at byte 40.
			addOffset("id", 0, DataType.Word);
			addOffset("size", 2, DataType.DWord);
			addOffset("vertexCount", 6, DataType.Word);
			addOffset("instanceId", 8, DataType.Guid);
			addOffset("profile", 24, DataType.Guid);

			vertexCount = BitConverter.ToInt16(rawdata,6);

			byte[] workarea = new byte[16];
			Array.Copy(rawdata,8,workarea,0,16);
			instanceID = new Guid(workarea);
			Array.Copy(rawdata,24,workarea,0,16);
			profile = new Guid(workarea);

			int offset = 40;
			int size = 8;

			// Vertices are fixed 8-byte blocks: with a count of 3 they sit at 40, 48 and 56, and
			// each one's absolute file position is this block offset plus the fence's own offset.
			for (int i = 0; i < vertexCount; i++, offset+=size)
			{
				Vertex v = new Vertex("", ByteArray.Get(rawdata,offset,size), this.offset + offset, this);
				items.Add(v);
			}
		}

		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml (data);

			int max = xmlNode.NumAttributes;
			string a,v;
			for (int i=0; i < max; i++)
			{
				a = xmlNode.GetAttributeName(i);
				// Attributes prefixed with sde are skipped; any attribute other than instanceId
				// and profile stops loading with an exception.
				if (a.Substring(0,3)=="sde") continue;
				v = xmlNode.GetAttributeValue(i);

				switch (a)
				{
					case "instanceId":
						instanceID=new Guid(v);
						break;

					case "profile":	
						profile = new Guid(v);
						break;

					default:
						throw new Exception("Unknown attribute " + a + " found");
				}
			}

			max = xmlNode.NumChildren;
			SceneryBase o = new SceneryBase();
			for (int i = 0; i < max; i++)
			{
				Chilkat.Xml childNode = xmlNode.GetChild(i);
				// Only Vertex children are allowed; any other tag throws, and vertices are
				// appended to items in document order.
				switch (childNode.Tag)
				{
					case "Vertex":
						o = ObjectFactory.New("Vertex",childNode.Tag,childNode,this);
						break;
						
					default:
					throw new Exception("Unexpected Type: " + childNode.Tag + " Encountered");
				}
				items.Add(o);
			}
		}
#endregion
#region Public ------------------------------------------------------------------------------
#region Properties --------------------------------------------------------------------------

		[CategoryAttribute("Description")]
		public Guid Profile
		{
			get{return profile;}
			set{profile = value;}
		}

		[CategoryAttribute("Debug")]
		public int VertexCount
		{
			get{return vertexCount;}
		}
			
		#endregion
#endregion
	}
}
