/*
 * Object kinds numbered 0 to 17 without gaps; with no access modifier the enum is internal and can
 * be used only inside its own assembly.
 */
using System;

namespace WelnoVex.Flightsim.Scenery.SceneryObject {
    enum ObjectType : int {
        Beacon = 0,
        Effect = 1,
        GenericBuilding = 2,
        LibraryObject = 3,
        Trigger = 4,
        Windsock = 5,
        ModelData = 6,
        ExclusionRectangle = 7,
        TimeZone = 8,
        ExtrusionBridge = 9,
        Airport = 10,
        Vor = 11,
        Ndb = 12,
        Marker = 13,
        Waypoint = 14,
        Geopol = 15,
        Boundary = 16,
        NameList = 17
    }
}
