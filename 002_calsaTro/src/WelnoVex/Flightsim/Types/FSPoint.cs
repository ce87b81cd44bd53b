/*
 * Holds a named point as latitude, longitude, altitude and magnetic-variation objects behind plain
 * get/set properties, and is marked Serializable. ToString returns the name, so it gives null
 * until Name is set.
 */
using System;
using System.ComponentModel;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// A named location in FS space with latitude, longitude, altitude and magnetic variation
    /// </summary>
    [Serializable, Category("Location"),Description("Location of Object in FS Space")]
    public class FSPoint
    {
        String          name;
        FSLatitude      latitude    = new FSLatitude();
        FSLongitude     longitude   = new FSLongitude();
        /// <summary>
        /// altitude and magVar start null, unlike latitude and longitude, so they must be set
        /// before their members are used.
        /// </summary>
        FSAltitude      altitude;
        FSMagVar        magVar;

        public String Name
        {
            get{return name;}
            set{name = value;}
        }
        
        public FSLatitude Latitude
        {
            get{return latitude;}
            set{latitude = value;}
        }

        public FSLongitude Longitude
        {
            get{return longitude;}
            set{longitude = value;}
        }

        public FSAltitude Altitude
        {
            get{return altitude;}
            set{altitude = value;}
        }
        public FSMagVar MagVar
        {
            get{return magVar;}
            set{magVar = value;}
        }
        public override string ToString()
        {
            return name;
        }

        
    }
}
