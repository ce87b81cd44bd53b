namespace WelnoVex.General
{
    /// <summary>
    /// Unpacks the bits startBit to endBit (both included, bit 0 is the lowest) of a packed value.
    /// A field narrower than a byte is read as a signed (two's complement) number, as the enumerations
    /// that receive such fields expect (ParkingType.GATE_SMALL = -8, TaxiPathLine.DASHED = -2); a uint
    /// value is read unsigned throughout.
    /// </summary>
    public static class BitMath
    {
        public static int Unpack(short value, int startBit, int endBit)
        {
            return (int)narrowSigned((ushort)value >> startBit, endBit - startBit + 1);
        }

        public static uint Unpack(long value, int startBit, int endBit)
        {
            return (uint)narrowSigned(value >> startBit, endBit - startBit + 1);
        }

        public static uint Unpack(uint value, int startBit, int endBit)
        {
            return (uint)((value >> startBit) & ((1L << (endBit - startBit + 1)) - 1));
        }

        private static long narrowSigned(long value, int width)
        {
            long field = value & ((1L << width) - 1);
            if (width < 8 && field >= 1L << (width - 1))
                field -= 1L << width;
            return field;
        }
    }
}
