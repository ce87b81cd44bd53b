/*
 * Describes a model block. Its binary payload is scanned for section tags, and its type tag
 * decides which sections are read into bounding-box sizes, a texture list and, for MDLX, a name.
 * All read methods share the pointer field as a cursor, and each one starts from a section
 * position that getSections must have found first. XML handling is separate: Code writes only
 * sourceFile and fileOffset, and ReadXml reads those plus name.
 */
using System;
using System.ComponentModel;
using System.Xml;

using Microsoft.VisualBasic;

using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using Chilkat;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    public class Model : SceneryBase
    {
        #region Private declarations

        /// <summary>
        /// Each section pointer holds the byte index just past a 4-byte section tag, or 4 when the
        /// tag is absent, and pointer is the read cursor that all read methods share.
        /// </summary>
        private int riffPointer;
        private int bboxPointer;
        private int textPointer;
        private int mdlhPointer;
        private int isftPointer;
        private int namePointer;
        private float x_min;
        private float z_min;
        private float y_min;
        private float x_max;
        private float z_max;
        private float y_max;
        private int pointer;
        private int textLength;
        private string mMDLType;
        private string mdlType;
        private float xSize;
        private float ySize;
        private float zSize;
        private string makeMDLVersion;
        /// <summary>
        /// Stays null unless a texture table is decoded.
        /// </summary>
        private string[] textureList;
        private Guid guid;
        private string sourceFile;
        private int fileOffset;
        
        #endregion

        #region Constructors
		public Model(string objectName, byte[] rawdata, int offset, SceneryBase parent)
		{
            this.parent = parent;
            this.offset  = offset;
            constructor(objectName);
            if (rawdata.Length > 1)
		        Decompile(rawdata);
		}
		public Model(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
		{
            this.parent = parent;
		    constructor(objectName);
            ReadXml(xmlNode);
		}
        private void constructor(string objectName)
        {
		    type = SceneryObjectType.ModelData;
            if (objectName != String.Empty)
                name = objectName;
            else
                name = type.ToString();
            compiler = FSCompiler.BGLComp;
        }

        #endregion

        /// <summary>
        /// Only sourceFile and fileOffset are written; the decoded bounding box and texture data
        /// are not part of the XML.
        /// </summary>
        public override string Code(FSVersion compileVersion, FileType fileType)
        {
            XmlCode output = new XmlCode(false);
            output.OpenElement("ModelData");
            if (fileType == FileType.SDE)
            {
                output.Include(base.Code(compileVersion, fileType));
            }

            output.Attribute("sourceFile", sourceFile, false);
            output.CloseElement("fileOffset", fileOffset);
             
            return (output.Output);
        }

        public override void ReadXml(Chilkat.Xml data)
        {
            base.ReadXml(data); 
            int attCount = xmlNode.NumAttributes;
            string attName;
            string attValue;
            // Unknown attributes are ignored here and "sde" names are not skipped. A name
            // attribute replaces the name the constructor set, and fileOffset must be integer text
            // that int.Parse accepts.
            for (int i = 0; i < attCount; i++)
            {
                attName = xmlNode.GetAttributeName(i);
                attValue = xmlNode.GetAttributeValue(i);
                switch (attName)
                {
                    case ("name"):
                        name = attValue;
                        break;
                    case ("sourceFile"):
                        sourceFile = attValue;
                        break;
                    case ("fileOffset"):
                        fileOffset = int.Parse(attValue);
                        break;
                    default:
                        break;
                }
            }
        }
        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);

            // Name            Offset
            // -----           ------
            // mdlType
            // offset
            // mdlLength
            // RIFF
            // MDL9
            // BBOX
            // x-min
            // z-min
            // y-min
            // x-max
            // z-max
            // y-max
            // MDLH
            // byte unknown
            // byte unknown
            // byte unknown
            // byte unknown
            // cam1x
            // cam1y
            // cam1z
            // cam2x
            // cam2y
            // cam2z
            // empty
            // empty
            // TEXT
            // Text length
            // strCount
            // strCount1
            // strLength
            // texture1[]
            // textureN[]]

            addOffset("name",    0, DataType.Guid); 
            addOffset("offset",  16, DataType.DWord); 
            addOffset("mdlLength",20, DataType.DWord); 

            // getSections must run before any read method, because every read method starts from
            // the pointers it sets.
            getSections(rawdata);
  
            // The type tag is the 4 bytes right after riffPointer, which puts it at byte 8.
            pointer = riffPointer + 4;
            mMDLType = FSConvert.ConvertBitString(BitConverter.ToString(rawdata, pointer, 4), false);

            // MDL9 and MDLX are decoded; any other tag leaves the model with only the header
            // offsets recorded.
            switch (mMDLType)
            {
                case ("MDL9"):
                    mdlType = "FS9";
                    // readMDLH only moves the cursor, and readBBOX and readTEXT each reset it, so
                    // the order of these calls does not change the values read.
                    readMDLH(rawdata);
                    readBBOX(rawdata);
                    readTEXT(rawdata);
                    break;

                case ("MDLX"):
                    mdlType = "FSX";
                    // MDLX models take their name from the MDLN section, which replaces the
                    // constructor's name.
                    readNameX(rawdata);
                    readBBOX(rawdata);
                    readTEXTX(rawdata);
                   break;
                    
                default:
                    break; 
            }
        }
        private void getSections(byte[] data)
        {
            // Each byte becomes two hex digits plus a hyphen, so byte k starts at 1-based
            // character 3k+1. Dividing InStr's result by 3 gives k back, and + 4 skips the tag. A
            // tag at byte 40 is found at character 121, which gives 40 + 4 = 44. Only the first
            // match counts, and a missing tag makes InStr return 0, so that pointer becomes 4.
            string strData = BitConverter.ToString(data);  
            riffPointer = 4; // 4 (RIFF header) / 12 (no offset header)
            isftPointer = Strings.InStr(strData, "49-53-46-54-", Microsoft.VisualBasic.CompareMethod.Binary)  / 3  + 4;      
            bboxPointer = Strings.InStr(strData, "42-42-4F-58-", Microsoft.VisualBasic.CompareMethod.Binary) / 3 + 4;
            mdlhPointer = Strings.InStr(strData, "4D-44-4C-48-", Microsoft.VisualBasic.CompareMethod.Binary) / 3 + 4;
            textPointer = Strings.InStr(strData, "54-45-58-54-", Microsoft.VisualBasic.CompareMethod.Binary) / 3 + 4;
            namePointer = Strings.InStr(strData, "4D-44-4C-4E-", Microsoft.VisualBasic.CompareMethod.Binary) / 3 + 4;
        }
        private void readMDLH(byte[] rawdata)
        {
            // Only moves the cursor 16 bytes past the MDLH tag; nothing from that section is
            // stored.
            pointer = mdlhPointer + 16;
        }
        private void readISFT(byte[] rawdata)
        {
            pointer = isftPointer + 0;
            int size = BitConverter.ToInt32(rawdata, pointer);
            pointer = pointer + 4;
            makeMDLVersion = FSConvert.ConvertBitString(BitConverter.ToString(rawdata, pointer, size), false);
        }
        private void readBBOX(byte[] rawdata)
        {
            // The values start 4 bytes past the end of the tag, as six floats in x, z, y order:
            // first the minimum corner, then the maximum.
            pointer = bboxPointer + 4;
            x_min = BitConverter.ToSingle(rawdata, pointer);
            z_min = BitConverter.ToSingle(rawdata, pointer + 4);
            y_min = BitConverter.ToSingle(rawdata, pointer + 8);
            x_max = BitConverter.ToSingle(rawdata, pointer + 12);
            z_max = BitConverter.ToSingle(rawdata, pointer + 16);
            y_max = BitConverter.ToSingle(rawdata, pointer + 20);

            // Sizes are extents: x_min -5 and x_max 5 give xSize 10, which is exposed as Length,
            // while ySize is exposed as Width and zSize as Height.
            xSize = x_max - x_min;
            zSize = z_max - z_min;
            ySize = y_max - y_min;	
        }
        private void readTEXT(byte[] rawdata)
        {
            string texLine;
            pointer = textPointer;

            // $TEXT 54-45-58-54
            // pointer + 4 = Text-length (-8)
            // pointer + 8 = Texture Count 1 (one BMP per line in format 01.BMP)
            // pointer + 12 = Texture Count 2
            // pointer + 14 = ?
            // pointer + 20 = Text Start

            textLength = BitConverter.ToInt32(rawdata, pointer);
            pointer = pointer + 4;

            // A 16-bit marker follows the length. The texture table is parsed only when the marker
            // equals 183; otherwise textureList keeps whatever it held before.
            int texCheck = BitConverter.ToInt16(rawdata, pointer);
            pointer = pointer + 2;


            if (texCheck == 183)
            {
                int texCount2 = BitConverter.ToInt16(rawdata, pointer);
                textureList = new string[texCount2];
                pointer = pointer + 2;
                // The next 4 bytes are read into texCheck and then overwritten, because texCheck
                // is reused as the loop counter.
                texCheck = BitConverter.ToInt32(rawdata, pointer);
                pointer = pointer + 4; //scan this buffer for c3

                for (texCheck = 1; texCheck <= texCount2; texCheck++)
                {
                    // Each entry takes 80 bytes: 16 are skipped, then a 64-byte name is read.
                    // Field 1 of that name, split on ".", gets ".BMP" appended and is lowercased.
                    pointer = pointer + 16;
                    texLine = FSConvert.ConvertBitString(BitConverter.ToString(rawdata, pointer, 64), false);
                    textureList[texCheck-1] = (General.Common.NthField(texLine, ".", 1) + ".BMP").ToLower();
                    pointer = pointer + 64;
                }
            }
        }
        private void readTEXTX(byte[] rawdata)
        {
            // textPointer is 4 only when getSections found no TEXT tag, in which case the model
            // keeps no textures.
            if (textPointer == 4)
                return;

            // $TEXT offset keeper
            // 00 04 xx size
            // 00 00  
            // 5C 00 00 A0
            // 00 00 00 10
            // 04 02 00 00 
            // C0 200 A0 FF
            // REP once for each texture
            // 46 53 78 5C FSx\props\lights\bulbs

            // Block
            try
            {
                pointer = textPointer;
                // The 32-bit value at the cursor divided by 64 gives the number of fixed 64-byte
                // names. A value of 256 gives 4 entries, read back to back starting 4 bytes later.
                int texCount2     = BitConverter.ToInt32(rawdata, pointer) / 64;
                textureList = new string[texCount2];
                pointer += 4;
                string texLine;
                for (int i = 1; i  <= texCount2; i++)
                {
                    texLine = FSConvert.ConvertBitString(BitConverter.ToString(rawdata, pointer, 64), false);
                    // Each name keeps field 1 of its text split on ".", with ".DDS" appended, and
                    // is lowercased.
                    textureList[i-1] = (General.Common.NthField(texLine, ".", 1) + ".DDS").ToLower();
                    pointer += 64;
                }
            }
            catch (Exception errMsg)
            {
                // The rethrow carries only the message, so callers get a plain Exception without
                // the original type or stack trace.
                throw (new Exception(errMsg.Message));
            }

        }
        private void readNameX(byte[] rawdata)
        {
            pointer = namePointer;
            // One byte fewer than the stored size is decoded into the name.
            int size = BitConverter.ToInt32(rawdata, pointer)-1;
            pointer = pointer + 4;
            name = FSConvert.ConvertBitString(BitConverter.ToString(rawdata, pointer, size), false);
        }
        private string getTextures()
        {
            string output = string.Empty;

            if ((textureList != null) && (textureList.Length > 0))
            {
                foreach (string s in textureList)
                {
                    output = output + s + " ";
                }
            }
            return (output);
        }

        #region Properties
        public string SourceFile
        {
            get { return(sourceFile); }
            set { sourceFile = value; }
        }
        public int FileOffset
        {
            get { return (fileOffset); }
            set { fileOffset = value; }
        }
        [Category("Description")]
        [ReadOnly(true)]
        public Guid Guid
        {
            get { return (guid); }
            // Setting Guid also overwrites sourceFile with the GUID text, which Code then writes
            // as sourceFile.
            set { guid = value; sourceFile = guid.ToString();}
        }
        [Category("Dimensions")]
        public float Length
        {
            get {return xSize;}
            set { xSize = value; }
        }
        [Category("Dimensions")]
        public float Width
        {
            get {return ySize;}
            set { ySize = value; }
        }
        [Category("Dimensions")]
        public float Height
        {
            get {return zSize;}
            set { zSize = value; }
        }
        [Category("Textures")]
        [Browsable(false)]
        public string[] TextureList
        {
            // Read-only, and null when no texture table has been decoded.
            get { return (textureList); }
        }
        #endregion
    }
}
