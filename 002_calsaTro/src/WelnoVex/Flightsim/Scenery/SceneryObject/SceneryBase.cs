using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using WelnoVex.General;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    #region Base

    /// <summary>
    /// Ordering by CompareTo(object) uses the name, which is what List.Sort relies on when the tree
    /// order is applied.
    /// </summary>
    public class SceneryBase : IComparable, IDisposable
    {
        #region Variables

        protected string comment = string.Empty;
        protected byte[] b;
        protected string name;
        protected SceneryObjectType type;
        protected SceneryBase parent;
        /// <summary>
        /// Child types that may be created under this object, filled by loadChildren overrides and
        /// filtered by version in Children.
        /// </summary>
        protected List<FSObjectMetaData> children = new List<FSObjectMetaData>();
        protected int recordSize;
        protected FSCompiler compiler;
        protected int bglID;
        protected double heading;
        protected int offset;
        /// <summary>
        /// Named field descriptions of the record, keyed by field name, so each name can be added
        /// only once.
        /// </summary>
        protected Dictionary<string, FSBglProperty> offsets = new Dictionary<string, FSBglProperty>();
        protected List<SceneryBase> items = new List<SceneryBase>();
        protected FSBoundingBox boundingBox;
        protected Chilkat.Xml xmlNode = new Chilkat.Xml();
        protected string treeOrder = string.Empty;
        protected bool canCompile = false;
        /// <summary>
        /// A new Guid for every instance, unless ReadXml finds an sdeInstance attribute, in which
        /// case it is replaced so the identity survives a save and load.
        /// </summary>
        protected Guid instanceID = Guid.NewGuid();
        protected FSAltitude altitude = new FSAltitude();
        protected FSLatitude latitude = new FSLatitude();
        protected FSLongitude longitude = new FSLongitude();
        /// <summary>
        /// Only when this is true does the Tree getter reorder items by treeOrder.
        /// </summary>
        protected bool isSortable = false;

        #endregion

        #region Events

        private EventHandler<SceneryObjectChangedEventArgs> _sceneryObjectChanged;

        /// <summary>
        /// Synchronized accessors lock on the instance, so handlers can be added and removed from
        /// several threads without losing updates.
        /// </summary>
        public event EventHandler<SceneryObjectChangedEventArgs> SceneryObjectChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _sceneryObjectChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _sceneryObjectChanged -= value;
            }
        }

        private EventHandler<SceneryObjectErrorArgs> _sceneryObjectError;


        public event EventHandler<SceneryObjectErrorArgs> SceneryObjectError
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _sceneryObjectError += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _sceneryObjectError -= value;
            }
        }

        #endregion

        #region New

        /// <summary>
        /// Falls back to the type's text for a null or empty name, so type must already be set when
        /// this runs.
        /// </summary>
        protected void Constructor(string objectName)
        {
            if (!string.IsNullOrEmpty(objectName))
                name = objectName;
            else
                name = type.ToString();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Raising the event does nothing when no handler is attached.
        /// </summary>
        public virtual void OnObjectChange(ObjectChangedType changeType)
        {
            SceneryObjectChangedEventArgs scArgs = new SceneryObjectChangedEventArgs();
            scArgs.ChangeType = changeType;
            if(_sceneryObjectChanged!= null) _sceneryObjectChanged(this, scArgs);
        }

        public virtual void OnSceneryObjectError(string message, Exception ex)
        {
            SceneryObjectErrorArgs scArgs = new SceneryObjectErrorArgs();
            scArgs.Message = message;
            scArgs.Ex = ex;
            if (_sceneryObjectError!= null)_sceneryObjectError(this, scArgs );
        }

        /// <summary>
        /// The factory picks the class from the type string and gets an empty byte array, so the
        /// new child is blank and not decoded. Its offset is 0.
        /// </summary>
        public virtual SceneryBase AddItem(string type)
        {
            SceneryBase newItem = ObjectFactory.New(type, type, ByteArray.Empty, 0, this);
            items.Add(newItem);
            return newItem;
        }

        /// <summary>
        /// The lookup uses the list's equality, which is reference equality unless a subclass
        /// overrides Equals. Only the first match is removed, and the method returns false when the
        /// item is absent.
        /// </summary>
        public virtual bool RemoveItem(SceneryBase item)
        {
            bool isRemoved = false;
            if (items.Contains(item))
            {
                items.Remove(item);
                isRemoved = true;
            }
            return isRemoved;
        }

        public virtual void ChangeItem(Guid instance)
        {
            
        }

        public virtual string DisplayText(PrintTextType textType)
        {
            switch (textType)
            {
                case PrintTextType.Bgl:
                    return printBglFormat();
                case PrintTextType.Raw:
                    return printRawData().ToString();
                case PrintTextType.XML:
                    // XML and SDE text is always generated for FSX, whatever version the object
                    // came from, and formatted with an indent of 3.
                    return new XMLFormat().Format(Code(FSVersion.FSX, FileType.XML), 3);
                case PrintTextType.SDE:
                    return new XMLFormat().Format(Code(FSVersion.FSX, FileType.SDE), 3);                    
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Stores the location in the base fields only, with altitude taken as meters. Nothing is
        /// raised through OnObjectChange.
        /// </summary>
        public virtual void UpdateLocation(double lat, double lon, double alt, double head)
        {
            latitude.Decimal = lat;
            longitude.Decimal = lon;
            altitude.Meters = alt;
            heading = head;
        }

        /// <summary>
        /// Rebuilds items grouped by the comma-separated types in treeOrder, and sorted by name
        /// within each group. For example, with treeOrder "Vertex, Polygon" and items P2, V1, P1,
        /// the sort gives P1, P2, V1, and the rebuild gives V1, P1, P2.
        /// </summary>
        private void orderList()
        {
            List<SceneryBase> newOrder = new List<SceneryBase>();
            if (treeOrder.Length > 0)
            {
                if (items.Count > 0)
                {
                    string[] typeOrder = treeOrder.Split(',');
                    // Sorting first is what keeps each type group in name order, because the later
                    // scan preserves list order.
                    items.Sort();
                    foreach (string typeString in typeOrder)
                    {
                        foreach (SceneryBase swiss in items)
                        {
                            SceneryBase item = swiss;
                            if (typeString.Trim() == item.Type.ToString())
                                newOrder.Add(item);
                        }
                    }
                    // Items whose type matches no entry in treeOrder are left out of the rebuilt
                    // list. A type listed twice would add its items twice.
                    items.Clear();
                    foreach (SceneryBase item in newOrder)
                    {
                        items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Returns only the sde attributes. Subclasses place this inside their own element, and
        /// only for SDE output.
        /// </summary>
        public virtual string Code(FSVersion compileVersion, FileType fileType)
        {
            XmlCode _code = new XmlCode(false);

            // Only the name has ampersands escaped here.
            _code.Attribute("sdeName", name.Replace("&", "&amp;"), false);

            _code.Attribute("sdeComment", comment, true);

            _code.Attribute("sdeInstance", InstanceID.ToString(), false);

            return _code.Output;
        }

        public virtual void ReadXml(Chilkat.Xml data)
        {
            // The node is kept so that subclass ReadXml methods can read the remaining attributes
            // and children from it. Unknown attributes are ignored at this level.
            xmlNode = data;
            int numAttributes = xmlNode.NumAttributes;
            for (int i = 0; i < numAttributes; i++)
            {
                string name = xmlNode.GetAttributeName(i);
                string value = xmlNode.GetAttributeValue(i);
                switch (name)
                {
                    case "sdeName":
                        this.name = value;
                        break;
                    case "sdeComment":
                        comment = value;
                        break;
                    case "sdeInstance":
                        // A value that is not a valid Guid string makes the Guid constructor throw
                        // a FormatException.
                        instanceID = new Guid(value);
                        break;
                    default:
                        break;
                }
            }

        }

        public virtual ObjectDraw Draw() 
        {
            ObjectDraw drawObject = new ObjectDraw();
            return drawObject;
        }

        public virtual void Decompile(byte[] rawdata)
        {
            baseDecompiles(rawdata);
        }

        /// <summary>
        /// The extra parameter is not used by this base version.
        /// </summary>
        public virtual void Decompile(byte[] rawdata, string param)
        {
            baseDecompiles(rawdata);
        }
        public virtual void Decompile(byte[] rawdata, double param)
        {
            baseDecompiles(rawdata);
        }
        public virtual void Decompile(byte[] rawdata, int param)
        {
            baseDecompiles(rawdata);
        }

        private void baseDecompiles(byte[] rawdata)
        {
            b = rawdata;
            // Needs at least two bytes. The ID is the first 16-bit value, and the record size is
            // simply the array length.
            bglID = BitConverter.ToInt16(rawdata, 0);
            recordSize = rawdata.Length;
        }

        public override string ToString()
        {
            return type + ": " + name;
        }

        #endregion 

        #region Private and Protected Methods

        protected virtual void loadChildren()
        {
        }

        protected void addOffset(string name, int offset, DataType dataType)
        {
            FSBglProperty newoffset = new FSBglProperty(name, offset, dataType, b, -1, -1);
            offsets.Add(name, newoffset);
        }

        protected void addOffset(string name, int offset, DataType dataType, int startBit, int endBit)
        {
            FSBglProperty newoffset = new FSBglProperty(name, offset, dataType, b, startBit, endBit);
            offsets.Add(name, newoffset);
        }

        /// <summary>
        /// For strings, the bytes are passed in directly instead of taken from b.
        /// </summary>
        protected void addOffset(string name, int offset, DataType dataType, byte[] rawdata)
        {
            if (dataType != DataType.String)
                throw new Exception("Only Use For Strings");
            FSBglProperty newoffset = new FSBglProperty(name,offset,dataType,rawdata);
            offsets.Add(name, newoffset);
        }

        /// <summary>
        /// Builds a fixed-width table with one row per addOffset entry: name padded to 21, offset
        /// as three digits (6 gives "006   "), data type padded to 12, the bit range or blanks, and
        /// then the field's bytes in hex.
        /// </summary>
        protected virtual string printBglFormat()
        {
            StringBuilder bglString = new StringBuilder();

            // Header
            bglString.Append(string.Format("{0}Ofs   {1}Bits  | Data{2}======================================================{2}",FSFormat.Pad("Name",21," "), FSFormat.Pad("DataType",12," "),Environment.NewLine ));

            //Data
            foreach (KeyValuePair<string,FSBglProperty> kvp in offsets)
            {
                FSBglProperty offset = kvp.Value;
                string ofs = "      ";
                // Only packed fields have a bit range. Whole fields print six spaces so the
                // columns stay aligned.
                if (offset.StartBit != -1)
                {
                    ofs = offset.StartBit.ToString("00 ") + offset.EndBit.ToString("00 ");
                }
                StringBuilder rawData = new StringBuilder("| ");
                string[] hexChars = BitConverter.ToString(offset.RawData).Split('-');
                int rawHexCount = 4;
                int rawHexLength = hexChars.Length;
                // Hex bytes are wrapped four per line, with continuation lines indented under the
                // "| " column. Six bytes give "01 02 03 04" and then "05 06". The x < rawHexLength
                // check stops an empty trailing line when the count is an exact multiple of four.
                for (int x = 1; x <= rawHexLength; x++)
                {
                    rawData.Append(string.Format("{0} ", hexChars[x - 1]));
                    if (x % rawHexCount == 0 && x < rawHexLength)
                    {
                        rawData.Append(Environment.NewLine + "                                             | ");
                    }
                }

                // The format string "000   " pads the offset to three digits and adds three
                // literal spaces.
                bglString.Append(string.Format("{0}{1:000   }{2}{3}{4}{5}",
                                                                            FSFormat.Pad(offset.Name,21," "),
                                                                            offset.Offset,
                                                                            FSFormat.Pad(offset.DataType.ToString(),12," "),
                                                                            ofs,
                                                                            rawData,
                                                                            Environment.NewLine));
            }

            return bglString.ToString();
        }

        /// <summary>
        /// Returns the allowed child type names for a version as a comma-separated string, for
        /// example "Vertex", or an empty string when none qualify.
        /// </summary>
        public string Children(FSVersion compileVersion)
        {
            StringBuilder object_list = new StringBuilder();
            foreach (FSObjectMetaData child in children )
            {
                // The metadata's MinimumVersion is compared against the FSVersion value cast to
                // int.
                if (child.MinimumVersion <= (int)compileVersion)
                {
                    object_list.Append(child.Type.ToString() + ",");
                }
            }
            string result = object_list.ToString();
            // Drops the trailing comma left by the loop.
            if(result.Length >0)
            {
                result  = result.Substring(0,result.Length-1);
            }
            return result;
        }

        public List<SceneryBase> List(string thisType)
        {
            return list(thisType);
        }
        public List<SceneryBase> List(SceneryObjectType thisType)
        {
            return list(thisType.ToString());
        }

        [Browsable(false)]
        public List<SceneryBase> ListAll
        {
            get 
            {
                return items;
            }
        }

        /// <summary>
        /// Matches by the type's text against direct children only, with no recursion, and returns
        /// a new list. Changing the result does not change items, unlike ListAll.
        /// </summary>
        private List<SceneryBase> list(string thisType)
        {
            List<SceneryBase> newlist = new List<SceneryBase>();
            foreach (SceneryBase so in items)
            {
                if (so.Type.ToString() == thisType)
                {
                    newlist.Add(so);
                }
            }
            return newlist;
        }

        /// <summary>
        /// Prints this record's offset, size and name, then one indented line per direct child,
        /// then a 16-byte-per-line hex dump of b, or "Null Record" when there are no bytes.
        /// </summary>
        protected virtual StringBuilder printRawData()
        {
            StringBuilder bglData = new StringBuilder();
            bglData.Append(string.Format("{0}{1}  {2}{3}", FSFormat.Pad(offset, -10, " "), FSFormat.Pad(this.recordSize, -7, " "), name, Environment.NewLine));
            foreach (SceneryBase so in items)
            {
                bglData.Append(string.Format("   {0}{1}  {2}{3}", FSFormat.Pad(so.Offset, -10, " "), FSFormat.Pad(so.RecordSize, -7, " "), so.Name, Environment.NewLine));
            }
            bglData.Append(string.Format("-------------------------{0}", Environment.NewLine));
            if (b != null)
            {
                HexFormat hexdata = new HexFormat(b);
                bglData.Append(hexdata.SimpleFormat(16));
            }
            else
            {
                bglData.Append("Null Record");
            }
            return bglData;
        }

        #endregion

        #region IDisposable Members

        // Track whether Dispose has been called.
        protected bool disposed = false;

        public void Dispose()
        {
            dispose(true);
            // Call SuppressFinalize in case a subclass
            // implements a finalizer.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the whole subtree by disposing each child and then dropping the references.
        /// Afterwards items is null, so members that walk items, such as Tree, List or Code in
        /// subclasses, throw a NullReferenceException.
        /// </summary>
        protected virtual void dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // If disposing equals true, dispose all managed resources.
                if (disposing)
                {
                    b = null;

                    // Each child's own disposed flag keeps a second pass from repeating work below
                    // it.
                    foreach (SceneryBase item in Items)
                        item.Dispose();
                    items = null;
                    parent = null;
                }
            }
            disposed = true;
        }
        #endregion

        #region IComparable Members

        /// <summary>
        /// The cast throws InvalidCastException for objects that are not SceneryBase. The
        /// comparison uses string.Compare on names, which is culture-sensitive.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            SceneryBase sceneryObj = (SceneryBase)obj;
            int compareResult = string.Compare(name, sceneryObj.Name);
            return compareResult;              
            
        }

        /// <summary>
        /// Offset compares file positions numerically, and every other comparison type falls back
        /// to the name.
        /// </summary>
        public virtual int CompareTo(SceneryBase obj, SceneryObjectComparer.ComparisonType compareType)
        {
            switch (compareType)
            {
                case SceneryObjectComparer.ComparisonType.Offset:
                    return Offset.CompareTo(obj.Offset);
                case SceneryObjectComparer.ComparisonType.Alpha:
                    return name.CompareTo(obj.Name);
                default:
                    return name.CompareTo(obj.Name);
            }
        }

        #endregion

        #region Properties

        [Browsable(false)]
        public string TreeOrder
        {
            get { return treeOrder; }
            set { treeOrder = value; }
        }

        [Browsable(false)]
        public FSBoundingBox BoundingBox
        {
            get { return boundingBox; }
            set { boundingBox = value; }
        }

       

        [Browsable(false)]
        [Category("Object")]
        public bool CanCompile
        {
            get { return canCompile ; }
        }

        [Browsable(false)]
        public Chilkat.Xml XmlNode 
        {
            get { return xmlNode; }
            set { xmlNode = value; }
        }

        [Browsable(false)]
        public TreeNode Tree
        {
            get
            {
                // A new TreeNode hierarchy is built on every read, with each node's Tag pointing
                // back to its scenery object.
                TreeNode thisNode = new TreeNode(name);
                thisNode.Tag = this;

                if (items.Count > 0)
                {
                    // Reading Tree can reorder the items list itself as a side effect when sorting
                    // is on.
                    if (isSortable)
                        orderList();
                    foreach (SceneryBase item in items)
                        thisNode.Nodes.Add(item.Tree);
                }
                return thisNode;
            }
        }

        /// <summary>
        /// This is the live list, and the setter replaces it completely, so code holding the old
        /// list no longer sees changes.
        /// </summary>
        [Browsable(false)]
        public List<SceneryBase> Items
        {
            get { return items; }
            set { items = value; }
        }

        /// <summary>
        /// The Guid is exposed as a string for the property grid, which is the same form written to
        /// sdeInstance.
        /// </summary>
        [Category("Object")]
        public string InstanceID
        {
            get { return instanceID.ToString(); }
        }

        [Description("Name of Object")]
        [Category("Object")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [Description("Free Text comment for this Object")]
        [Category("Object")]
        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }

        [Description("Type of Object")]
        [ReadOnly(true)]
        [Category("Object")]
        public SceneryObjectType Type
        {
            get { return type; }
            set { type = value; }
        }

        [Category("Debug")]
        [Browsable(false)]
        public int BglID
        {
            get { return bglID; }
        }

        [Category("Object")]
        [Description("Compiler used for this object")]
        public FSCompiler Compiler
        {
            get { return compiler; }
        }

         [Browsable(true)]
         [Description("Physical size of the object record in the bgl file")]
         [Category("Debug")]
         [ReadOnly(true)]
        public int RecordSize
        {
            get { return recordSize; }
            set { recordSize = value; }
        }

        [Category("Debug")]
        [ReadOnly(true)]
        public int Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        [Browsable(false)]
        public byte[] RawData
        {
            get { return b; }
            set { b = value; }
        }

        [Browsable(false)]
        public List<FSObjectMetaData> ChildTypes
        {
            get { return children; }
        }

        [Browsable(false)]
        public SceneryBase Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        [Category("Object")]
        public string ParentName
        {
            // A root object with no parent shows an empty parent name.
            get { return parent == null ? string.Empty : parent.Name; }
        }

        #endregion
    }

    #endregion
}
