/*
 * Holds the place names and airport name of one entry together with the file it was found in.
 * Entries sort and display by a Path key built from those names. Path joins the country, a place
 * name, the city and the ICAO ident with "¬" separators, and both CompareTo and ToString use it.
 */
using System;
using System.ComponentModel;

using WelnoVex.Flightsim.Common;
using System.IO;

namespace WelnoVex.Flightsim.Types
{
    public class FSNameRecord : System.IComparable
    {
        private string region;
        private string country;
        private string state;
        private string city;
        private string airport;
        private FileInfo   fileData;

        /// <summary>
        /// obj must be an FSNameRecord or the cast throws InvalidCastException; the
        /// culture-sensitive string.Compare then orders the two Path keys.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            FSNameRecord lhs = (FSNameRecord)obj;
            
            return string.Compare(this.Path, lhs.Path);
        }

        public override string ToString()
        {
            return (Path);
        }
        
        #region Properties
        [Category("Description")]
        [ReadOnly(true)]
        public string Region
        {
            get { return (region); }
            set { region = value; }
        }
        [Category("Description")]
        [ReadOnly(true)]
        public string Country
        {
            get { return (country); }
            set { country = value; }
        }
        [Category("Description")]
        [ReadOnly(true)]
        public string State
        {
            get { return (state); }
            set { state = value; }
        }
        [Category("Description")]
        [ReadOnly(true)]
        public string City
        {
            get { return (city); }
            set { city = value; }
        }
        [Category("Description")]
        [ReadOnly(true)]
        public string Airport
        {
            get { return (airport); }
            set { airport = value; }
        }
        
        private FSIdent icao = new FSIdent(true);
        [Browsable(false)]
        public FSIdent ICAO
        {
            get { return (icao); }
            set { icao = value; }
        }
        
        [Category("Description")]
        public string Icao
        {
            get { return (icao.ID); }
        }

        [Browsable(false)]
        public FileInfo FileData
        {
            get { return (fileData); }
            set { fileData = value; }
        }

        [Category("Found in")]
        public string Folder
        {
            // Folder and File both dereference fileData, so reading either one before FileData is
            // set throws NullReferenceException.
            get { return (fileData.DirectoryName); }

        }
        [Category("Found in")]
        public string File
        {
            get { return (fileData.Name); }
        }

        [Browsable(false)]
        public string Path
        {
            get
            { 
                string placeName;
                // A non-empty state is used as the place name; otherwise the country repeats.
                // Country "X", state "", city "Y", ident "Z" and airport "W" give "X¬X¬Y¬Z - W". A
                // null state is not equal to string.Empty, so it produces an empty middle field
                // instead.
                if (this.state != string.Empty)
                    placeName = state;
                else
                    placeName = country;
                        return (this.country + "¬" + placeName + "¬" + this.city + "¬" + this.icao.ID + " - " + this.airport);

            }
        }
        #endregion

        public FSNameRecord()
        {
        }
    }
}
