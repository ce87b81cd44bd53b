// Stand-in for Microsoft.FlightSimulator.SimConnect, Flight Simulator's API (the host program cannot be had here).
// It holds only the members SCLib calls, so that SCLib's calls run; it defines, requests and sends nothing.
using System;

namespace Microsoft.FlightSimulator.SimConnect
{
    public enum SIMCONNECT_DATATYPE
    {
        INT32 = 1,
        FLOAT64 = 4
    }

    public enum SIMCONNECT_PERIOD
    {
        SECOND = 4
    }

    public enum SIMCONNECT_DATA_REQUEST_FLAG
    {
        DEFAULT = 0
    }

    public class SIMCONNECT_RECV_SIMOBJECT_DATA
    {
        public uint dwRequestID;
        public object[] dwData;
    }

    public class SimConnect
    {
        public const uint SIMCONNECT_UNUSED = 0xFFFFFFFF;
        public const uint SIMCONNECT_OBJECT_ID_USER = 0;

        public void AddToDataDefinition(Enum defineID, string datumName, string unitsName, SIMCONNECT_DATATYPE datumType, float epsilon, uint datumID)
        {
        }

        public void RegisterDataDefineStruct<T>(Enum defineID)
        {
        }

        public void RequestDataOnSimObject(Enum requestID, Enum defineID, uint objectID, SIMCONNECT_PERIOD period, SIMCONNECT_DATA_REQUEST_FLAG flags, uint origin, uint interval, uint limit)
        {
        }
    }
}
