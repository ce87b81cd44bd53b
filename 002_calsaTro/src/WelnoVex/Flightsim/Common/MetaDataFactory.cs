/*
 * Turns a scenery object type into a metadata record. It looks up a class id for the type, then
 * passes that id, together with the caller's min and max values, to the FSObjectMetaData
 * constructor. The lookup is a string switch on the enum member's name and assigns either 9 or 10.
 * Eleven types get 10: TimeZone, ExtrusionBridge, Jetway, BlastFence, BoundaryFence, Background,
 * TowerObject, AltitudeSampleLocation, PolylineObjectPlacement, PolylinePoint and BankShear; every
 * other listed name gets 9. A type whose name has no case ends the call with an exception instead
 * of a record, so a new enum member also needs a case here.
 */
using System;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Common
{
    /// <summary>
    /// Holds no state, so New can be called from anywhere and in any order.
    /// </summary>
    public static class MetaDataFactory
    {
        /// <summary>
        /// Returns a new record on every call. min and max are forwarded unchanged and are checked
        /// neither against each other nor against the type, so a min greater than max is passed on
        /// as given.
        /// </summary>
        public static FSObjectMetaData New(SceneryObjectType type, int min, int max)
        {
            int clsid;
            // Switches on the member name rather than the numeric value. A renamed enum member no
            // longer matches its case and falls to the exception, and a number cast to the enum
            // that has no member formats as digits, which match no case.
            switch (type.ToString())
            {
                // The cases follow no grouping by id, and 9 and 10 are mixed through the list, so
                // each case has to be checked on its own when types are moved or added.
                case "SceneryFile":
                    clsid = 9;
                    break;
                case "Airport":
                    clsid = 9;
                    break;
                case "Vor":
                    clsid = 9;
                    break;
                case "Ndb":
                    clsid = 9;
                    break;
                case "Marker":
                    clsid = 9;
                    break;
                case "Boundary":
                    clsid = 9;
                    break;
                case "Waypoint":
                    clsid = 9;
                    break;
                case "Geopol":
                    clsid = 9;
                    break;
                case "ExclusionRectangle":
                    clsid = 9;
                    break;
                case "ModelData":
                    clsid = 9;
                    break;
                case "TimeZone":
                    clsid = 10;
                    break;
                case "SceneryObject":
                    clsid = 9;
                    break;
                case "Beacon":
                    clsid = 9;
                    break;
                case "Effect":
                    clsid = 9;
                    break;
                case "ExtrusionBridge":
                    clsid = 10;
                    break;
                case "GenericBuilding":
                    clsid = 9;
                    break;
                case "FlatRoofBuilding":
                    clsid = 9;
                    break;
                case "SlantRoofBuilding":
                    clsid = 9;
                    break;
                case "PeakedRoofBuilding":
                    clsid = 9;
                    break;
                case "RidgeRoofBuilding":
                    clsid = 9;
                    break;
                case "PyramidalBuilding":
                    clsid = 9;
                    break;
                case "MultiSidedBuilding":
                    clsid = 9;
                    break;
                case "LibraryObject":
                    clsid = 9;
                    break;
                case "Trigger":
                    clsid = 9;
                    break;
                case "FuelTrigger":
                    clsid = 9;
                    break;
                case "WeatherTrigger":
                    clsid = 9;
                    break;
                case "AttachedObject":
                    clsid = 9;
                    break;
                case "Windsock":
                    clsid = 9;
                    break;
                case "Runway":
                    clsid = 9;
                    break;
                case "Helipad":
                    clsid = 9;
                    break;
                case "Start":
                    clsid = 9;
                    break;
                case "Com":
                    clsid = 9;
                    break;
                case "BiasXYZ":
                    clsid = 9;
                    break;
                case "Jetway":
                    clsid = 10;
                    break;
                case "BlastFence":
                    clsid = 10;
                    break;
                case "BoundaryFence":
                    clsid = 10;
                    break;
                case "Background":
                    clsid = 10;
                    break;
                case "DeleteAirport":
                    clsid = 9;
                    break;
                case "DeleteRunway":
                    clsid = 9;
                    break;
                case "DeleteStart":
                    clsid = 9;
                    break;
                case "DeleteFrequency":
                    clsid = 9;
                    break;
                case "Tower":
                    clsid = 9;
                    break;
                case "TowerObject":
                    clsid = 10;
                    break;
                case "Services":
                    clsid = 9;
                    break;
                case "OffsetThreshold":
                    clsid = 9;
                    break;
                case "BlastPad":
                    clsid = 9;
                    break;
                case "Overrun":
                    clsid = 9;
                    break;
                case "ApproachLights":
                    clsid = 9;
                    break;
                case "Vasi":
                    clsid = 9;
                    break;
                case "Ils":
                    clsid = 9;
                    break;
                case "GlideSlope":
                    clsid = 9;
                    break;
                case "DME":
                    clsid = 9;
                    break;
                case "VisualModel":
                    clsid = 9;
                    break;
                case "RunwayStart":
                    clsid = 9;
                    break;
                case "RunwayMarkings":
                    clsid = 9;
                    break;
                case "RunwayAlias":
                    clsid = 9;
                    break;
                case "RunwayLights":
                    clsid = 9;
                    break;
                case "Approach":
                    clsid = 9;
                    break;
                case "ApproachLeg":
                    clsid = 9;
                    break;
                case "MissedApproachLeg":
                    clsid = 9;
                    break;
                case "Transition":
                    clsid = 9;
                    break;
                case "TransitionLeg":
                    clsid = 9;
                    break;
                case "DmeArc":
                    clsid = 9;
                    break;
                case "TaxiwayPoints":
                    clsid = 9;
                    break;
                case "TaxiwayPoint":
                    clsid = 9;
                    break;
                case "TaxiwayParkings":
                    clsid = 9;
                    break;
                case "TaxiwayParking":
                    clsid = 9;
                    break;
                case "TaxiwayName":
                    clsid = 9;
                    break;
                case "TaxiwayNames":
                    clsid = 9;
                    break;
                case "TaxiwayPaths":
                    clsid = 9;
                    break;
                case "TaxiwayPath":
                    clsid = 9;
                    break;
                case "TaxiwaySigns":
                    clsid = 9;
                    break;
                case "TaxiwaySign":
                    clsid = 9;
                    break;
                case "Apron":
                    clsid = 9;
                    break;
                case "Vertex":
                    clsid = 9;
                    break;
                case "BiasVertex":
                    clsid = 9;
                    break;
                case "ApronEdgeLights":
                    clsid = 9;
                    break;
                case "EdgeLights":
                    clsid = 9;
                    break;
                case "Route":
                    clsid = 9;
                    break;
                // AltitudeSampleLocation, PolylineObjectPlacement, PolylinePoint and BankShear
                // form one run that all take 10; the boundary geometry cases after them go back to
                // 9.
                case "AltitudeSampleLocation":
                    clsid = 10;
                    break;
                case "PolylineObjectPlacement":
                    clsid = 10;
                    break;
                case "PolylinePoint":
                    clsid = 10;
                    break;
                case "BankShear":
                    clsid = 10;
                    break;
                case "BoundaryStart":
                    clsid = 9;
                    break;
                case "Arc":
                    clsid = 9;
                    break;
                case "Line":
                    clsid = 9;
                    break;
                case "Circle":
                    clsid = 9;
                    break;
                case "Origin":
                    clsid = 9;
                    break;
                // The message shows the enum's ToString, which is its name or its digits. The base
                // Exception type is thrown, so callers cannot tell this failure apart from others
                // by catching a specific type.
                default:
                    throw new Exception(string.Format("Object type {0} not recognized.  It may not be implemented in this build.", type));
            }

            // clsid is definitely assigned here because every case sets it and the default throws.
            // A new case that forgets the assignment will not compile.
            return new FSObjectMetaData(type, clsid, min, max);
       
        }

    }
}
