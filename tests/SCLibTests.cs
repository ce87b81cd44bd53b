using System.Linq;
using Microsoft.FlightSimulator.SimConnect;
using WelnoVex.Flightsim.Interface;
using Xunit;

namespace Tests
{
    public class SCLibTests
    {
        [Fact]
        public void DefinesRequestsAndKeepsTheUserAircraftData()
        {
            SimConnect simConnect = new SimConnect();
            SCLib lib = new SCLib();

            lib.SetDataDefinitions(simConnect);

            Assert.Equal(new[] { "Plane latitude degree FLOAT64", "Plane longitude degree FLOAT64", "Plane altitude feet FLOAT64",
                "Plane alt above ground feet FLOAT64", "Ground altitude meters FLOAT64", "Plane heading degrees true Degrees INT32", "Magvar Degrees FLOAT64" },
                simConnect.Definitions.Select(d => d.DatumName + " " + d.UnitsName + " " + d.DatumType));
            Assert.Equal(typeof(SCLib.AIRCRAFT_INFO), simConnect.RegisteredStructs.Values.Single());
            SimConnect.DataRequest request = simConnect.Requests.Single();
            Assert.Equal(SimConnect.SIMCONNECT_OBJECT_ID_USER, request.ObjectID);
            Assert.Equal(SIMCONNECT_PERIOD.SECOND, request.Period);

            SCLib.AIRCRAFT_INFO info = new SCLib.AIRCRAFT_INFO { Latitude = 47.45, Longitude = -122.31, Altitude = 433, heading = 340 };
            lib.onRecvSimobjectData(simConnect, new SIMCONNECT_RECV_SIMOBJECT_DATA { dwRequestID = System.Convert.ToUInt32(request.RequestID), dwData = new object[] { info } });
            Assert.Equal(info, lib.aircraftInfo);

            SCLib.AIRCRAFT_INFO other = new SCLib.AIRCRAFT_INFO { Latitude = 1 };
            lib.onRecvSimobjectData(simConnect, new SIMCONNECT_RECV_SIMOBJECT_DATA { dwRequestID = 7, dwData = new object[] { other } });
            Assert.Equal(info, lib.aircraftInfo);
        }
    }
}
