/*
 * Groups the taxiway points of an airport record under one scenery node. The binary path reads a
 * point count, then fixed 12-byte point records, creating a TaxiwayPoint for each. While doing so
 * it computes the latitude/longitude bounding box and stores it on the parent. Code emits each
 * point's own markup in list order, with no wrapping element.
 */
using System;
using Chilkat;

using WelnoVex.Flightsim;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord
{
	public class TaxiPointCollection : SceneryBase
	{

		public TaxiPointCollection(string objectName, byte[] rawdata, int offset, SceneryBase parent)
		{
			this.parent		=	parent;
			this.offset		=	offset;
			constructor(objectName);
			if (rawdata.Length > 1)
				Decompile(rawdata);
		}

		public TaxiPointCollection(string objectName,	Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent		=	parent;
			constructor(objectName);
			this.ReadXml(xmlNode);
		}

		/// <summary>
		/// An empty name falls back to the type name, TaxiwayPoints. A TaxiwayPoint metadata child
		/// is added, and treeOrder names that type.
		/// </summary>
		private void constructor(string objectName)
		{
			type	=	SceneryObjectType.TaxiwayPoints;	

			if	(objectName != string.Empty)
				this.name	=	objectName;
			else
				this.name	=	this.type.ToString();

			compiler			=	FSCompiler.BGLComp;
			
			this.children.Add(MetaDataFactory.New(SceneryObjectType.TaxiwayPoint, 0, -1));
			this.treeOrder		=	SceneryObjectType.TaxiwayPoint.ToString();
		}

	
		public	override	string	Code(FSVersion compileVersion, FileType fileType)
		{
			var code	=	new XmlCode(false);

			// For SDE output the base markup comes before the points.
			if (fileType == FileType.SDE) code.Include(base.Code(compileVersion, fileType));

			foreach (SceneryBase obj in this.items)
			{
				code.Include(	obj.Code(compileVersion, fileType));
			}

			return code.Output;
		}


		public override ObjectDraw Draw()
		{
			throw new Exception("The method or operation is not implemented.");
		}



		public override void Decompile(byte[] rawdata)
		{
			base.Decompile(rawdata);
			
			this.addOffset("id",0, DataType.Word);
			this.addOffset("size",2, DataType.DWord);
			this.addOffset("pointCount", 6, DataType.Word);
           
			FSBoundingBox	box				=	new FSBoundingBox();

			// Points start at byte 8 and take 12 bytes each. Because 8 is less than 12, the bound
			// count*12 stops after the last point: for a count of 2 the bound is 24, so j takes 8
			// and 20 and stops at 32. A count of zero yields no points.
			for (	int index = 0,count=System.BitConverter.ToInt16(rawdata, 6),	j=8;j<(count*12);j+=12,index++)
			{
				// Each point gets its index and its absolute offset, offset plus j.
				TaxiwayPoint	newPoint	=	new TaxiwayPoint("", index, ByteArray.Get(rawdata, j, 12), offset + j, this);
				
				// The first point sets all four box edges, so later points can only widen the box.
				if (j == 8)
				{
					box.LatMax	=	newPoint.DecimalLat;
					box.LatMin	=	newPoint.DecimalLat;
					box.LonMax	=	newPoint.DecimalLon;
					box.LonMin	=	newPoint.DecimalLon;
				}
				else
				{
					if (newPoint.DecimalLat < box.LatMin)
						box.LatMin	=	newPoint.DecimalLat;

					if (newPoint.DecimalLat > box.LatMax)
						box.LatMax	=	newPoint.DecimalLat;

					if (newPoint.DecimalLon < box.LonMin)
						box.LonMin	=	newPoint.DecimalLon;

					if (newPoint.DecimalLon > box.LonMax)
						box.LonMax	=	newPoint.DecimalLon;
				}

				this.items.Add(newPoint);
			}

			// Replaces the parent's box. With no points, the parent gets a freshly constructed
			// FSBoundingBox.
			parent.BoundingBox	=	box;


		}







	}
}
