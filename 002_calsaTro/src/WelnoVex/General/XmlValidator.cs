/*
 * Validates an XML file against one schema by reading it through a validating reader, and collects
 * each reported problem as a message with its line and position.
 */
using System.Collections;
using System.Xml;
using System.Xml.Schema;

namespace WelnoVex.General
{
    /// <summary>
    /// Validates an XML file against a schema file and lists the errors found
    /// </summary>
    public class XmlValidator
    {
        private string xsdFile;

        public XmlValidator(string xsdFile)
        {
            this.xsdFile = xsdFile;
        }

        public ArrayList Validate(string xmlFile)
        {
            ArrayList errors = new ArrayList();
            XmlReaderSettings settings = new XmlReaderSettings();
            // A null namespace takes the target namespace declared in the schema file.
            settings.Schemas.Add(null, xsdFile);
            settings.ValidationType = ValidationType.Schema;
            settings.ValidationEventHandler += delegate(object sender, ValidationEventArgs e)
            {
                errors.Add(string.Format("Line {0}, position {1}: {2}", e.Exception.LineNumber, e.Exception.LinePosition, e.Message));
            };
            using (XmlReader reader = XmlReader.Create(xmlFile, settings))
            {
                // Reading to the end drives validation; an empty list means no problems were
                // reported, while XML that is not well formed throws instead.
                while (reader.Read()) { }
            }
            return errors;
        }
    }
}
