/*
 * Stores a region code as one integer and converts it to and from text through ID, with each
 * character a base-38 digit taken from elements. An empty ID maps to 0 and back.
 */
using System;
using WelnoVex.General;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;

namespace WelnoVex.Flightsim.Types
{
    /// <summary>
    /// Flightsim Region
    /// </summary>
    public class FSRegion
    {
        //constants
        //---------------
        String elements     = "  0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        
        //variables
        //---------------
        int region;

        public int Bgl
        {
            get{ return region;}
            set{ region = value;}
        }

        public String ID
        {
            get{return decode(region);}
            set{region = encode(value);}
        }

        private String decode(int input)
        {
            Char[] region = new Char[2];

            if(input == 0) return String.Empty;

            int i = 0;

            // Only two digits are read, least significant first, then reversed; longer IDs do not
            // round-trip.
            while(i < 2 && input > 0) 
            {
                region[i] = elements[input % 38];

                i++;
                input /= 38;
            }
            String rtn  = new String(region);
            rtn         = General.Common.NthField(rtn, "\x0000" , 1);
            return  General.Common.ReverseString(rtn);
        }

        private int encode(String ident)
        {
            if(ident.Length == 0)
                return 0;
            
            int rtn     = 0;
            
            for(int i = 0 ; i < ident.Length ; i++)
            {
                Char c  = ident[i];
                int o   = c;

                // Digits map to 2–11 and capitals to 12–37, their places in elements. For K1: K
                // gives 22, so rtn is 836; then 1 gives 3, so rtn is 31882. The final division
                // leaves 839, which decode turns back into K1.
                if(c < (Char)58) 
                {
                    o-=46;
                }
                else if(c > (Char)64) 
                {
                    o-=53;
                }
                rtn = (rtn + o) * 38;
            }
            rtn /= 38;
            return rtn;
        }

    }//end Class
}
