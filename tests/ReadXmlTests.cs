/*
 * Runs the ReadXML console program in-process and checks what it prints and the XML file it
 * writes. The three cases are a converted airport record, the call with no arguments, and a file
 * whose header id was altered. runMain swaps Console.Out for a StringWriter around a reflective
 * call to Main, so the printed text comes back as a string.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    public class ReadXmlTests
    {
        static string runMain(params string[] args)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // Main is static and non-public, so it is found with those binding flags, and the
                // argument array is passed as its single parameter. An exception thrown inside it
                // arrives wrapped in TargetInvocationException.
                Type program = Assembly.Load("ReadXML").GetType("ReadXML.Program");
                program.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
            }
            finally
            {
                // Restoring the writer in finally keeps a failing run from leaving later tests
                // writing into this StringWriter.
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void ConvertsAnAirportRecordToXml()
        {
            string folder = Files.NewFolder();
            string bgl = Bgl.Write(Path.Combine(folder, "airport.bgl"),
                Bgl.General(0x03, 1, Records.Airport(0x3C, "KSEA", 47.449, -122.309, 131.978f, Bgl.Record(0x19, "Seattle Tacoma"))));
            string xmlFile = Path.Combine(folder, "out.xml");

            string printed = runMain(bgl, xmlFile);

            Assert.Contains("Decompiling", printed);
            Assert.Contains("Decompiler Output", printed);
            XElement root = XDocument.Load(xmlFile).Root;
            Assert.Equal("FSData", root.Name.LocalName);
            XElement airport = Assert.Single(root.Elements("Airport"));
            Assert.Equal("KSEA", (string)airport.Attribute("ident"));
            Assert.Equal("Seattle Tacoma", (string)airport.Attribute("name"));
        }

        [Fact]
        public void WithoutArgumentsSaysNoInputFile()
        {
            Assert.Equal("No Input File Specified", runMain().Trim());
        }

        [Fact]
        public void RejectsAFileWhoseBglIdIsWrong()
        {
            string folder = Files.NewFolder();
            string bgl = Bgl.Write(Path.Combine(folder, "bad.bgl"), Bgl.General(0x03, 1, Records.Airport(0x3C, "KSEA", 47, -122, 0, new byte[0])));
            byte[] data = File.ReadAllBytes(bgl);
            // Bgl.Write stores 513 as the bytes 0x01 0x02. Making the first byte 0x02 reads as
            // 0x0202 = 514, the value the message reports.
            data[0] = 0x02;
            File.WriteAllBytes(bgl, data);

            string printed = runMain(bgl, Path.Combine(folder, "bad.xml"));

            Assert.Contains("BGL ID 514 not correct", printed);
            // The output file is still written, with an empty FSData root.
            Assert.Empty(XDocument.Load(Path.Combine(folder, "bad.xml")).Root.Elements());
        }
    }
}
