/*
 * Turns a type name into a new scenery object by switching on an exact, case-sensitive string and
 * calling the matching class's constructor. One set of constructors decodes a binary record from
 * rawdata and offset; the other reads a Chilkat Xml node. The enum overload only converts its
 * argument to a name and forwards it to the binary string overload, so both binary entry points
 * share one switch. Several names share a class and differ only in the SceneryObjectType passed
 * in, as Vor and Ils do. The caller gets the object as SceneryBase, and a name with no matching
 * case throws.
 */
using System;


using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Scenery.SceneryElement;
using WelnoVex.Flightsim.Scenery.SceneryObject.AirportRecord;


namespace WelnoVex.Flightsim.Scenery.SceneryFile
{
    /// <summary>
    /// Has no fields, so calls are independent and can come in any order; each call builds and
    /// returns a new object.
    /// </summary>
    public static class ObjectFactory
    {

        // SceneryObjectType -> string version of the enum
        public static SceneryBase New(SceneryObjectType newType, string newName, Byte[] rawdata, int offset, SceneryBase parent)
        {
            // The enum name must match a case label below letter for letter. For example,
            // SceneryObjectType.Origin becomes "Origin" and reaches the Origin constructor, while
            // an enum value with no matching label falls to the default branch and throws. Only
            // the binary overload can be reached from an enum value; no enum overload takes an Xml
            // node.
            return New(newType.ToString(), newName, rawdata, offset, parent);
        }


        // Returns a new SceneryObject of type newType, with a name
        public static SceneryBase New(string newType, string newName, Byte[] rawdata, int offset, SceneryBase parent)
        {

            // An empty name is replaced by the type string, so a Runway created with "" is named
            // "Runway". newName must not be null, because its Length is read before anything else.
            if (newName.Length == 0)
                newName = newType;

            // A string switch compares exactly and is case-sensitive, so "runway" or "Runway "
            // matches no label and throws at the default branch.
            switch (newType)
            {


                #region Scenery.SceneryObject

                // The factory never reads rawdata or offset itself. Apart from RunwayMarkings and
                // RunwayLights below, it only forwards them with parent to the chosen constructor.
                case "Airport":
                    return new Airport(newName, rawdata, offset, parent);

                case "Vor":
                    // Vor and Ils (further down) share the Vor class and are told apart only by
                    // the SceneryObjectType argument, so that argument must stay in step with the
                    // label.
                    return new Vor(newName, SceneryObjectType.Vor, rawdata, offset, parent);

                case "Ndb":
                    return new Ndb(newName, rawdata, offset, parent);

                case "Marker":
                    return new Marker(newName, rawdata, offset, parent);

                case "Boundary":
                    return new Boundary(newName, rawdata, offset, parent);

                case "Waypoint":
                    return new Waypoint(newName, rawdata, offset, parent);

                case "Geopol":
                    return new Geopol(newName, rawdata, offset, parent);

                case "ExclusionRectangle":
                    return new ExclusionRectangle(newName, rawdata, offset, parent);

                case "ModelData":
                    // The label ModelData builds the Model class; it is the only case in this
                    // group whose label and class name differ.
                    return new Model(newName, rawdata, offset, parent);

                case "SceneryObject":
                    // SceneryObject is both a namespace imported above and a class inside it, so
                    // the class is named through its namespace. TowerObject further down builds
                    // this same class.
                    return new SceneryObject.SceneryObject(newName, rawdata, offset, parent);

                case "BiasXYZ":
                    // BiasXYZ appears among the general scenery objects here but among the airport
                    // records in the XML overload; region grouping has no effect on matching.
                    return new BiasXYZ(newName, rawdata, offset, parent);

                case "Beacon":
                    return new Beacon(newName, rawdata, offset, parent);

                case "Effect":
                    return new Effect(newName, rawdata, offset, parent);

                case "ExtrusionBridge":
                    return new ExtrusionBridge(newName, rawdata, offset, parent);

                case "FlatRoofBuilding":
                    return new FlatRoofBuilding(newName, rawdata, offset, parent);

                case "RidgeRoofBuilding":
                    return new RidgeRoofBuilding(newName, rawdata, offset, parent);

                case "PeakedRoofBuilding":
                    return new PeakedRoofBuilding(newName, rawdata, offset, parent);

                case "SlantRoofBuilding":
                    return new SlantRoofBuilding(newName, rawdata, offset, parent);

                case "PyramidalBuilding":
                    return new PyramidalBuilding(newName, rawdata, offset, parent);

                case "MultiSidedBuilding":
                    return new MultiSidedBuilding(newName, rawdata, offset, parent);

                case "LibraryObject":
                    return new LibraryObject(newName, rawdata, offset, parent);

                case "Trigger":
                    return new Trigger(newName, rawdata, offset, parent);

                case "FuelTrigger":
                    return new FuelTrigger(newName, rawdata, offset, parent);

                case "WeatherTrigger":
                    return new WeatherTrigger(newName, rawdata, offset, parent);

                case "AttachedObject":
                    return new AttachedObject(newName, rawdata, offset, parent);

                case "Windsock":
                    return new Windsock(newName, rawdata, offset, parent);

                #endregion Scenery.SceneryObject


                #region Scenery.SceneryObject.AirportRecord

                case "Runway":
                    return new Runway(newName, rawdata, offset, parent);

                case "Helipad":
                    return new Helipad(newName, rawdata, offset, parent);

                case "Start":
                    return new Start(newName, rawdata, offset, parent);

                case "Com":
                    return new Com(newName, rawdata, offset, parent);

                case "Jetway":
                    return new Jetway(newName, rawdata, offset, parent);

                case "BlastFence":
                    // Both fence names build Fence; only the SceneryObjectType argument differs
                    // between them.
                    return new Fence(newName, SceneryObjectType.BlastFence, rawdata, offset, parent);

                case "BoundaryFence":
                    return new Fence(newName, SceneryObjectType.BoundaryFence, rawdata, offset, parent);

                case "DeleteAirport":
                    // DeleteAirport is the only binary case that passes an extra string literal,
                    // "FSX", to its constructor; the XML case for the same name does not.
                    return new AirportDelete(newName, rawdata, "FSX", offset, parent);

                case "DeleteRunway":
                    return new DeleteRunway(newName, rawdata, offset, parent);

                case "DeleteStart":
                    return new DeleteStart(newName, rawdata, offset, parent);

                case "DeleteFrequency":
                    return new DeleteFrequency(newName, rawdata, offset, parent);

                case "Tower":
                    return new Tower(newName, rawdata, offset, parent);

                case "TowerObject":
                    // TowerObject yields a plain SceneryObject, not a Tower. When newName is
                    // empty, that object is named "TowerObject".
                    return new SceneryObject.SceneryObject(newName, rawdata, offset, parent);

                case "Services":
                    return new Services(newName, rawdata, offset, parent);

                case "OffsetThreshold":
                    // OffsetThreshold, BlastPad and Overrun all build RunwayExtension and are told
                    // apart only by the SceneryObjectType argument.
                    return new RunwayExtension(newName, SceneryObjectType.OffsetThreshold, rawdata, offset, parent);

                case "BlastPad":
                    return new RunwayExtension(newName, SceneryObjectType.BlastPad, rawdata, offset, parent);

                case "Overrun":
                    return new RunwayExtension(newName, SceneryObjectType.Overrun, rawdata, offset, parent);

                case "ApproachLights":
                    return new ApproachLight(newName, rawdata, offset, parent);

                case "Vasi":
                    return new Vasi(newName, rawdata, offset, parent);

                case "Ils":
                    // Ils is built as a Vor carrying SceneryObjectType.Ils, the counterpart of the
                    // Vor case above.
                    return new Vor(newName, SceneryObjectType.Ils, rawdata, offset, parent);

                case "GlideSlope":
                    return new GlideSlope(newName, rawdata, offset, parent);

                case "DME":
                    return new DME(newName, rawdata, offset, parent);

                case "VisualModel":
                    return new VisualModel(newName, rawdata, offset, parent);

                case "RunwayMarkings":
                    // RunwayMarkings and RunwayLights get only the name and parent here; nothing
                    // from rawdata or offset reaches these two constructors.
                    return new RunwayMarkings(newName, parent);

                case "RunwayLights":
                    return new RunwayLights(newName, parent);

                case "Approach":
                    return new Approach(newName, rawdata, offset, parent);

                case "ApproachLeg":
                    // ApproachLeg, MissedApproachLeg and TransitionLeg all build Leg and differ
                    // only in the SceneryObjectType argument.
                    return new Leg(newName, SceneryObjectType.ApproachLeg, rawdata, offset, parent);

                case "MissedApproachLeg":
                    return new Leg(newName, SceneryObjectType.MissedApproachLeg, rawdata, offset, parent);

                case "Transition":
                    return new Transition(newName, rawdata, offset, parent);

                case "TransitionLeg":
                    return new Leg(newName, SceneryObjectType.TransitionLeg, rawdata, offset, parent);

                case "DmeArc":
                    return new DMEArc(newName, rawdata, offset, parent);

                case "TaxiwayPoints":
                    return new TaxiPointCollection(newName, rawdata, offset, parent);

                case "TaxiwayPoint":
                    // TaxiwayPoint, TaxiwayParking and TaxiwayName each receive a literal 0 ahead
                    // of the data arguments. Their plural forms, such as TaxiwayPoints, are
                    // separate collection classes built without it.
                    return new TaxiwayPoint(newName, 0, rawdata, offset, parent);

                case "TaxiwayParkings":
                    return new TaxiParkingCollection(newName, rawdata, offset, parent);

                case "TaxiwayParking":
                    return new TaxiwayParking(newName, 0, rawdata, offset, parent);

                case "TaxiwayNames":
                    return new TaxiNameCollection(newName, rawdata, offset, parent);

                case "TaxiwayName":
                    return new TaxiwayName(newName, 0, rawdata, offset, parent);

                case "TaxiwayPaths":
                    return new TaxiPathCollection(newName, rawdata, offset, parent);

                case "TaxiwayPath":
                    return new TaxiwayPath(newName, rawdata, offset, parent);

                case "TaxiwaySigns":
                    return new TaxiSignCollection(newName, rawdata, offset, parent);

                case "TaxiwaySign":
                    return new TaxiwaySign(newName, rawdata, offset, parent);

                case "Apron":
                    return new Apron(newName, rawdata, offset, parent);

                case "Vertex":
                    return new Vertex(newName, rawdata, offset, parent);

                case "BiasVertex":
                    return new BiasVertex(newName, rawdata, offset, parent);

                case "ApronEdgeLights":
                    return new ApronEdgeLightCollection(newName, rawdata, offset, parent);

                case "EdgeLights":
                    return new EdgeLights(newName, rawdata, offset, parent);
                #endregion Scenery.SceneryObject.AirportRecord


                #region More Scenery.SceneryElement

                case "Route":
                    return new Route(newName, rawdata, offset, parent);

                case "AltitudeSampleLocation":
                    return new AltitudeSampleLocation(newName, rawdata, offset, parent);

                case "PolylineObjectPlacement":
                    return new PolylineObjectPlacement(newName, rawdata, offset, parent);

                case "PolylinePoint":
                    return new PolylinePoint(newName, rawdata, offset, parent);

                case "BoundaryStart":
                    return new BoundaryStart(newName, rawdata, offset, parent);

                case "Arc":
                    return new Arc(newName, rawdata, offset, parent);

                case "Line":
                    return new Line(newName, rawdata, offset, parent);

                case "Circle":
                    return new Circle(newName, rawdata, offset, parent);

                case "Origin":
                    // Origin decodes only when rawdata has more than one byte. It then reads
                    // longitude and latitude as Int32 values with BitConverter at fixed indexes 2
                    // and 6 of rawdata itself, while offset is only stored on the object. A
                    // one-byte array leaves the coordinates undecoded, and the latitude read needs
                    // at least 10 bytes.
                    return new Origin(newName, rawdata, offset, parent);

                #endregion More Scenery.SceneryElement

                case "Unknown":
                    // Only the binary overload accepts "Unknown" and builds an UnknownObject from
                    // it; the same name given to the XML overload reaches its default branch and
                    // throws.
                    return new UnknownObject(newName, rawdata, offset, parent);

                default:
                    // Any other name, including an empty newType, throws a plain Exception that
                    // includes the type name, and nothing is returned.
                    throw new Exception("Object type " + newType + " not recognized.  It may not be implemented in this build.");

            }

        } // New


        // Returns a new SceneryObject of type newType, with a name
        public static SceneryBase New(string newType, string newName, Chilkat.Xml xmlNode, SceneryBase parent)
        {

            // Same rule as the binary overload: an empty name takes the type string, and a null
            // name fails when its Length is read.
            if (newName.Length == 0)
                newName = newType;

            // This switch mirrors the binary one with three differences. It adds RunwayStart, it
            // has no Unknown case, and RunwayMarkings, RunwayLights and DeleteAirport receive the
            // node like every other case.
            switch (newType)
            {



                #region Scenery.SceneryObject

                case "Airport":
                    return new Airport(newName, xmlNode, parent);

                case "Vor":
                    return new Vor(newName, SceneryObjectType.Vor, xmlNode, parent);

                case "Ndb":
                    return new Ndb(newName, xmlNode, parent);

                case "Marker":
                    return new Marker(newName, xmlNode, parent);

                case "Boundary":
                    return new Boundary(newName, xmlNode, parent);

                case "Waypoint":
                    return new Waypoint(newName, xmlNode, parent);

                case "Geopol":
                    return new Geopol(newName, xmlNode, parent);

                case "ExclusionRectangle":
                    return new ExclusionRectangle(newName, xmlNode, parent);

                case "ModelData":
                    // As in the binary path, the label ModelData builds the Model class.
                    return new Model(newName, xmlNode, parent);

                case "SceneryObject":
                    return new SceneryObject.SceneryObject(newName, xmlNode, parent);

                case "Beacon":
                    return new Beacon(newName, xmlNode, parent);

                case "Effect":
                    return new Effect(newName, xmlNode, parent);

                case "ExtrusionBridge":
                    return new ExtrusionBridge(newName, xmlNode, parent);

                case "FlatRoofBuilding":
                    return new FlatRoofBuilding(newName, xmlNode, parent);

                case "RidgeRoofBuilding":
                    return new RidgeRoofBuilding(newName, xmlNode, parent);

                case "PeakedRoofBuilding":
                    return new PeakedRoofBuilding(newName, xmlNode, parent);

                case "SlantRoofBuilding":
                    return new SlantRoofBuilding(newName, xmlNode, parent);

                case "PyramidalBuilding":
                    return new PyramidalBuilding(newName, xmlNode, parent);

                case "MultiSidedBuilding":
                    return new MultiSidedBuilding(newName, xmlNode, parent);

                case "LibraryObject":
                    return new LibraryObject(newName, xmlNode, parent);

                case "Trigger":
                    return new Trigger(newName, xmlNode, parent);

                case "FuelTrigger":
                    return new FuelTrigger(newName, xmlNode, parent);

                case "WeatherTrigger":
                    return new WeatherTrigger(newName, xmlNode, parent);

                case "AttachedObject":
                    return new AttachedObject(newName, xmlNode, parent);

                case "Windsock":
                    return new Windsock(newName, xmlNode, parent);

                #endregion Scenery.SceneryObject


                #region Scenery.SceneryObject.AirportRecord

                case "Runway":
                    return new Runway(newName, xmlNode, parent);

                case "Helipad":
                    return new Helipad(newName, xmlNode, parent);

                case "Start":
                    return new Start(newName, xmlNode, parent);

                case "Com":
                    return new Com(newName, xmlNode, parent);

                case "BiasXYZ":
                    return new BiasXYZ(newName, xmlNode, parent);

                case "Jetway":
                    return new Jetway(newName, xmlNode, parent);

                case "BlastFence":
                    return new Fence(newName, SceneryObjectType.BlastFence, xmlNode, parent);

                case "BoundaryFence":
                    return new Fence(newName, SceneryObjectType.BoundaryFence, xmlNode, parent);

                case "DeleteAirport":
                    // Unlike the binary case, DeleteAirport gets no extra string argument here;
                    // only the name, node and parent are passed.
                    return new AirportDelete(newName, xmlNode, parent);

                case "DeleteRunway":
                    return new DeleteRunway(newName, xmlNode, parent);

                case "DeleteStart":
                    return new DeleteStart(newName, xmlNode, parent);

                case "DeleteFrequency":
                    return new DeleteFrequency(newName, xmlNode, parent);

                case "Tower":
                    return new Tower(newName, xmlNode, parent);

                case "TowerObject":
                    return new SceneryObject.SceneryObject(newName, xmlNode, parent);

                case "Services":
                    return new Services(newName, xmlNode, parent);

                case "OffsetThreshold":
                    return new RunwayExtension(newName, SceneryObjectType.OffsetThreshold, xmlNode, parent);

                case "BlastPad":
                    return new RunwayExtension(newName, SceneryObjectType.BlastPad, xmlNode, parent);

                case "Overrun":
                    return new RunwayExtension(newName, SceneryObjectType.Overrun, xmlNode, parent);

                case "ApproachLights":
                    return new ApproachLight(newName, xmlNode, parent);

                case "Vasi":
                    return new Vasi(newName, xmlNode, parent);

                case "Ils":
                    return new Vor(newName, SceneryObjectType.Ils, xmlNode, parent);

                case "GlideSlope":
                    return new GlideSlope(newName, xmlNode, parent);

                case "DME":
                    return new DME(newName, xmlNode, parent);

                case "VisualModel":
                    return new VisualModel(newName, xmlNode, parent);

                case "RunwayStart":
                    // RunwayStart exists only on the XML path; passing the same name to the binary
                    // overload throws at its default branch.
                    return new RunwayStart(newName, xmlNode, parent);

                case "RunwayMarkings":
                    // Here RunwayMarkings and RunwayLights receive the node, unlike their binary
                    // counterparts, which get only name and parent.
                    return new RunwayMarkings(newName, xmlNode, parent);

                case "RunwayLights":
                    return new RunwayLights(newName, xmlNode, parent);

                case "Approach":
                    return new Approach(newName, xmlNode, parent);

                case "ApproachLeg":
                    return new Leg(newName, SceneryObjectType.ApproachLeg, xmlNode, parent);

                case "MissedApproachLeg":
                    return new Leg(newName, SceneryObjectType.MissedApproachLeg, xmlNode, parent);

                case "Transition":
                    return new Transition(newName, xmlNode, parent);

                case "TransitionLeg":
                    return new Leg(newName, SceneryObjectType.TransitionLeg, xmlNode, parent);

                case "DmeArc":
                    return new DMEArc(newName, xmlNode, parent);

                case "TaxiwayPoints":
                    return new TaxiPointCollection(newName, xmlNode, parent);

                case "TaxiwayPoint":
                    // The same literal 0 as in the binary path is passed ahead of the node for a
                    // single taxiway point, parking or name.
                    return new TaxiwayPoint(newName, 0, xmlNode, parent);

                case "TaxiwayParkings":
                    return new TaxiParkingCollection(newName, xmlNode, parent);

                case "TaxiwayParking":
                    return new TaxiwayParking(newName, 0, xmlNode, parent);

                case "TaxiwayNames":
                    return new TaxiNameCollection(newName, xmlNode, parent);

                case "TaxiwayName":
                    return new TaxiwayName(newName, 0, xmlNode, parent);

                case "TaxiwayPaths":
                    return new TaxiPathCollection(newName, xmlNode, parent);

                case "TaxiwayPath":
                    return new TaxiwayPath(newName, xmlNode, parent);

                case "TaxiwaySigns":
                    return new TaxiSignCollection(newName, xmlNode, parent);

                case "TaxiwaySign":
                    return new TaxiwaySign(newName, xmlNode, parent);

                case "Apron":
                    return new Apron(newName, xmlNode, parent);

                case "Vertex":
                    return new Vertex(newName, xmlNode, parent);

                case "BiasVertex":
                    return new BiasVertex(newName, xmlNode, parent);

                case "ApronEdgeLights":
                    return new ApronEdgeLightCollection(newName, xmlNode, parent);

                case "EdgeLights":
                    return new EdgeLights(newName, xmlNode, parent);
                #endregion Scenery.SceneryObject.AirportRecord


                #region More Scenery.SceneryElement

                case "Route":
                    return new Route(newName, xmlNode, parent);

                case "AltitudeSampleLocation":
                    return new AltitudeSampleLocation(newName, xmlNode, parent);

                case "PolylineObjectPlacement":
                    return new PolylineObjectPlacement(newName, xmlNode, parent);

                case "PolylinePoint":
                    return new PolylinePoint(newName, xmlNode, parent);

                case "BoundaryStart":
                    return new BoundaryStart(newName, xmlNode, parent);

                case "Arc":
                    return new Arc(newName, xmlNode, parent);

                case "Line":
                    return new Line(newName, xmlNode, parent);

                case "Circle":
                    return new Circle(newName, xmlNode, parent);

                case "Origin":
                    // Origin's XML constructor accepts only lat and lon and skips any attribute
                    // whose name starts with "sde". It throws on any other attribute, so an Origin
                    // node with extra attributes fails during this call.
                    return new Origin(newName, xmlNode, parent);

                #endregion More Scenery.SceneryElement

                default:
                    // An unrecognised name throws the same message as in the binary overload, so
                    // the message alone does not show which path failed.
                    throw new Exception("Object type " + newType + " not recognized.  It may not be implemented in this build.");

            }

        } // public static SceneryBase New( string newType, string newName, Chilkat.Xml xmlNode, SceneryBase parent )

    }

}
