using System;
using Chilkat;
using WelnoVex.Flightsim;
using WelnoVex.Flightsim.Types;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Scenery.SceneryElement;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
	[Serializable]
	public class Trigger : SceneryBase
	{
		private TriggerType triggerType = TriggerType.REFUEL_REPAIR;
		private FSAltitude triggerHeight = new FSAltitude();

		public Trigger(string objectName, byte[] rawdata, int offset, SceneryBase parent)
		{
			this.parent = parent;
			this.offset = offset;

			constructor(objectName);
			// Data of one byte or less keeps the REFUEL_REPAIR default and adds no child.
			if (rawdata.Length > 1)
				Decompile(rawdata);
		}

		public Trigger(string objectName, Chilkat.Xml xmlNode, SceneryBase parent)
		{
			this.parent = parent;

			constructor(objectName);
			ReadXml(xmlNode);
		}

		private void constructor(string objectName)
		{
			type = SceneryObjectType.Trigger;
			if (objectName != string.Empty)
				name = objectName;
			else
				name = type.ToString();
			compiler = FSCompiler.BGLComp;

			loadChildren();
		}

		protected override void loadChildren()
		{
			base.loadChildren();

			// Registers FuelTrigger and WeatherTrigger as the child kinds this object may hold;
			// treeOrder lists them in the same order.
			children.Add(MetaDataFactory.New(SceneryObjectType.FuelTrigger, 0, 1));
			children.Add(MetaDataFactory.New(SceneryObjectType.WeatherTrigger, 0, 1));
			
			treeOrder = "FuelTrigger,WeatherTrigger";
		}

		public override string Code(FSVersion compileVersion, FileType fileType)
		{
			XmlCode buffer = new XmlCode(false);

			buffer.OpenElement("Trigger");
			if (fileType == FileType.SDE)
				buffer.Include(base.Code(compileVersion, fileType));

			buffer.Attribute("type", triggerType.ToString(), false);
			buffer.CloseAttribute("triggerHeight", triggerHeight.Value, triggerHeight.Format);

			// Children are written in items order, after the trigger's own attributes.
			foreach (SceneryBase child in items)
			{
				buffer.Include(child.Code(compileVersion, fileType));
			}

			buffer.CloseElement("Trigger");
			return buffer.Output;
		}

		public override ObjectDraw Draw()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#region Decompile
		public override void Decompile(byte[] rawdata)
		{
			base.Decompile(rawdata);

			addOffset("type", 0, DataType.Word);
			addOffset("triggerHeight", 2, DataType.Float);

			// A 2-byte type word at offset 0 and a 4-byte float height at offset 2 make a 6-byte
			// header; everything after the header belongs to the child.
			triggerType = (TriggerType)BitConverter.ToUInt16(rawdata, 0);
			triggerHeight.Meters = BitConverter.ToSingle(rawdata, 2);

			int cnt;
			switch(triggerType)
			{
				case TriggerType.REFUEL_REPAIR:
					// For example, a 26-byte record passes bytes 6 to 25 (20 bytes) to the child,
					// which gets offset + 6 as its own offset. Types other than these two add no
					// child.
					cnt = rawdata.Length - 6;
					SceneryBase child1 = new FuelTrigger("FuelData", ByteArray.Get(rawdata, 6, cnt), offset + 6, this);
					items.Add(child1);
					break;

				case TriggerType.WEATHER:
					cnt = rawdata.Length - 6;
					SceneryBase child2 = new WeatherTrigger("WeatherData", ByteArray.Get(rawdata, 6, cnt), offset + 6, this);
					items.Add(child2);
					break;
			}
		}
		#endregion

		#region XML
		public override void ReadXml(Chilkat.Xml data)
		{
			base.ReadXml(data);

			int cnt = xmlNode.NumAttributes;
			string attrib;
			string value;

			for(int i = 0; i < cnt; i++)
			{
				attrib = xmlNode.GetAttributeName(i);
				// Attributes beginning with "sde" are passed over; any name other than type and
				// triggerHeight throws.
				if (attrib.Substring(0, 3) == "sde")
					continue;
				value = xmlNode.GetAttributeValue(i);
				switch (attrib)
				{
					case "type":
						triggerType = (TriggerType)Enum.Parse(typeof(TriggerType), value);
						break;
					case "triggerHeight":
						triggerHeight.Xml = value;
						break;

					default:
						throw new Exception("Unknown attribute " + attrib + " found");
				}
			}
			cnt = xmlNode.NumChildren;
			SceneryBase child = new SceneryBase();
			for(int i = 0; i < cnt; i++)
			{
				// Each child tag maps to an object kind: Fuel, TriggerWeatherData or Vertex. Any
				// other tag throws before anything is added, so items only grows by recognised
				// children.
				switch (xmlNode.GetChild(i).Tag)
				{
					case "Fuel":
						child = ObjectFactory.New("FuelTrigger", xmlNode.GetChild(i).Tag, xmlNode.GetChild(i), this);
						break;
					case "TriggerWeatherData":
						child = ObjectFactory.New("WeatherTrigger", xmlNode.GetChild(i).Tag, xmlNode.GetChild(i), this);
						break;
					case "Vertex":
						child = ObjectFactory.New("BiasVertex", xmlNode.GetChild(i).Tag, xmlNode.GetChild(i), this);
						break;

					default:
						throw new Exception("Unexpected Type: " + xmlNode.GetChild(i).Tag + " Encountered");
				}
				items.Add(child);
			}
		}
		#endregion

		#region Properties
		public TriggerType TriggerType
		{
			get { return triggerType; }
			set { triggerType = value; }
		}

		public double TriggerHeight
		{
			get { return triggerHeight.Value; }
			set { triggerHeight.Value = value; }
		}
		#endregion
	}
}
