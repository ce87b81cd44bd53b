using System;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// Flightsim ident (ICAO, navaid or fix), coded in base 38 like FSRegion
    /// </summary>
    public class FSIdent
    {
        //constants
        //---------------
        String elements     = "  0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        //variables
        //---------------
        uint ident;
        bool packed;

        /// <param name="packed">true where Bgl is the record's ident dword as stored (the ident in bits 5-31),
        /// false where the caller has already unpacked it</param>
        public FSIdent(bool packed)
        {
            this.packed = packed;
        }

        public uint Bgl
        {
            // When packed, the low 5 bits of the dword are dropped on set and come back as zero on
            // get.
            get{ return packed ? ident << 5 : ident;}
            set{ ident = packed ? value >> 5 : value;}
        }

        public String ID
        {
            get{return decode(ident);}
            set{ident = encode(value);}
        }

        private String decode(uint input)
        {
            String rtn = String.Empty;

            // Base-38 digits, most significant first. Indexes 0 and 1 are both spaces, and these
            // are trimmed. For example, 848 = 22*38 + 12 decodes to "KA", and 0 decodes to an
            // empty string.
            while(input > 0)
            {
                rtn = elements[(int)(input % 38)] + rtn;
                input /= 38;
            }
            return rtn.Trim();
        }

        private uint encode(String value)
        {
            uint rtn = 0;

            foreach(Char c in value.Trim().ToUpper())
            {
                // The search starts at index 2, so 'A' encodes as 12 and "KA" as 848.
                rtn = rtn * 38 + (uint)elements.IndexOf(c, 2);
            }
            return rtn;
        }

    }//end Class
}
