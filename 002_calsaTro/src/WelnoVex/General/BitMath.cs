namespace WelnoVex.General
{
    /// <summary>
    /// Unpacks the bits startBit to endBit (both included, bit 0 is the lowest) of a packed value
    /// </summary>
    public static class BitMath
    {
        public static int Unpack(short value, int startBit, int endBit)
        {
            return (value >> startBit) & (int)((1L << (endBit - startBit + 1)) - 1);
        }

        public static uint Unpack(long value, int startBit, int endBit)
        {
            return (uint)((ulong)value >> startBit & ((1UL << (endBit - startBit + 1)) - 1));
        }
    }
}
