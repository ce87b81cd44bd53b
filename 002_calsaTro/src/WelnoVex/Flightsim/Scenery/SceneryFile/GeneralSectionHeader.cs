/*
 * Section header of four int fields for ID, record count, offset and size, all zero by default.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryFile {
    public struct GeneralSectionHeader {
        public int sectionID;
        public int recordCount;
        public int sectionOffset;
        public int sectionSize;
    }
}
