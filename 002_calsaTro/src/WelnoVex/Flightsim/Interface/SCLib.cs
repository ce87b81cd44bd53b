/*
 * Reads the user aircraft's position, altitudes, true heading and magnetic variation from the
 * simulator through SimConnect once a second. SetDataDefinitions must run first on an open
 * connection. It lists seven simulation variables under one definition, binds that definition to
 * the AIRCRAFT_INFO struct and starts a per-second request. When onRecvSimobjectData is attached
 * to the connection's object-data event, it replaces the shared aircraftInfo with each sample that
 * arrives.
 */
using System.Runtime.InteropServices;
using Microsoft.FlightSimulator.SimConnect ;

namespace WelnoVex.Flightsim.Interface
{
    public class SCLib
    {

        /// <summary>
        /// Field order and types must match the AddToDataDefinition calls one for one: five
        /// FLOAT64, then one INT32, then one FLOAT64. Pack = 1 leaves no padding after the
        /// four-byte heading, so magVar starts right after it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct AIRCRAFT_INFO
        {
            public double Latitude;
            public double Longitude;
            public double Altitude;
            public double AltitudeAboveGround;
            public double GroundAltitude;
            public int heading;
            public double magVar;
        };

        enum DATA_DEFINITIONS
        {
            AIRCRAFT_INFO
        };

        enum DATA_REQUESTS
        {
            AIRCRAFT_INFO
        };

        public AIRCRAFT_INFO aircraftInfo;

        public SCLib()
        {
            aircraftInfo = new AIRCRAFT_INFO();
        }

        public void onRecvSimobjectData(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {
            uint requestId = data.dwRequestID;
            // Both enums start at zero, so only replies tagged with request ID 0 are accepted and
            // samples for any other request on the same connection are ignored.
            if (requestId != (uint)DATA_REQUESTS.AIRCRAFT_INFO) return;          
            // The cast works only because RegisterDataDefineStruct bound this definition to
            // AIRCRAFT_INFO. The whole struct is replaced each time rather than updated field by
            // field.
            aircraftInfo = (AIRCRAFT_INFO)data.dwData[0];
        }

        public void SetDataDefinitions(SimConnect sc)
        {
            sc.AddToDataDefinition(DATA_DEFINITIONS.AIRCRAFT_INFO, "Plane latitude", "degree", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            sc.AddToDataDefinition(DATA_DEFINITIONS.AIRCRAFT_INFO, "Plane longitude", "degree", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            // Units differ per field: these altitudes are in feet, but the ground altitude on the
            // next line is in meters.
            sc.AddToDataDefinition(DATA_DEFINITIONS.AIRCRAFT_INFO, "Plane altitude", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            sc.AddToDataDefinition(DATA_DEFINITIONS.AIRCRAFT_INFO, "Plane alt above ground", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            sc.AddToDataDefinition(DATA_DEFINITIONS.AIRCRAFT_INFO, "Ground altitude", "meters", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            sc.AddToDataDefinition(DATA_DEFINITIONS.AIRCRAFT_INFO, "Plane heading degrees true", "Degrees", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
            sc.AddToDataDefinition(DATA_DEFINITIONS.AIRCRAFT_INFO, "Magvar", "Degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

            // Register Structure
            sc.RegisterDataDefineStruct<AIRCRAFT_INFO>(DATA_DEFINITIONS.AIRCRAFT_INFO);

            // Make the request
            sc.RequestDataOnSimObject(DATA_REQUESTS.AIRCRAFT_INFO, DATA_DEFINITIONS.AIRCRAFT_INFO, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.SECOND, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
        }
    }
}
