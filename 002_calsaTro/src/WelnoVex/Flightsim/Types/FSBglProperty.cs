/*
 * Describes one named field of a binary scenery record: its byte offset, data type, optional bit
 * range for packed values, and a copy of its bytes. The byte count follows from the data type, and
 * the constructors copy that many bytes from the record starting at the offset. Strings are the
 * exception and keep the whole array passed in. Packed reports whether the bit range applies.
 */
using System;
using WelnoVex.Flightsim.Enumerations;



namespace WelnoVex.Flightsim.Types
{
	public struct	FSBglProperty
	{
		private	string		name;		
		private	int		    offset;
		private	DataType	dataType;
		private	int			startBit;
		private	int			endBit;
		private	int			byteCount;		// byte size depending on dataType
		private	byte[]		rawData;
		
		
		/// <summary>
		/// Used for packed fields, keeping startBit and endBit as given. byteCount starts at 0
		/// because a struct constructor must assign every field, and data types missing from the
		/// switch leave it there.
		/// </summary>
		public FSBglProperty(string	name,int offset, DataType dataType, byte[] rawdata, int startBit, int endBit)
		{

			this.name			=	name;
			this.offset		=	offset;
			this.dataType		=	dataType;
			this.startBit		=	startBit;
			this.endBit			=	endBit;
			byteCount			=	0;
			

			if (dataType	==	DataType.String)
			{
				// The string case keeps the caller's array itself and ignores offset.
				rawData		=	rawdata;
				byteCount	=	rawdata.Length;
			}
			else
			{
				switch (dataType)
				{
					case DataType.Byte:
						byteCount	=	1;
						break;

					case DataType.DWord:
						byteCount	=	4;
						break;

					case DataType.Float:
						byteCount	=	4;
						break;

					case DataType.PackedByte:
						byteCount	=	1;
						break;

					case DataType.PackedDWord:
						byteCount	=	4;
						break;

					case DataType.PackedWord:
						byteCount	=	2;
						break;

					case DataType.Word:
						byteCount	=	2;
						break;
					case DataType.Guid:
						byteCount = 16;
						break;
				}

				// Copies byteCount bytes starting at offset; for example, a PackedDWord at offset
				// 4 takes bytes 4–7. An unlisted type gives a count of 0.
				rawData		=	Common.ByteArray.Get(rawdata, offset, byteCount);
			}



		}

		/// <summary>
		/// Used for unpacked fields; both bit bounds are set to -1 to mark that there is no bit
		/// range.
		/// </summary>
		public FSBglProperty(string	name,int offset, DataType dataType, byte[] rawdata)
		{

			this.name			=	name;
			this.offset		=	offset;
			this.dataType		=	dataType;
			byteCount			=	0;
			

			if (dataType	==	DataType.String)
			{
				rawData		=	rawdata;
				byteCount	=	rawdata.Length;
			}
			else
			{
				switch (dataType)
				{
					case DataType.Byte:
						byteCount	=	1;
						break;

					case DataType.DWord:
						byteCount	=	4;
						break;

					case DataType.Float:
						byteCount	=	4;
						break;

					case DataType.PackedByte:
						byteCount	=	1;
						break;

					case DataType.PackedDWord:
						byteCount	=	4;
						break;

					case DataType.PackedWord:
						byteCount	=	2;
						break;

					case DataType.Word:
						byteCount	=	2;
						break;
					
					case DataType.Guid:
						byteCount = 16;
						break;
				}

				rawData		=	Common.ByteArray.Get(rawdata, offset, byteCount);
			}

			this.startBit	=	-1;
			this.endBit		=	-1;


		}

		/// <summary>
		/// Gives the same sizes as the constructors, except that Guid and String fall to the
		/// default and return 0.
		/// </summary>
		private int getCount(DataType dataType)
		{
			switch (dataType)
			{
				case DataType.Byte:
					return 1;

				case DataType.DWord:
					return 4;

				case DataType.Float:
					return 4;

				case DataType.PackedByte:
					return 1;

				case DataType.PackedDWord:
					return 4;

				case DataType.PackedWord:
					return 2;

				case DataType.Word:
					return 2;

				default:
					return 0;

			}
			
		}


		/// <summary>
		/// Has a setter, so the count can change without RawData changing.
		/// </summary>
		public int 			ByteCount
		{
			get
			{
				return byteCount;
			}
			set
			{
				byteCount = value;
			}

		}

		public byte[]		RawData
		{
			get
			{
				return rawData;
			}
			set
			{
				rawData	=	value;
			}
		}
		
		public string		Name
		{
			get
			{
				return name;
			}
		}

		public int			Offset
		{
			get
			{
				return this.offset;
			}
		}

		public	DataType	DataType
		{
			get
			{
				return dataType;
			}
		}

		public int StartBit
		{
			get
			{
				return startBit;
			}
		}

		public int EndBit
		{
			get
			{
				return endBit;
			}
		}

		/// <summary>
		/// True only for the three packed types. Properties built with the four-argument
		/// constructor report StartBit and EndBit as -1.
		/// </summary>
		public bool Packed
		{
			get
			{
				if (dataType == DataType.PackedByte || dataType == DataType.PackedDWord || dataType == DataType.PackedWord)
					return true;

				return false;
			}
		}


	}
}
