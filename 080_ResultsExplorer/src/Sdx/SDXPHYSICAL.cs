/*
 * Collects result values for one physical quantity in sorted lists, grouped first by Revit element
 * id and then by node id, while tracking the smallest and largest value added. Each
 * SdxPhysicalValue carries its element id, node id, a scalar value and two XYZ points, and Add
 * takes only values whose IsValid passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace ResultsExplorer.Sdx
{
	public class SdxPhysical : SdxItem
	{
		private SdxPhysical( SdxItem parent, string nodeName ) : base( parent, nodeName )
		{
			this.Value = new SortedList<int, SortedList<int, SdxPhysicalValue>>();
			// Starting at negative and positive infinity lets the first added value become both
			// Max and Min; with nothing added they stay at these infinities.
			this.Max = double.NegativeInfinity;
			this.Min = double.PositiveInfinity;
		}

		public string Path { get; set; }
		public Autodesk.Revit.DB.ElementId IdLoadCase { get; set; }
		public SdxData.EPhysical Id { get; set; }
		public double Max { get; private set; }
		public double Min { get; private set; }
		public SortedList<int, SortedList<int, SdxPhysicalValue>> Value { get; set; }

		#region FACTORY METHODS
		//
		// FACTORY METHODS
		//
		public static SdxPhysical Create ()
		{
			SdxPhysical result = new SdxPhysical( null, "s_res" );
			return result;
		}
		#endregion // FACTORY METHODS

		public static string GetFileName( string idLoadCase, int idPhysical )
		{
			return SdxData.GetResultFileName( idLoadCase, idPhysical );
		}

		public void Add( SdxPhysicalValue value )
		{
			// Null or invalid values are dropped without notice.
			if ( ( null == value ) || ( !value.IsValid() ) ) { return; }

			if ( !this.Value.ContainsKey( (int)value.IdRevit ) ) {
				this.Value.Add( (int)value.IdRevit, new SortedList<int, SdxPhysicalValue>() );
			}
			// A second value for the same element and node replaces the first one in the inner
			// list.
			if ( this.Value[ (int)value.IdRevit ].ContainsKey( value.IdNode ) ) {
				this.Value[ (int)value.IdRevit ].Remove( value.IdNode );
			}
			this.Value[ (int)value.IdRevit ].Add( value.IdNode, value );
			// For example, after values 2.0, -1.5 and 4.0, Max is 4.0 and Min is -1.5.
			this.Max = Math.Max( value.Value, this.Max );
			this.Min = Math.Min( value.Value, this.Min );
		}

		public override bool IsValid()
		{
			return true;
		}
	}


	public class SdxPhysicalValue : SdxItem
	{
		public SdxPhysicalValue() : this( null, string.Empty ) { }
		private SdxPhysicalValue( SdxItem parent, string nodeName ) : base( parent, nodeName )
		{
			this.Point = new Autodesk.Revit.DB.XYZ();
			this.ValueXYZ = new Autodesk.Revit.DB.XYZ();
		}

		public long IdRevit { get; set; }
		public int IdNode { get; set; }
		public double Value { get; set; }
		public Autodesk.Revit.DB.XYZ ValueXYZ { get; set; }
		public Autodesk.Revit.DB.XYZ Point { get; set; }

		#region FACTORY METHODS

		public static SdxPhysicalValue Create( SdxItem parent )
		{
			SdxPhysicalValue result = new SdxPhysicalValue( parent, "v" );
			return result;
		}
		#endregion // FACTORY METHODS

		#region ABSTRACT MEMBER IMPLEMENTATIONS
		//
		// ABSTRACT MEMBER IMPLEMENTATIONS
		//
		public override bool IsValid()
		{
			// An element id of 0 passes but a node id of 0 does not. Both default to 0, so a new
			// value is rejected until IdNode is set.
			return ( ( this.IdRevit > -1 )
				&& ( this.IdNode > 0 ) );
		}
		#endregion // ABSTRACT MEMBER IMPLEMENTATIONS
	}
}
