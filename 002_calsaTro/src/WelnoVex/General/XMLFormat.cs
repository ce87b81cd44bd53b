/*
 * Re-indents XML text by reading it node by node and writing it back through an indenting writer,
 * keeping any XML declaration as it was.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace WelnoVex.General
{
    /// <summary>
    /// Indents an XML document, or a fragment of sibling elements, by the given number of spaces a level
    /// </summary>
    public class XMLFormat
    {
        public string Format(string xml, int indent)
        {
            StringBuilder output = new StringBuilder();
            xml = xml.Trim();
            // The writer omits declarations, so the declaration is copied by hand onto its own
            // line and cut from the input.
            if (xml.StartsWith("<?xml"))
            {
                int end = xml.IndexOf("?>") + 2;
                output.Append(xml.Substring(0, end) + "\r\n");
                xml = xml.Substring(end);
            }
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.ConformanceLevel = ConformanceLevel.Fragment;
            settings.OmitXmlDeclaration = true;
            settings.Indent = true;
            settings.IndentChars = new string(' ', indent);
            settings.NewLineChars = "\r\n";
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.ConformanceLevel = ConformanceLevel.Fragment;
            // Whitespace is ignored, so the old indentation and line breaks are replaced rather
            // than kept.
            readerSettings.IgnoreWhitespace = true;
            using (XmlReader reader = XmlReader.Create(new StringReader(xml), readerSettings))
            using (XmlWriter writer = XmlWriter.Create(output, settings))
            {
                reader.Read();
                while (!reader.EOF)
                {
                    // WriteNode copies the current node with its subtree and moves the reader past
                    // it, so each pass handles one top-level sibling until EOF.
                    writer.WriteNode(reader, true);
                }
            }
            // The output is read after the using block, once the writer has been disposed and
            // flushed.
            return output.ToString();
        }
    }
}
