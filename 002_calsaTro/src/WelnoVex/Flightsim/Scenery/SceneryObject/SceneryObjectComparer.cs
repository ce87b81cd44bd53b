/*
 * Adapts SceneryBase.CompareTo to the non-generic IComparer, so a sort over scenery objects uses
 * whichever ComparisonType is set through CompareType.
 */
using System;
using System.Collections;
using WelnoVex.Flightsim.Scenery.SceneryObject;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
	public class SceneryObjectComparer: IComparer
	{
		#region Enumerations
		public enum ComparisonType
		{
			Alpha	= 0,
			Offset	= 1
		}
		#endregion
		#region Class Member Declarations
		/// <summary>
		/// Defaults to Alpha, the zero member, until CompareType is set.
		/// </summary>
		private ComparisonType comparisonType;
		#endregion
		#region Icomparer Implementations
		/// <summary>
		/// Both arguments must be SceneryBase. Null or any other type throws ArgumentException,
		/// because an is check is false for null.
		/// </summary>
		public int Compare(object x, object y)
		{
			SceneryBase node1;
			SceneryBase node2;

			if (x is SceneryBase) node1 = x as SceneryBase;
			else throw new ArgumentException("Object is not of type SceneryBase");
			if (y is SceneryBase) node2 = y as SceneryBase;
			else throw new ArgumentException("Object is not of type SceneryBase");

			return node1.CompareTo(node2, this.comparisonType);
		}
		#endregion
		#region Public Behaviours
		public ComparisonType CompareType
		{
			get{return this.comparisonType;}
			set{this.comparisonType = value;}
		}
		#endregion
	}
}
