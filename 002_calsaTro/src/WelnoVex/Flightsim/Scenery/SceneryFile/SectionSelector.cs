/*
 * Holds eleven on/off flags, one per kind of scenery section, and exposes each as a boolean
 * property. All the properties are grouped under the Sections category, which a property grid uses
 * for display.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace WelnoVex.Flightsim.Scenery.SceneryFile
{
    public class SectionSelector
    {
        #region Fields
        /// <summary>
        /// Every flag starts as true, so the parameterless constructor selects all eleven sections.
        /// </summary>
        bool airports = true;
        bool vors = true;
        bool ndbs = true;
        bool markers = true;
        bool boundarys = true;
        bool waypoints = true;
        bool geopols = true;
        bool sceneryObjects = true;
        bool nameLists = true;
        bool models = true;
        bool exclusions = true;
        #endregion

        public SectionSelector()
        {
        }

        /// <summary>
        /// Sets all eleven flags to the same value. Passing false gives an empty selection, which
        /// callers can then switch on one section at a time through the properties.
        /// </summary>
        public SectionSelector(bool setting)
        {
            airports = setting;
            vors = setting;
            ndbs = setting;
            markers = setting;
            boundarys = setting;
            waypoints = setting;
            geopols = setting;
            sceneryObjects = setting;
            nameLists = setting;
            models = setting;
            exclusions = setting;
        }

        #region Properties
        /// <summary>
        /// The properties are plain reads and writes with no checks, and they are declared in a
        /// different order from the fields. The Category attribute keeps them together as one
        /// group.
        /// </summary>
        [CategoryAttribute("Sections")]
        public bool Ndbs
        {
            get { return ndbs; }
            set { ndbs = value; }
        }
        [CategoryAttribute("Sections")]
        public bool Markers
        {
            get { return markers; }
            set { markers = value; }
        }
        [CategoryAttribute("Sections")]
        public bool Boundarys
        {
            get { return boundarys; }
            set { boundarys = value; }
        }
        [CategoryAttribute("Sections")]
        public bool Waypoints
        {
            get { return waypoints; }
            set { waypoints = value; }
        }
        [CategoryAttribute("Sections")]
        public bool Geopols
        {
            get { return geopols; }
            set { geopols = value; }
        }
        [CategoryAttribute("Sections")]
        public bool SceneryObjects
        {
            get { return sceneryObjects; }
            set { sceneryObjects = value; }
        }
        [CategoryAttribute("Sections")]
        public bool NameLists
        {
            get { return nameLists; }
            set { nameLists = value; }
        }
        [CategoryAttribute("Sections")]
        public bool Models
        {
            get { return models; }
            set { models = value; }
        }
        [CategoryAttribute("Sections")]
        public bool Airports
        {
            get { return airports; }
            set { airports = value; }
        }
        [CategoryAttribute("Sections")]
        public bool Exclusions
        {
            get { return exclusions; }
            set { exclusions = value; }
        }
        [CategoryAttribute("Sections")]
        public bool Vors
        {
            get { return vors; }
            set { vors = value; }
        }
        #endregion
    }
}
