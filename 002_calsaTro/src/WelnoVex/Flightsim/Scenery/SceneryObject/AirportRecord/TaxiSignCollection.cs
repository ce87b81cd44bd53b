/*
 * Holds the taxiway signs of an airport record, parsed from a binary block whose header gives a
 * reference position, image complexity and sign count. The block id chooses between two header
 * layouts: id 5 starts its signs at byte 32, while any other id has a 16-byte GUID at byte 28 and
 * starts its signs at byte 48. Each sign is a 12-byte fixed part followed by NUL-terminated text
 * padded to an even length. Every sign receives the collection's reference position and
 * complexity. Code concatenates the signs' own markup.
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
	public class TaxiSignCollection : SceneryBase
	{

		private	ImageComplexity		complexity;
		/// <summary>
		/// Stored only for the SignCount property; the parse loops walk the block by its size, not
		/// by this count.
		/// </summary>
		private int					signCount;

		public TaxiSignCollection(string objectName, byte[] rawdata, int offset, SceneryBase parent)
		{
			this.parent		=	parent;
			this.offset		=	offset;
			constructor(objectName);
			if (rawdata.Length > 1)
				Decompile(rawdata);
		}

		public TaxiSignCollection(string objectName,	Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent		=	parent;
			constructor(objectName);
			this.ReadXml(xmlNode);
		}

		private void constructor(string objectName)
		{
			type	=	SceneryObjectType.TaxiwaySigns;	

			if	(objectName != string.Empty)
				this.name	=	objectName;
			else
				this.name	=	this.type.ToString();

			compiler	=	FSCompiler.BGLComp;
		}

	
		public	override	string	Code(FSVersion compileVersion, FileType fileType)
		{
			var code	=	new XmlCode(false);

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
			this.addOffset("size",2, DataType.Word);
			this.addOffset("refLongitude",4, DataType.DWord);
			this.addOffset("refLatitude",8, DataType.DWord);
			this.addOffset("altitude",12, DataType.DWord);
			this.addOffset("altitudeIsAgl",16, DataType.Word);
			this.addOffset("pitch",18, DataType.Word);
			this.addOffset("bank",20, DataType.Word);
			this.addOffset("heading",22, DataType.Word);
			this.addOffset("imageComplexity",24, DataType.Word);
			this.addOffset("unknown",26, DataType.Word);

			// bglID picks the layout in the switch below, and recordSize sets where the sign loop
			// stops.
			this.bglID			=	System.BitConverter.ToInt16(rawdata, 0);
			this.recordSize		=	System.BitConverter.ToInt16(rawdata, 2);
			longitude.Bgl		=	System.BitConverter.ToInt32(rawdata, 4);
			latitude.Bgl		=	System.BitConverter.ToInt32(rawdata, 8);
			this.complexity		=	(ImageComplexity)System.BitConverter.ToInt16(rawdata, 24);
				
			switch (this.bglID)
			{
				case 5:		// Version 6			
					this.signCount	=	System.BitConverter.ToInt32(rawdata, 28);
					this.addOffset("signCount",28, DataType.DWord);
					
					// Runs while at least two bytes of the block remain; each pass moves j forward
					// by exactly one sign.
					for (	int	j = 32;j < (recordSize - 1);)
					{
						int startPtr	=	j + 12;
						int count		=	0;
					
						// Scans forward to the terminating zero, so count is the text length
						// without the terminator.
						while	(rawdata[(startPtr + count)] != 0)
							count++;

						// BitConverter.ToString renders the text bytes as dash-separated hex
						// pairs, which are passed to ConvertBitString to produce the sign's text.
						string text	=	Common.FSConvert.ConvertBitString(BitConverter.ToString(rawdata, startPtr,  count), false);

						TaxiwaySign	newSign	=	new TaxiwaySign("", ByteArray.Empty, offset+j, this);

						newSign.signDecompile(ByteArray.Get(rawdata, j, 12), this.latitude, this.longitude,text);
						// The size covers the 12-byte part, the text, the terminator and padding
						// to an even length: 3 text bytes give 12+3+1 = 16, and 4 text bytes give
						// 12+4+2 = 18.
						newSign.RecordSize	=	12 + count;
						if ((count % 2) != 0)
							newSign.RecordSize++;
						else
							newSign.RecordSize+=2;

						newSign.Complexity	=	this.complexity;
						newSign.RawData		=	ByteArray.Get(rawdata, j, newSign.RecordSize);

						// Uses the same padding rule as RecordSize, so j lands on the start of the
						// next sign.
						j	=	startPtr + count;						// Move past the traling NULL

						if ((count % 2) != 0)
							j++;
						else
							j+=2;

						this.items.Add(newSign);
					}
						
					break;

				// Any id other than 5 takes this layout.
				default:		// Version 7			
					this.signCount	=	System.BitConverter.ToInt32(rawdata, 44);
					this.addOffset("instanceId",28, DataType.Guid);
					this.addOffset("signCount",44, DataType.DWord);


					for	(	int	j = 48;j < (recordSize - 1);)
					{
						int startPtr	=	j + 12;
						int count		= 0;
					
						while (rawdata[(startPtr + count)] != 0)
							count++;
					
						string text	=	Common.FSConvert.ConvertBitString(BitConverter.ToString(rawdata, startPtr, count), false);
						TaxiwaySign	newSign	=	new TaxiwaySign("", ByteArray.Empty, offset+j, this);

						// Each sign gets its 12 fixed bytes, the text, and the collection's
						// reference latitude and longitude.
						newSign.signDecompile(ByteArray.Get(rawdata, j, 12), this.latitude, this.longitude,text);
						newSign.RecordSize	=	12 + count;
						if ((count % 2) != 0)
							newSign.RecordSize++;
						else
							newSign.RecordSize+=2;

						newSign.Complexity	=	this.complexity;
						newSign.RawData		=	ByteArray.Get(rawdata, j, newSign.RecordSize);

						j	=	startPtr + count;						// Move past the traling NULL
						if ((count % 2) != 0)
							j++;
						else
							j+=2;
						this.items.Add(newSign);
					}
						
					break;

			}

		}





		public		double		RefLatitude
		{
			get
			{
				return latitude.Decimal;
			}
		}

		public		double		RefLongitude
		{
			get
			{
				return longitude.Decimal;
			}
		}

		public		int			SignCount
		{
			get
			{
				return signCount;
			}
		}


	}
}
