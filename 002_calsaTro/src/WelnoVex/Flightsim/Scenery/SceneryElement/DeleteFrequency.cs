/*
 * Holds one frequency deletion entry, a frequency and a communication type. It is built either
 * from raw bytes through the base decoder or from an XML node whose attributes it parses, and it
 * is written back as a DeleteFrequency XML element.
 */
namespace WelnoVex.Flightsim.Scenery.SceneryElement {
	using System;
	using Scenery.SceneryObject;

	[Serializable()]
	public class DeleteFrequency : SceneryBase {
		private double frequency;
		private WelnoVex.Flightsim.Enumerations.ComType comType;


		/// <summary>
		/// Raw-data path: parent and offset are stored before the shared setup, and decoding is
		/// skipped when rawdata has fewer than two bytes.
		/// </summary>
		public DeleteFrequency(string objectName, byte[] rawdata, int offset, SceneryBase parent) {
			this.parent = parent;
			this.offset = offset;
			constructor(objectName);
			if(rawdata.Length > 1)
				Decompile(rawdata);
		}

		public DeleteFrequency(string objectName, Chilkat.Xml xmlNode, SceneryBase parent) {
			this.parent = parent;
			constructor(objectName);
			ReadXml(xmlNode);
		}



		private void constructor(string objectName) {
			type = WelnoVex.Flightsim.Enumerations.SceneryObjectType.DeleteFrequency;
			Constructor(objectName);
			compiler = SceneryFile.FSCompiler.BGLComp;
		}

		public override string Code(WelnoVex.Flightsim.Enumerations.FSVersion compileVersion, SceneryFile.FileType fileType) {
			Common.XmlCode code = new WelnoVex.Flightsim.Common.XmlCode(false);
			code.OpenElement("DeleteFrequency");
			if(fileType == WelnoVex.Flightsim.Scenery.SceneryFile.FileType.SDE)
				code.Include(base.Code(compileVersion, fileType));
			// For SDE output the base element's code comes before the frequency attribute.
			// CloseElement then adds type, the enum name of comType, and ends the element.
			code.Attribute("frequency", frequency, false);
			code.CloseElement("type", comType.ToString());
			return code.Output;
		}

		public void Decompile(byte[] rawdata) {
			base.Decompile(rawdata);
		}

		public override void ReadXml(Chilkat.Xml data) {
			base.ReadXml(data);
			int cnt = xmlNode.NumAttributes;
			string att;
			string text;

			for(int i = 0; i < cnt; i++) {
				att = xmlNode.GetAttributeName(i);
				// Attributes starting with sde are skipped here. Every other name must be
				// frequency or type, or the read stops with an exception. Frequency is parsed with
				// invariant culture, so 121.5 is read with a dot whatever the machine locale.
				if(att.Substring(0, 3) != "sde") {
					text = xmlNode.GetAttributeValue(i);
					switch(att) {
						case "frequency":
							frequency = double.Parse(text, System.Globalization.NumberFormatInfo.InvariantInfo);
							break;
						case "type":
							comType = (WelnoVex.Flightsim.Enumerations.ComType)System.Enum.Parse(typeof(WelnoVex.Flightsim.Enumerations.ComType), text);
							break;
						default:
							throw new System.Exception("Unknown attribute " + att + " found");
					}
				}
			}
		}
	}
}
