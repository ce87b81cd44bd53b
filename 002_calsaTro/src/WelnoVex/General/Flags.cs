namespace WelnoVex.General
{
    /// <summary>
    /// Reads and sets single bits of a flags value (bit 0 is the lowest)
    /// </summary>
    public class Flags
    {
        public bool Get(int value, int bit)
        {
            return ((value >> bit) & 1) == 1;
        }

        public void Set(ref byte value, int bit, bool state)
        {
            if (state)
                value = (byte)(value | (1 << bit));
            else
                value = (byte)(value & ~(1 << bit));
        }
    }
}
