using System;
using System.Collections;
using Chilkat;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
	public class EdgeLights : SceneryBase
	{
		private int vertexCount;
		private int edgeCount;

		#region Constructors

		public EdgeLights(string objectName,byte[] rawdata,int offset,SceneryBase parent)
		{
			this.parent=parent;
			this.offset=offset;
			constructor(objectName);
			if(rawdata.Length>1) Decompile(rawdata);
		}
		
		/// <summary>  XML Constructor </summary>
		/// <param name="parent">Parent object (SceneryBase) </param>
		/// <param name="objectName">Initialization name</param>
		/// <param name="xmlNode">XML Code </param>
		public EdgeLights(string objectName,Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent=parent;
			constructor(objectName);
			ReadXml(xmlNode);
		}
		
		// Private Constructors
		private void constructor(string objectName)
		{
			type = SceneryObjectType.EdgeLights;
			// An empty name falls back to the type name, so type must be set first.
			if(objectName != "") name = objectName;
			else name = type.ToString();
			compiler = FSCompiler.BGLComp;
			loadChildren();
		}
		
		#endregion
		protected override void loadChildren()
		{
			base.loadChildren ();
			children.Add(MetaDataFactory.New(SceneryObjectType.Vertex, 3, -1));
			treeOrder="Vertex";
		} 

		#region Code Draw and Decompile methods
		/// <summary>  code method </summary>
		/// <returns> XML Escaped Definitions code </returns>
		public override string Code(FSVersion compileVersion,FileType fileType)
		{
			XmlCode xmlOut = new XmlCode(false);
			xmlOut.Include("<EdgeLights>");
			// Items are written in list order, which keeps the vertex order from ReadXml or
			// AddVertexList.
			foreach(SceneryBase item in items )
			{	
				xmlOut.Include(item.Code(compileVersion,fileType));
			}
			xmlOut.CloseElement("EdgeLights");
			return xmlOut.Output;
		}
		/// <summary>  draw method </summary>
		/// <returns> ObjectDraw </returns>
		public override ObjectDraw Draw ()
		{
			throw new Exception("The method or operation is not implemented."); 
		}
		
		/// <summary>  decompiler method (MSFS BGL binary to object) </summary>
		public override void Decompile(byte[] rawdata)
		{
		}
		#endregion
		/// <summary>  Adds a list of vertices to the object</summary>
		/// <param name="vertexList">	Array of Vertex Objects</param> 
		public void AddVertexList(ArrayList vertexList)
		{   
			// Every element is cast to Vertex, so a non-Vertex entry throws after the earlier ones
			// were already added.
			foreach(Vertex vertex  in vertexList)
			{
				items.Add(vertex);
			}
		}
		#region XML Read/Write methods
		/// <summary>  read in xml code </summary>
		public override void ReadXml(Chilkat.Xml data)
		{  
			base.ReadXml (data);
			int tagCount=xmlNode.NumChildren;
			SceneryBase item = new SceneryBase();
			for(int i=0; i<tagCount;i++)
			{   
				Chilkat.Xml  node= xmlNode.GetChild(i);
				switch (node.Tag)
				{
					case "Vertex":  item = ObjectFactory.New("Vertex",node.Tag,node,this);
						break;
					// Any child other than Vertex aborts the whole read, and items added before it
					// stay in the list.
					default: throw new Exception("Unexpected Type: "+node.Tag+" Encountered");
				}  
				items.Add(item);
			} 
		}
		#endregion 
	}
}
