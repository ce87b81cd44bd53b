// Stand-in for BglComp.exe, the FSX SDK's BGL compiler (a host program that cannot be had here). It takes the XML
// file's path as its one argument, reads that file and says on standard output what it read (its FSData elements),
// or on standard error why it could not, and exits 0 or 1 to match. It writes no BGL.
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace BglComp
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: BglComp FILE.xml");
                return 1;
            }
            XElement root;
            try
            {
                root = XDocument.Load(args[0]).Root;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Console.Error.WriteLine("Cannot read " + args[0] + ": " + ex.Message);
                return 1;
            }
            catch (XmlException ex)
            {
                Console.Error.WriteLine(args[0] + " is not well-formed XML: " + ex.Message);
                return 1;
            }
            if (root.Name.LocalName != "FSData")
            {
                Console.Error.WriteLine(args[0] + " has no FSData root");
                return 1;
            }
            Console.WriteLine("Read " + args[0] + " (FSData version " + (string)root.Attribute("version") + ")");
            foreach (XElement element in root.Elements())
            {
                Console.WriteLine("  " + element.Name.LocalName + " " + string.Join(" ", element.Attributes().Select(a => a.Name.LocalName + "=\"" + a.Value + "\"")));
            }
            Console.WriteLine(root.Elements().Count() + " element(s) read; no BGL written (stand-in)");
            return 0;
        }
    }
}
