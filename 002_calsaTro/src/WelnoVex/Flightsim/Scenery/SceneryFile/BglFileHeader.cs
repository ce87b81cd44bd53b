/*
 * Header of two short and two int fields, all zero in a default instance.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryFile {
    public struct BglFileHeader {
        public short bglID, bglVersion;
        public int sizeOfHeader, sectionCount;
    }
}
