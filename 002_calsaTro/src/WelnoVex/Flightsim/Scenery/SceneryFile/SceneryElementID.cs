namespace WelnoVex.Flightsim.Scenery.SceneryFile {
    /// <summary>
    /// Values are hex and have gaps; LCLookup 0x6F (111) is declared after Seasons 0x78 (120).
    /// </summary>
    public enum SceneryElementID : int {
        Airport = 0x03, // airport
        Vor_Ils = 0x13, // vor ils
        Ndb = 0x17, // ndb
        Marker = 0x18, // marker
        Boundary = 0x20, // boundary
        Waypoint = 0x22, // waypoint
        Geopol = 0x23, // geopol
        SceneryObject = 0x25, // scenery object
        NameList = 0x27, // scenery name list
        VorIcaoIndex = 0x28, // vor icao index
        /// <summary>
        /// NdbIcaoIndex follows VorIcaoIndex at 0x29; WaypointIcaoIndex is 0x2A.
        /// </summary>
        NdbIcaoIndex = 0x29,
        WaypointIcaoIndex = 0x2A,
        ModelData = 0x2B,
        AirportSummary = 0x2C,
        Exclusion = 0x2E,
        Timezone = 0x2F,
        /// <summary>
        /// The 0x65 to 0x78 block is separate from the 0x03 to 0x2F records above it.
        /// </summary>
        CVX = 0x65,
        DEM = 0x67,
        Landclass = 0x68,
        Waterclass = 0x69,
        Regions = 0x6A,
        Population = 0x6C,
        Seasons = 0x78,
        LCLookup = 0x6F
    }
}
