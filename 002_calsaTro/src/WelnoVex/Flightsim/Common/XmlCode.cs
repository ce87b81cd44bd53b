/*
 * Builds XML text by appending fragments, each ending in CRLF, to one buffer. Callers manage the
 * element structure themselves. OpenElement writes "<name" and leaves the start tag open, and the
 * Attribute methods then add name="value" lines inside it. The tag is finished in one of three
 * ways: a CloseElement(name, value) overload or CloseElement() ends it with "/>", while a
 * CloseAttribute overload ends it with ">" so children can follow until CloseElement(name) writes
 * the end tag. Nothing checks that the calls are balanced.
 */
using System;
using System.Text;
using System.Globalization;

namespace WelnoVex.Flightsim.Common
{
	public class XmlCode
	{
		/// <summary>
		/// The single buffer every method appends to; it is never cleared, so one instance yields
		/// one document.
		/// </summary>
		private StringBuilder output = new StringBuilder();

		/// <summary>
		/// With addVersion true the text starts with a declaration naming ISO-8859-1; that is only
		/// text, and nothing here encodes the result.
		/// </summary>
		public XmlCode(bool addVersion)
		{
			if(addVersion)
			{
				output.Append("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\r\n");
			}
		}

        public XmlCode()
        {            
        }

		/// <summary>
		/// The start tag stays open with no "&gt;", so Attribute lines and then a CloseElement or
		/// CloseAttribute overload must follow.
		/// </summary>
		public void OpenElement(string name)
		{
			output.Append(String.Format("<{0}\r\n", name));
		}

		public void EmptyElement(string name)
		{
			output.Append(String.Format("<{0}/>\r\n", name));
		}

		/// <summary>
		/// Use this only for an element whose start tag was ended by CloseAttribute; one ended with
		/// "/&gt;" needs no end tag.
		/// </summary>
		public void CloseElement(string name)
		{
			output.Append("</" + name + ">\r\n");
		}

		/// <summary>
		/// Writes the last attribute and self-closes the tag, e.g. CloseElement("range", "5")
		/// appends range="5"/&gt;.
		/// </summary>
		public void CloseElement(string name, string value)
		{
			output.Append(name +"=\"" + value + "\"/>\r\n");
		}

		public void CloseElement()
		{
			output.Append("/>\r\n");
		}

		/// <summary>
		/// The invariant culture makes 1.5 come out as 1.5 on every machine, never with a locale's
		/// decimal comma.
		/// </summary>
		public void CloseElement(string name, double value)
		{
			output.Append(name +"=\"" + value.ToString(NumberFormatInfo.InvariantInfo) + "\"/>\r\n");
		}

		public void CloseElement(string name, double value, string format)
		{
			output.Append(name +"=\"" + value.ToString(format, NumberFormatInfo.InvariantInfo) + "\"/>\r\n");
		}

		public void CloseElement(string name, float value)
		{
			output.Append(name + "=\"" + value.ToString(NumberFormatInfo.InvariantInfo) + "\"/>\r\n");
		}

		public void CloseElement(string name, float value, string format)
		{
			output.Append(name + "=\"" + value.ToString(format, NumberFormatInfo.InvariantInfo) + "\"/>\r\n");
		}

		public void CloseElement(string name, int value)
		{
			output.Append(name + "=\"" + value.ToString(NumberFormatInfo.InvariantInfo) + "\"/>\r\n");
		}

		public void CloseElement(string name, int value, string format)
		{
			output.Append(name + "=\"" + value.ToString(format, NumberFormatInfo.InvariantInfo) + "\"/>\r\n");
		}

		/// <summary>
		/// bool.ToString gives True or False, which is upper-cased here to TRUE or FALSE.
		/// </summary>
		public void CloseElement(string name, bool value)
		{
			output.Append(name + "=\"" + value.ToString().ToUpper() + "\"/>\r\n");
		}

        /// <summary>
        /// With optional set, a null, empty or NOT_SET value writes nothing; without it, a null
        /// value yields empty quotes.
        /// </summary>
        public void Attribute(string name, string value, bool optional)
        {
            if (optional && (value == null || value.Length == 0))
                return;
            else if (optional & value == "NOT_SET")
                return;
            output.Append(name + "=\"" + value + "\"\r\n");
        }

		/// <summary>
		/// For numbers, optional means skip zero: Attribute("pitch", 0.0, "0.0", true) appends
		/// nothing, but with optional false it appends pitch="0.0".
		/// </summary>
		public void Attribute(string name, double value, string format, bool optional)
		{
			if (optional && value == 0)
				return;

			output.Append(name + "=\"" + value.ToString(format, NumberFormatInfo.InvariantInfo) + "\"\r\n");
		}

        public void Attribute(string name, double value, bool optional)
        {
            if(optional && value == 0)
                return;

            output.Append(name + "=\"" + value.ToString(NumberFormatInfo.InvariantInfo) + "\"\r\n");
        }

		public void Attribute(string name, float value, string format, bool optional)
		{
			if(optional && value == 0)
				return;

			output.Append(name + "=\"" + value.ToString(format, NumberFormatInfo.InvariantInfo) + "\"\r\n");
		}

        public void Attribute(string name, float value, bool optional)
        {
            if(optional && value == 0)
                return;

            output.Append(name + "=\"" + value.ToString(NumberFormatInfo.InvariantInfo) + "\"\r\n");
        }

		public void Attribute(string name, int value, string format, bool optional)
		{
			if(optional && value == 0)
				return;

			output.Append(name + "=\"" + value.ToString(format, NumberFormatInfo.InvariantInfo) + "\"\r\n");
		}

        public void Attribute(string name, int value, bool optional)
        {
            if(optional && value == 0)
                return;

            output.Append(name + "=\"" + value.ToString(NumberFormatInfo.InvariantInfo) + "\"\r\n");
        }

        /// <summary>
        /// The optional flag is not consulted, so the value is always written as TRUE or FALSE.
        /// </summary>
        public void Attribute(string name, bool value, bool optional)
        {
            output.Append(name + "=\"" + value.ToString().ToUpper() + "\"\r\n");
        }
		
        /// <summary>
        /// These short overloads forward with optional false, so empty or zero values are still
        /// written.
        /// </summary>
        public void Attribute(string name, string value)
        {
            Attribute(name, value, false);
        }

        public void Attribute(string name, double value)
        {
            Attribute(name, value, false);
        }

        public void Attribute(string name, double value, string format)
        {
            Attribute(name, value, format, false);
        }

        public void Attribute(string name, bool value)
        {
            Attribute(name, value, false);
        }

		/// <summary>
		/// These match the CloseElement(name, value) overloads but end the start tag with "&gt;",
		/// leaving the element open for children and a later CloseElement(name).
		/// </summary>
		public void CloseAttribute(string name, string value)
		{
			output.Append(name +"=\"" + value + "\">\r\n");
		}

		public void CloseAttribute()
		{
			output.Append(">\r\n");
		}

		public void CloseAttribute(string name, double value)
		{
			output.Append(name +"=\"" + value.ToString(NumberFormatInfo.InvariantInfo) + "\">\r\n");
		}

		public void CloseAttribute(string name, double value, string format)
		{
			output.Append(name +"=\"" + value.ToString(format, NumberFormatInfo.InvariantInfo) + "\">\r\n");
		}

		public void CloseAttribute(string name, float value)
		{
			output.Append(name + "=\"" + value.ToString(NumberFormatInfo.InvariantInfo) + "\">\r\n");
		}

		public void CloseAttribute(string name, float value, string format)
		{
			output.Append(name + "=\"" + value.ToString(format, NumberFormatInfo.InvariantInfo) + "\">\r\n");
		}

		public void CloseAttribute(string name, int value)
		{
			output.Append(name + "=\"" + value.ToString(NumberFormatInfo.InvariantInfo) + "\">\r\n");
		}

		public void CloseAttribute(string name, int value, string format)
		{
			output.Append(name + "=\"" + value.ToString(format, NumberFormatInfo.InvariantInfo) + "\">\r\n");
		}

		public void CloseAttribute(string name, bool value)
		{
			output.Append(name + "=\"" + value.ToString().ToUpper() + "\">\r\n");
		}

		public void Comment(string value)
		{
			output.Append("<!-- " + value + " -->\r\n");
		}

        /// <summary>
        /// This method simply inserts text it assumes is valid XML.
        /// </summary>
        public void Include(string include)
        {
            output.Append(include + "\r\n");
        }

		/// <summary>
		/// Each read builds a new string from the buffer without resetting it, so later appends
		/// show up in later reads.
		/// </summary>
		public string Output
		{
			get { return output.ToString(); }
		}
	}
}
