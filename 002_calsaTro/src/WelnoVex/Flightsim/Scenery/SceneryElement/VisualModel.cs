using System;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;


namespace WelnoVex.Flightsim.Scenery.SceneryElement
{


	/// <summary>
	/// Summary description for VisualModel.
	/// </summary>
	public class VisualModel:SceneryObject.SceneryBase
	{

		// properties
		private ImageComplexity imageComplexity=ImageComplexity.NORMAL;
		/// <summary>
		/// Code writes this as the name attribute, and ReadXml sets it from the name attribute
		/// after passing the text through FSConvert.ConvertOldGuid.
		/// </summary>
		private Guid guid=new Guid();


		// creates from data stream
		public VisualModel(string objectName,byte[] rawdata,int offset,SceneryObject.SceneryBase parent)
		{
			this.parent=parent;
			this.offset=offset;
			constructor(objectName);
			// Do we have some raw data to decompile ?
			if (rawdata.Length>1) Decompile(rawdata);
		}
		

		// creates from Xml element
		public VisualModel(string objectName,Chilkat.Xml xmlNode,SceneryObject.SceneryBase parent)
		{
			this.parent=parent;
			constructor(objectName);
			ReadXml(xmlNode);
		}


		/// <summary>
		/// Setup shared by both public constructors: it marks the object as a VisualModel compiled
		/// by BGLComp and registers the child kinds it may hold.
		/// </summary>
		private void constructor(string objectName)
		{
			type=SceneryObjectType.VisualModel;
			Constructor(objectName);
			compiler=FSCompiler.BGLComp;
			loadChildren();
		}
		

		protected override void loadChildren()
		{
			base.loadChildren ();
			// BiasXYZ is the only child kind registered here, and treeOrder names it with the same
			// string.
			children.Add(MetaDataFactory.New(SceneryObjectType.BiasXYZ,0,1));
			treeOrder="BiasXYZ";
		}


		#region compiler overwrites
		/// <summary>
		/// Writes a VisualModel element. In SDE output the base class markup comes first, then
		/// heading and imageComplexity. CloseAttribute with name ends the attribute list, so the
		/// markup of every item, such as a BiasXYZ, is nested after it and before the closing tag.
		/// </summary>
		public override string Code(FSVersion compileVersion,FileType fileType)
		{
			XmlCode myCode=new XmlCode(false);
			myCode.OpenElement("VisualModel");
			if (fileType==FileType.SDE) myCode.Include(base.Code (compileVersion,fileType));
			myCode.Attribute ("heading",heading,false);
			myCode.Attribute ("imageComplexity",imageComplexity.ToString (),false);
			myCode.CloseAttribute ("name",guid.ToString ());			

			foreach (SceneryObject.SceneryBase child in items)
			{
				myCode.Include (child.Code (compileVersion,fileType));
			}

			myCode.CloseElement ("VisualModel");			
			return myCode.Output;
		}


		public override SceneryObject.ObjectDraw Draw()
		{
			return base.Draw ();
		}
		#endregion compiler overwrites


		#region bgl specific decompile/compile overwrites
		public override void Decompile(byte[] rawdata)
		{
			base.Decompile (rawdata);
		}


		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml (data);
			// Attributes are taken from xmlNode, not from the data argument, once base.ReadXml has
			// run.
			int numAttributes=xmlNode.NumAttributes;

            // loop through all model attributes
            string attributeName, attributeValue;
			int i=0;
            for (; i < numAttributes; i++)
            {
				// Names starting with "sde" belong to the base markup and are skipped. Any other
				// name outside the four cases below throws, so a new attribute in the XML needs a
				// new case.
				attributeName=xmlNode.GetAttributeName (i);
				// strip sde attributes
				if (attributeName.Substring(0,3)!="sde")
				{
					attributeValue=xmlNode.GetAttributeValue (i);
					switch (attributeName)
					{
						case "heading" :
							// Invariant culture makes a heading such as "90.5" parse the same way
							// on every locale.
							this.heading=double.Parse (attributeValue, System.Globalization.NumberFormatInfo.InvariantInfo);
							break;
						case "imageComplexity":
							this.imageComplexity=(ImageComplexity)Enum.Parse (typeof(ImageComplexity),attributeValue);
							break;
						case "name":
							// The name attribute is converted with FSConvert.ConvertOldGuid before
							// parsing; Code writes guid back under the same attribute name.
							this.guid=new Guid(FSConvert.ConvertOldGuid (attributeValue));
							break;
						case "instanceId":
							this.instanceID=new Guid(attributeValue);
							break;
						default:
							throw (new Exception ("Unknown attribute "+attributeName+" found"));
					}				
				}
			}
            

			// loop through children
			numAttributes=xmlNode.NumChildren;
			// item is reassigned for each child. Only a Bias tag is accepted, and it is created as
			// a BiasXYZ object and added to items; any other tag throws.
			SceneryObject.SceneryBase item=new SceneryObject.SceneryBase();
			Chilkat.Xml child;

			i=0;
			for (; i<numAttributes; i++)
			{
				child=xmlNode.GetChild (i);
				switch (child.Tag)
				{
					case "Bias":
						item=SceneryFile.ObjectFactory.New ("BiasXYZ",child.Tag,child,this);
						break;
					default:
						throw (new Exception ("Unexpected Type: "+child.Tag+" Encountered"));
				}
				items.Add (item);
			}
		}
		#endregion bgl specific decompile/compile overwrites


		public double Heading
		{
			get	{ return heading;}
			set	{ heading=value;}
		}


		public ImageComplexity ImageComplexity
		{
			get	{ return imageComplexity;}
			set	{ imageComplexity=value;}
		}


		public Guid Guid
		{
			get	{ return guid;}
			set	{ guid=value;}
		}
	}



	/// <summary>
	/// Summary description for RunwayExtension.
	/// </summary>

	public class RunwayExtension:SceneryObject.SceneryBase
	{

		// properties
		private RunwayExtensionType extensionType;
		private RunwaySurface surface;
		private RunwayEnd end;
		/// <summary>
		/// length and width each carry a value together with its format. Code writes both parts,
		/// while the Length and Width properties read and write only Value.
		/// </summary>
		private FSDimension length=new FSDimension();
		private FSDimension width=new FSDimension();

		// BGL specific
		private int extensionID;




		// creates from data stream
		public RunwayExtension(string objectName,SceneryObjectType thisType,byte[] rawdata,int offset,SceneryObject.SceneryBase parent)
		{
			this.parent=parent;
			this.offset=offset;
			constructor(objectName,thisType);
			// Do we have some raw data to decompile ?
			if (rawdata.Length>1) Decompile(rawdata);
		}
		

		// creates from Xml element
		public RunwayExtension(string objectName,SceneryObjectType thisType,Chilkat.Xml xmlNode,SceneryObject.SceneryBase parent)
		{
			this.parent=parent;
			constructor(objectName,thisType);
			ReadXml(xmlNode);
		}


		private void constructor(string objectName,SceneryObjectType thisType)
		{
			type=thisType;
			switch (type)
			{
				case SceneryObjectType.BlastPad:
					extensionType=RunwayExtensionType.BLASTPAD;
					break;

				case SceneryObjectType.OffsetThreshold:
					extensionType=RunwayExtensionType.OFFSET_THRESHOLD;
					break;

				case SceneryObjectType.Overrun:
					extensionType=RunwayExtensionType.OVERRUN;
					break;
			}
			Constructor(objectName);
			compiler=FSCompiler.BGLComp;
		}


		/// <summary>
		/// The element name follows extensionType (OffsetThreshold, Overrun or BlastPad), and end,
		/// length, width and surface follow as attributes; ReadXml accepts the same four attribute
		/// names.
		/// </summary>
		public override string Code(FSVersion compileVersion,FileType fileType)
		{
			XmlCode myCode=new XmlCode(false);
			switch (extensionType)
			{
				case RunwayExtensionType.OFFSET_THRESHOLD:
					myCode.OpenElement ("OffsetThreshold");
					break;
				case RunwayExtensionType.OVERRUN:
					myCode.OpenElement ("Overrun");
					break;
				case RunwayExtensionType.BLASTPAD:
					myCode.OpenElement ("BlastPad");
					break;
			}

			myCode.Attribute ("end",end.ToString (),false);
			myCode.Attribute ("length",length.Value,length.Format,false);			
            myCode.Attribute ("width",width.Value,width.Format,true);			
			myCode.Attribute ("surface",surface.ToString (),true);
			myCode.CloseElement ();			
			return myCode.Output;
		}


		public override SceneryObject.ObjectDraw Draw()
		{
			throw new Exception ("The method or operation is not implemented.");
		}


		public override void Decompile(byte[] rawdata)
		{
			base.Decompile (rawdata);
			// 00-01 :	ExtensionID (see below for decode)
			// 02-03 :	Size in bytes.  (08 00)
			// 06-07 :	Surface Type.  (03 00)
			// 08-0B :	Length in metres (32-bit floating point)
			// 0C-0F :	Primary width (32-bit floating point)
			addOffset ("id",0,DataType.Word);
			// Record layout: a 16-bit id at 0, a 16-bit surface code at 6, and length and width as
			// 32-bit floats in metres at 8 and 12. The addOffset entries register these positions
			// and the reads below decode them.
			addOffset ("size",2,DataType.DWord);
			addOffset ("surface",6,DataType.Word);
			addOffset ("length",8,DataType.Float);
			addOffset ("width",12,DataType.Float);


			// get some data
			extensionID=BitConverter.ToInt16 (rawdata,0);
			// getName depends on extensionID, so the id must be read before this call.
			getName ();
			surface=(RunwaySurface)System.BitConverter.ToInt16(rawdata,6);
			length.Meters=BitConverter.ToSingle (rawdata,8);
			width.Meters=BitConverter.ToSingle (rawdata,12);
		}


		/// <summary>
		/// Ids 5 to 10 come in pairs, odd for the primary end and even for the secondary. For
		/// example, id 8 gives BLASTPAD at the SECONDARY end. Any other id only sets name to a
		/// message and leaves extensionType and end as they were.
		/// </summary>
		private void getName()
		{
			// determine extension type and end based on id
			switch (extensionID)
			{
				case 5:
					extensionType=RunwayExtensionType.OFFSET_THRESHOLD;
					end=RunwayEnd.PRIMARY;
					break;
				case 6:
					extensionType=RunwayExtensionType.OFFSET_THRESHOLD;
					end=RunwayEnd.SECONDARY;
					break;

				case  7:
					extensionType=RunwayExtensionType.BLASTPAD;
					end=RunwayEnd.PRIMARY;
					break;

				case 8:
					extensionType=RunwayExtensionType.BLASTPAD;
					end=RunwayEnd.SECONDARY;
					break;

				case 9:
					extensionType=RunwayExtensionType.OVERRUN;
					end=RunwayEnd.PRIMARY;
					break;
				case 10:
					extensionType=RunwayExtensionType.OVERRUN;
					end=RunwayEnd.SECONDARY;
					break;
				default:
					name="Unknown runway extension type";
					break;
			}
		}


		public override void ReadXml(Chilkat.Xml data)
		{			
			base.ReadXml (data);
			int numAttributes=xmlNode.NumAttributes;

            // loop through all attributes of this runway extension
            string attributeName, attributeValue;
			int i=0;
            for (; i < numAttributes; i++)
            {
				attributeName=xmlNode.GetAttributeName (i);
				// strip sde attributes
				if (attributeName.Substring(0,3)!="sde")
				{
					attributeValue=xmlNode.GetAttributeValue (i);
					switch (attributeName)
					{
						case "end":
							this.end=(RunwayEnd)Enum.Parse (typeof(RunwayEnd),attributeValue);
							// Reading end also resets extensionType from Type, which throws when
							// Type is not one of the three extension types. Without an end
							// attribute, extensionType keeps the value the constructor set.
							switch (Type)
							{
								case SceneryObjectType.BlastPad:
									extensionType=RunwayExtensionType.BLASTPAD;
									break;

								case SceneryObjectType.Overrun:
									extensionType=RunwayExtensionType.OVERRUN;
									break;

								case SceneryObjectType.OffsetThreshold:
									extensionType=RunwayExtensionType.OFFSET_THRESHOLD;
									break;
								default:
									throw (new Exception ("Type not Recognized"));
							}
							break;

						case "length":
							this.length.Xml=attributeValue;
							break;

						case "width":
							this.width.Xml=attributeValue;
							break;

						case "surface":
							this.surface=(RunwaySurface)Enum.Parse (typeof(RunwaySurface),attributeValue);
							break;

						default:
							throw (new Exception ("Unknown attribute "+attributeName+" found"));
					}
				}
			}
		}


		public RunwaySurface Surface
		{
			get	{ return surface;}
			set	{ surface=value;}
		}


		public RunwayEnd End
		{
			get	{ return end;}
			set	{ end=value;}
		}

		public RunwayExtensionType ExtensionType
		{
			get	{ return extensionType;}
			set	{ extensionType=value;}
		}


		public double Width
		{
			get	{ return width.Value;}
			set	{ width.Value=value;}
		}

		public double Length
		{
			get	{ return length.Value;}
			set	{ length.Value=value;}
		}
	}
}
