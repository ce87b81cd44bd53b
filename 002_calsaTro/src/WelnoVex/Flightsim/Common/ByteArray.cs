using System;

using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Common
{
    public static class ByteArray
    {
        public static byte[] Empty = new byte[0];

        public static event DecompileLogHandler RawDataError;

        /// <summary>
        /// Returns a copy of length bytes of data from start; outside the data it raises RawDataError and returns Empty
        /// </summary>
        public static byte[] Get(this byte[] data, int start, int length)
        {
            // A zero length at start equal to data.Length is in range and yields a new zero-length
            // array, not Empty.
            if (start < 0 || length < 0 || start + length > data.Length)
            {
                // With no handler attached the failure is silent, and callers see only a
                // zero-length result.
                if (RawDataError != null)
                    RawDataError(string.Format("Data requested at {0} with length {1} lies outside the {2} bytes held", start, length, data.Length));
                return Empty;
            }
            byte[] result = new byte[length];
            Array.Copy(data, start, result, 0, length);
            return result;
        }
    }
}
