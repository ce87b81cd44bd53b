// Stand-in for Microsoft.FlightSimulator.SimConnect, Flight Simulator's API (the host program cannot be had here).
// It holds the members SCLib calls and keeps what it is asked to define, register and request so a caller can
// see it; it makes up no aircraft data.
using System;
using System.Collections.Generic;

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

        public class DataDefinition
        {
            public Enum DefineID;
            public string DatumName;
            public string UnitsName;
            public SIMCONNECT_DATATYPE DatumType;
            public float Epsilon;
            public uint DatumID;
        }

        public class DataRequest
        {
            public Enum RequestID;
            public Enum DefineID;
            public uint ObjectID;
            public SIMCONNECT_PERIOD Period;
            public SIMCONNECT_DATA_REQUEST_FLAG Flags;
            public uint Origin;
            public uint Interval;
            public uint Limit;
        }

        public List<DataDefinition> Definitions = new List<DataDefinition>();
        public Dictionary<Enum, Type> RegisteredStructs = new Dictionary<Enum, Type>();
        public List<DataRequest> Requests = new List<DataRequest>();

        public void AddToDataDefinition(Enum defineID, string datumName, string unitsName, SIMCONNECT_DATATYPE datumType, float epsilon, uint datumID)
        {
            Definitions.Add(new DataDefinition { DefineID = defineID, DatumName = datumName, UnitsName = unitsName, DatumType = datumType, Epsilon = epsilon, DatumID = datumID });
        }

        public void RegisterDataDefineStruct<T>(Enum defineID)
        {
            RegisteredStructs[defineID] = typeof(T);
        }

        public void RequestDataOnSimObject(Enum requestID, Enum defineID, uint objectID, SIMCONNECT_PERIOD period, SIMCONNECT_DATA_REQUEST_FLAG flags, uint origin, uint interval, uint limit)
        {
            Requests.Add(new DataRequest { RequestID = requestID, DefineID = defineID, ObjectID = objectID, Period = period, Flags = flags, Origin = origin, Interval = interval, Limit = limit });
        }
    }
}
