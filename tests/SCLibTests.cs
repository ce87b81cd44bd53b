/*
 * Checks that SCLib stores aircraft data only for the request that SetDataDefinitions registers,
 * feeding it SimConnect data messages directly rather than from a running simulator.
 */
using Microsoft.FlightSimulator.SimConnect;
using WelnoVex.Flightsim.Interface;
using Xunit;

namespace Tests
{
    public class SCLibTests
    {
        [Fact]
        public void KeepsTheUserAircraftDataOfItsOwnRequest()
        {
            SimConnect simConnect = new SimConnect();
            SCLib lib = new SCLib();

            lib.SetDataDefinitions(simConnect);

            // 0: the AIRCRAFT_INFO request, the one SetDataDefinitions makes
            SCLib.AIRCRAFT_INFO info = new SCLib.AIRCRAFT_INFO { Latitude = 47.45, Longitude = -122.31, Altitude = 433, heading = 340 };
            // Data for request 0 must become aircraftInfo.
            lib.onRecvSimobjectData(simConnect, new SIMCONNECT_RECV_SIMOBJECT_DATA { dwRequestID = 0, dwData = new object[] { info } });
            Assert.Equal(info, lib.aircraftInfo);

            SCLib.AIRCRAFT_INFO other = new SCLib.AIRCRAFT_INFO { Latitude = 1 };
            // Data tagged with another request ID is ignored, so aircraftInfo still equals info.
            lib.onRecvSimobjectData(simConnect, new SIMCONNECT_RECV_SIMOBJECT_DATA { dwRequestID = 7, dwData = new object[] { other } });
            Assert.Equal(info, lib.aircraftInfo);
        }
    }
}
