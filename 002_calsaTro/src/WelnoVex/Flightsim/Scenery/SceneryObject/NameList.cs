using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing.Design;
using System.Windows.Forms;
using Designers=System.ComponentModel.Design.Serialization;

using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    [Serializable]
    public class NameList : SceneryBase
    {
        public int ReturnPointer;
        short numberRegionNames, numberCountryNames, numberStateNames, numberCityNames, numberAirportNames, numberICAOIdents;
        int offsetRegionList, offsetCountryList, offsetStateList, offsetCityList, offsetAirportList, offsetICAOIdentList;

        string[] regions, countries, states, cities, airports;
        int recordStart;

        List<FSNameRecord> nameRecords = new List<FSNameRecord>();

        public NameList(string objectName, byte[] rawdata)
        {
            type = SceneryObjectType.NameList;
            name = objectName;

            if (rawdata.Length > 1) Decompile(rawdata);

            compiler = SceneryFile.FSCompiler.BGLComp;
        }

        // Output for CMP and BGL
        public override string Code(FSVersion compileVersion, SceneryFile.FileType fileType)
        {
            StringBuilder sb = new StringBuilder();

            return sb.ToString();
        }
        
        // Output for Drawing
        public override ObjectDraw Draw()
        {
            throw new Exception("Not implemented");
        }

        public override void Decompile(byte[] rawdata)
        {
            // All counts and offsets are read from fixed header positions, and each offset is a
            // byte position within rawdata itself.
            numberRegionNames = BitConverter.ToInt16(rawdata, 6);
            numberCountryNames = BitConverter.ToInt16(rawdata, 8);
            numberStateNames = BitConverter.ToInt16(rawdata, 10);
            numberCityNames = BitConverter.ToInt16(rawdata, 12);
            numberAirportNames = BitConverter.ToInt16(rawdata, 14);
            numberICAOIdents = BitConverter.ToInt16(rawdata, 16);

            offsetRegionList = BitConverter.ToInt32(rawdata, 18);
            offsetCountryList = BitConverter.ToInt32(rawdata, 22);
            offsetStateList = BitConverter.ToInt32(rawdata, 26);
            offsetCityList = BitConverter.ToInt32(rawdata, 30);
            offsetAirportList = BitConverter.ToInt32(rawdata, 34);
            offsetICAOIdentList = BitConverter.ToInt32(rawdata, 38);

            regions = getNames(rawdata, numberRegionNames, offsetRegionList);
            countries = getNames(rawdata, numberCountryNames, offsetCountryList);
            states = getNames(rawdata, numberStateNames, offsetStateList);
            cities = getNames(rawdata, numberCityNames, offsetCityList);
            airports = getNames(rawdata, numberAirportNames, offsetAirportList);

            // This call must follow the getNames calls, because each record indexes the region,
            // country, state, city and airport tables.
            getICAO(rawdata);

            ReturnPointer = offsetICAOIdentList + (numberICAOIdents * 20);
        }

        /// <summary>
        /// Each 20-byte record holds a region index at byte 0 and a country index at byte 1. The
        /// Int16 at byte 2 holds the state index, which BitMath.Unpack extracts with 4 and 15. City
        /// and airport indexes are Int16 values at bytes 4 and 6, and the ICAO value is at byte 8.
        /// Bytes 12 to 19 are not read.
        /// </summary>
        private void getICAO(byte[] rawdata)
        {
            int ptr = offsetICAOIdentList;

            for (int c = 0; c < numberICAOIdents; c++)
            {
                FSNameRecord nr = new FSNameRecord();

                // Region and state fall back to an empty string when their tables are empty.
                // Country, city and airport have no such fallback, so their tables must cover
                // every index used.
                if (regions.Length > 0)
                {
                    nr.Region = regions[rawdata[ptr]];
                }
                else
                {
                    nr.Region = string.Empty;
                }
                nr.Country = countries[rawdata[ptr + 1]];
                if (states.Length > 0)
                {
                    nr.State = states[General.BitMath.Unpack(BitConverter.ToInt16(rawdata, ptr + 2), 4, 15)];
                }
                else
                {
                    nr.State = string.Empty;
                }
                nr.City = cities[BitConverter.ToInt16(rawdata, ptr + 4)];
                nr.Airport = airports[BitConverter.ToInt16(rawdata, ptr + 6)];

                nr.ICAO.Bgl = BitConverter.ToUInt32(rawdata, ptr + 8);

                nameRecords.Add(nr);

                ptr += 20;
            }
        }

        /// <summary>
        /// The table at start holds count Int32 pointers, and the text pool begins right after them
        /// at start + count*4. Each pointer is a character index into the pool as returned by
        /// FSConvert.ConvertBitString. For example, a pool of A, B, NUL, C, D, NUL with pointers 0
        /// and 3 yields AB and CD.
        /// </summary>
        private string[] getNames(byte[] rawdata, int count, int start)
        {
            string[] tmp = new string[count];

            // Get bit pattern
            string ptn = FSConvert.ConvertBitString(BitConverter.ToString(rawdata, start + (count * 4)), false);

            // Build string array
            string nam;
            for (int c = 0; c < count; c++)
            {
                nam = string.Empty;

                int ptr = BitConverter.ToInt32(rawdata, start + (c * 4));

                // This first read only primes the loop. If the pointer lands on a NUL, the loop is
                // skipped and the name is empty.
                string current = ptn.Substring(ptr, 1);
                while (current != "\0")
                {
                    current = ptn.Substring(ptr, 1);
                    nam += current;
                    ptr++;
                }

                // Characters are collected up to and including the terminating NUL, which is then
                // trimmed off.
                if (nam.Length > 0)
                    tmp[c] = nam.Substring(0, nam.Length - 1);
                else
                    tmp[c] = string.Empty;
            }

            return tmp;
        }

        /// <summary>
        /// The list holds one record per ICAO ident, in the same order as the table.
        /// </summary>
        public List<FSNameRecord> NameRecords
        {
            get { return nameRecords; }
        }
    }


}
