/*
 * Holds one section entry of a scenery file: its type, ID, offset, size and the section headers
 * that belong to it, with ItemCount summing their record counts.
 */
using System.Collections;

namespace WelnoVex.Flightsim.Scenery.SceneryFile
{
	public class SectionPointer
	{
		private SceneryElementID sectionType;
		private int sectionID;
		public int subSectionCount;
		public int sectionOffset;
		public int sectionSize;
		public ArrayList mySections = new ArrayList();

		public SceneryElementID SectionType
		{
			get 
			{
				return sectionType;
			}
			set 
			{
				sectionType = value;
			}
		}

		public int SectionID
		{
			get 
			{
				return sectionID;
			}
			set 
			{
				sectionID = value;
			}
		}

		public int ItemCount
		{
			get 
			{
				int recordCount = 0;
				// Every element of mySections must be a GeneralSectionHeader or the foreach cast
				// throws. An empty list gives 0, and two headers with 3 and 5 records give 8.
				foreach (GeneralSectionHeader section in mySections)
				{
					recordCount += section.recordCount;
				}
				return recordCount;
			}
		}
	}
}
