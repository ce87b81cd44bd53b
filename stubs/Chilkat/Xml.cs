// Replacement for Chilkat.Xml (a commercial XML component that cannot be had here): the members the library
// calls, handed on to System.Xml.Linq. ZipTree packs the whole tree into this node as deflated, base64 text;
// UnzipTree restores it.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Chilkat
{
    public class Xml
    {
        private XElement element;

        public Xml()
        {
            element = new XElement("unnamed");
        }

        private Xml(XElement element)
        {
            this.element = element;
        }

        public string Tag
        {
            get { return element.Name.LocalName; }
        }

        public int NumAttributes
        {
            get { return element.Attributes().Count(); }
        }

        public int NumChildren
        {
            get { return element.Elements().Count(); }
        }

        public string GetAttributeName(int index)
        {
            XAttribute attribute = element.Attributes().ElementAtOrDefault(index);
            if (attribute == null) return null;
            if (attribute.IsNamespaceDeclaration)
                return attribute.Name.Namespace == XNamespace.None ? "xmlns" : "xmlns:" + attribute.Name.LocalName;
            string prefix = attribute.Name.Namespace == XNamespace.None ? null : element.GetPrefixOfNamespace(attribute.Name.Namespace);
            return prefix == null ? attribute.Name.LocalName : prefix + ":" + attribute.Name.LocalName;
        }

        public string GetAttributeValue(int index)
        {
            XAttribute attribute = element.Attributes().ElementAtOrDefault(index);
            return attribute == null ? null : attribute.Value;
        }

        public Xml GetChild(int index)
        {
            XElement child = element.Elements().ElementAtOrDefault(index);
            return child == null ? null : new Xml(child);
        }

        public Xml FirstChild()
        {
            return GetChild(0);
        }

        public bool LoadXml(string xml)
        {
            try
            {
                element = XDocument.Parse(xml).Root;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool LoadXmlFile(string path)
        {
            try
            {
                element = XDocument.Load(path).Root;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool SaveXml(string path)
        {
            try
            {
                new XDocument(new XDeclaration("1.0", "utf-8", null), element).Save(path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void ZipTree()
        {
            MemoryStream packed = new MemoryStream();
            using (DeflateStream deflate = new DeflateStream(packed, CompressionMode.Compress))
            {
                byte[] text = Encoding.UTF8.GetBytes(element.ToString(SaveOptions.DisableFormatting));
                deflate.Write(text, 0, text.Length);
            }
            element.RemoveAll();
            element.Value = Convert.ToBase64String(packed.ToArray());
        }

        public bool UnzipTree()
        {
            try
            {
                MemoryStream unpacked = new MemoryStream();
                using (DeflateStream inflate = new DeflateStream(new MemoryStream(Convert.FromBase64String(element.Value)), CompressionMode.Decompress))
                {
                    inflate.CopyTo(unpacked);
                }
                XElement tree = XElement.Parse(Encoding.UTF8.GetString(unpacked.ToArray()));
                element.Name = tree.Name;
                element.ReplaceAttributes(tree.Attributes());
                element.ReplaceNodes(tree.Nodes());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
