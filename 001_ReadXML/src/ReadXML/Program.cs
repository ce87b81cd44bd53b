/*
 * Converts a BGL scenery file to XML from the command line. Main takes the input and output paths
 * from the arguments and puts them in static fields; processFile then builds a SceneryFile from
 * the input and prints the text that Bgl2Xml returns.
 */
using System;

using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace ReadXML
{
    class Program
    {
        static string inFile = string.Empty;
        static string outFile = string.Empty;

        static SceneryFile sceneryFile = new SceneryFile();

        static void Main(string[] args)
        {
            // With one argument the output path is the input path plus .xml, so scenery.bgl
            // becomes scenery.bgl.xml. Zero arguments, or more than two, only print a message.
            switch (args.Length)
            {
                case 0:
                    Console.WriteLine("No Input File Specified");
                    break;
                case 1:
                    inFile = args[0];
                    outFile = args[0] + ".xml";
                    processFile();
                    break;
                case 2:
                    inFile = args[0];
                    outFile = args[1];
                    processFile();
                    break;
                default:
                    Console.WriteLine("Too many Parameters");
                    break;
            }
        }
        static void processFile()
        {
            try
            {
                Console.WriteLine("Decompiling.....");
                sceneryFile = new SceneryFile(inFile, FileType.BGL);
                Console.Write(sceneryFile.Bgl2Xml(outFile));
               
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace, so any failure propagates out of
                // Main.
                throw;
            }
        }
        void sceneryFile_LogEntry(object sender, LogEventArgs e)
        {
            // Only levels up to 1 are printed, indented three spaces per level, so a level 1
            // message gets three spaces.
            if (e.Level <= 1)
            { Console.WriteLine(new string(' ', e.Level * 3) + e.Message + Environment.NewLine); }
        }
    }
}
