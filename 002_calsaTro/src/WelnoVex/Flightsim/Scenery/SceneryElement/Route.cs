using System;
using System.ComponentModel;
using WelnoVex.Flightsim;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryElement
{
    /// <summary>
    /// Compiled by BglComp
    /// </summary>
    public class Route : SceneryBase
    {
        //------------ variables ----------------

        String					routeName;
		RouteType				routeType           = RouteType.UNKNOWN;

        /// <summary>
        /// Next-waypoint link. FSRegion turns its integer into text through ID, and a region of 0
        /// reads as an empty string.
        /// </summary>
        RouteNextPrevType       nextType            = RouteNextPrevType.UNNAMED;
        FSIdent					nextIdent           = new FSIdent(false);
        FSRegion                nextRegion          = new FSRegion();
        FSIdent					nextAirportIdent    = new FSIdent(false);
        FSAltitude				nextAltMinimum      = new FSAltitude();

        /// <summary>
        /// Previous-waypoint link, built the same way as the next group; in the binary record it
        /// sits twelve bytes after it.
        /// </summary>
        RouteNextPrevType       prevType            = RouteNextPrevType.UNNAMED;
        FSIdent					prevIdent           = new FSIdent(false);
        FSRegion                prevRegion          = new FSRegion();
        FSIdent					prevAirportIdent    = new FSIdent(false);
        FSAltitude				prevAltMinimum      = new FSAltitude();

		//------------ Properties ----------------

        //Previous


        [Category("Wpt Previous")]
        public Double PrevAltMinimum
        {
            get{ return prevAltMinimum.Value; }
            set { prevAltMinimum.Value = value; }
        }
        
        [Category("Wpt Previous")]
        public String PrevAirportIdent
        {
            get { return prevAirportIdent.ID; }
            set { prevAirportIdent.ID = value; }
        }
        
        [Category("Wpt Previous")]
        public String PrevRegion
        {
            get { return prevRegion.ID; }
            set { prevRegion.ID = value; }
        }

        [Category("Wpt Previous")]
        public String PrevIdent
        {
            get { return prevIdent.ID; }
            set { prevIdent.ID = value; }
        }

        [Category("Wpt Previous")]
        public RouteNextPrevType PrevType
        {
            get { return prevType; }
            set { prevType = value; }
        }

        //Next

        [Category("Wpt Next")]
        public Double NextAltMinimum
        {
            get { return nextAltMinimum.Value; }
            set { nextAltMinimum.Value = value; }
        }
        
        [Category("Wpt Next")]
        public String NextAirportIdent
        {
            get { return nextAirportIdent.ID; }
            set { nextAirportIdent.ID = value; }
        }
        
        [Category("Wpt Next")]
        public String NextRegion
        {
            get { return nextRegion.ID; }
            set { nextRegion.ID = value; }
        }
        
        [Category("Wpt Next")]
        public String NextIdent
        {
            get { return nextIdent.ID; }
            set { nextIdent.ID = value; }
        }

        [Category("Wpt Next")]
        public RouteNextPrevType NextType
        {
            get { return nextType; }
            set { nextType = value; }
        }

        [Category("Description")]
        public RouteType RouteType
        {
            get { return routeType; }
            set { routeType = value; }
        }

        [Category("Description")]
        public String RouteName
        {
            get { return routeName; }
            set { routeName = value.ToUpper(); }
        }

        /// <summary>
        /// rawdata starts at the route type byte; a full decode reads 33 bytes, 0 through 32, and a
        /// record of one byte or less is left undecoded.
        /// </summary>
        public Route(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            constructor(objectName);

            if(rawdata.Length > 1)
                Decompile(rawdata);
        }
        
        public Route(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
        {
            this.parent     = parent;
            constructor(objectName);
            
            ReadXml(xmlNode);
        }

        /// <summary>
        /// Shared by both constructors: sets the object type, runs the base setup and selects
        /// BglComp.
        /// </summary>
        private void constructor(string objectName)
        {
            type = SceneryObjectType.Route;
            Constructor(objectName);
            compiler = Scenery.SceneryFile.FSCompiler.BGLComp;
        }

        /// <summary>
        /// Writes routeType and name as attributes, then up to two child elements, then the closing
        /// Route tag.
        /// </summary>
        public override string Code(Enumerations.FSVersion compileVersion, Scenery.SceneryFile.FileType fileType)
        {
            WelnoVex.Flightsim.Common.XmlCode rtn   = new WelnoVex.Flightsim.Common.XmlCode(false);
         
            //opening tag
            rtn.OpenElement("Route");
            // Base-class output is included only for SDE files.
            if(fileType == Scenery.SceneryFile.FileType.SDE)
                rtn.Include(base.Code(compileVersion,fileType));

            //attributes
            rtn.Attribute("routeType", routeType.ToString(),false);
            // CloseAttribute ends the attribute list but leaves Route open for the children
            // written below.
            rtn.CloseAttribute("name", routeName);

            //children
            if((prevRegion.ID != String.Empty) && (prevIdent.ID != String.Empty))
            {
                // Reached only when both region and ident are non-empty. A region of 0 decodes to
                // an empty string, so a link with no region is not written.
                rtn.OpenElement("Previous");
                rtn.Attribute("waypointType",prevType.ToString(),false);
                rtn.Attribute("waypointRegion",prevRegion.ID,false);
                rtn.Attribute("waypointIdent",prevIdent.ID,false);
                // altitudeMinimum is the last attribute because CloseElement ends the child;
                // ReadXml reads it back through the Xml setter of the same FSAltitude.
                rtn.CloseElement("altitudeMinimum",prevAltMinimum.Value,prevAltMinimum.Format);
            }
            if((nextRegion.ID != String.Empty) && (nextIdent.ID != String.Empty))
            {
                rtn.OpenElement("Next");
                rtn.Attribute("waypointType",nextType.ToString(),false);
                rtn.Attribute("waypointRegion",nextRegion.ID,false);
                rtn.Attribute("waypointIdent",nextIdent.ID,false);
                rtn.CloseElement("altitudeMinimum",nextAltMinimum.Value,nextAltMinimum.Format);
            }
            rtn.CloseElement("Route");
            return rtn.Output;
        }
        
        public override ObjectDraw Draw()
        {
            return base.Draw();
        }
        
        /// <summary>
        /// Record layout: byte 0 is the route type and bytes 1 to 8 are the name. Each waypoint
        /// link then has two packed 32-bit words and a float, at 9, 13 and 17 for next and at 21,
        /// 25 and 29 for previous. Each addOffset records one field's position, type and, for
        /// packed words, its bit bounds.
        /// </summary>
        public override void Decompile(byte[] rawdata)
        {
            base.Decompile(rawdata);

            addOffset("routeType"        ,  0     , DataType.Byte);
            addOffset("routeName"        ,  1     , DataType.String, Common.ByteArray.Get(rawdata,1,8));
            // The word at 9 is unpacked with bit bounds 0–2 for the waypoint type and 5–31 for the
            // ident. The word at 13 uses 0–10 for the region and 11–31 for the airport ident.
            addOffset("nextType"        ,   9     , DataType.PackedDWord,  0              , 2);
            addOffset("nextIdent"       ,   9     , DataType.PackedDWord,  5              , 31);
            addOffset("nextRegion"      ,   13    , DataType.PackedDWord,  0              , 10);
            addOffset("nextAirportIdent",   13    , DataType.PackedDWord,  11             , 31);
            addOffset("nextAltitudeMin" ,   17    , DataType.Float);
            addOffset("prevType"        ,   21    , DataType.PackedDWord,  0              , 2);
            addOffset("prevIdent"       ,   21    , DataType.PackedDWord,  5              , 31);
            addOffset("prevRegion"      ,   25    , DataType.PackedDWord,  0              , 10);
            addOffset("prevAirportIdent",   25    , DataType.PackedDWord,  11             , 31);
            addOffset("prevAltitudeMin" ,   29    , DataType.Float);
            
            // The byte is cast straight to RouteType, so a value that matches no member still
            // gives an enum value without error.
            routeType        = (RouteType)rawdata[0];
            // BitConverter.ToString turns the eight name bytes into hex pairs joined by hyphens,
            // which is the form passed to FSConvert.ConvertBitString here.
            routeName        = FSConvert.ConvertBitString(BitConverter.ToString(rawdata,1,8),true);
            // The display name comes from the decoded name; for example, V23 gives Route V23.
            name             = "Route " + routeName;
		
            // This local offset holds each packed word in turn and hides the field of the same
            // name, so the record position stored by the constructor is not touched.
            UInt32 offset      = BitConverter.ToUInt32(rawdata,9);
            nextType           = (RouteNextPrevType)WelnoVex.General.BitMath.Unpack(offset, 0, 2);
            nextIdent.Bgl      = WelnoVex.General.BitMath.Unpack(offset, 5, 31);
            offset             = BitConverter.ToUInt32(rawdata,13);
            nextRegion.Bgl     = (Int32)WelnoVex.General.BitMath.Unpack(offset, 0, 10);
            nextAirportIdent.Bgl   = WelnoVex.General.BitMath.Unpack(offset, 11, 31);
            // The minimum altitude is a 4-byte float taken as meters.
            nextAltMinimum.Meters  = BitConverter.ToSingle(rawdata, 17);

            offset          = BitConverter.ToUInt32(rawdata,21);
            prevType        = (RouteNextPrevType)WelnoVex.General.BitMath.Unpack(offset, 0, 2);
            prevIdent.Bgl   = WelnoVex.General.BitMath.Unpack(offset, 5, 31);
            offset          = BitConverter.ToUInt32(rawdata,25);
            prevRegion.Bgl  = (Int32)WelnoVex.General.BitMath.Unpack(offset, 0, 10);
            prevAirportIdent.Bgl   = WelnoVex.General.BitMath.Unpack(offset, 11, 31);
            prevAltMinimum.Meters  = BitConverter.ToSingle(rawdata, 29);
        }
        
        /// <summary>
        /// Reads the Route element's own attributes first, then its children. An attribute or child
        /// it does not know throws, so malformed input stops the load instead of being skipped.
        /// </summary>
        public override void ReadXml(Chilkat.Xml data)
        {
            base.ReadXml(data);

            // Reset for each child; a tag that matches no case leaves it false and triggers the
            // exception after the switch.
            bool found;          
            
            //attributes
            int i          = xmlNode.NumAttributes;
            string tag, value;

            for(int a = 0 ; a < i ; a++)
            {
                tag      = xmlNode.GetAttributeName(a);
            
                // Only the Route element's own attributes are checked for the sde prefix; child
                // attributes are not.
                if(tag.Substring(0,3) == "sde" ) continue;
            
                value    = xmlNode.GetAttributeValue(a);
                switch(tag)
                {
                    // Enum.Parse takes a member name and throws if the text matches none.
                    case "routeType"	: routeType    = (RouteType)Enum.Parse(typeof(RouteType), value);    break;
                    case "name"         : routeName    = value;    break;
                    default:
                        throw new Exception("Unknown attribute " + tag + " found");
                 }
            }
            //children

            i                       = xmlNode.NumChildren;

            // Children are read in document order, so a second Previous or Next overwrites the
            // values taken from the first.
            for(int c = 0 ; c < i ; c++)
            {
                Chilkat.Xml childNode   = xmlNode.GetChild(c);
                
                found                   = false;
                
                switch(childNode.Tag)
                {
                    // Accepts only waypointType, waypointIdent, altitudeMinimum and
                    // waypointRegion; any other attribute throws.
                    case "Previous":
                        int NumWaypoints        = childNode.NumAttributes;
                        for(int a = 0 ; a < NumWaypoints ; a++)
                        {
                            tag      = childNode.GetAttributeName(a);
                            value    = childNode.GetAttributeValue(a);
                            switch(tag)
                            {
                                case "waypointType"       : prevType        = (RouteNextPrevType)Enum.Parse(typeof(RouteNextPrevType), value);    break;
                                case "waypointIdent"      : prevIdent.ID    = value;    break;
                                case "altitudeMinimum"    : prevAltMinimum.Xml  = value;    break;
                                case "waypointRegion"     : prevRegion.ID   = value;    break;
                                default:
                                    throw new Exception("Unknown attribute " + tag + " found");
                            }
                        }
                        found = true;
                        break;
                    case "Next":
                        // NumWaypoints was declared in the Previous case and is reused here,
                        // because all cases of one switch share a scope.
                        NumWaypoints = childNode.NumAttributes;
                        for(int a = 0 ; a < NumWaypoints ; a++)
                        {
                            tag      = childNode.GetAttributeName(a);
                            value    = childNode.GetAttributeValue(a);
                            switch(tag)
                            {
                                case "waypointType"   :   nextType        = (RouteNextPrevType)Enum.Parse(typeof(RouteNextPrevType), value);    break;
                                case "waypointIdent"  :   nextIdent.ID    = value;    break;
                                case "altitudeMinimum":   nextAltMinimum.Xml  = value;    break;
                                case "waypointRegion" :   nextRegion.ID   = value;    break;
                                default:
                                    throw new Exception("Unknown attribute " + tag + " found");
                            }
                        }
                        found = true;
                        break;
                }
                // Reached for any child tag other than Previous or Next.
                if(!found)
                    throw new Exception("Unexpected Type: " + childNode.Tag + " Encountered");
            }
        }
    }//end Class
}
