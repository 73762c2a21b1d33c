/*
 * Stores the minimum and maximum of one result for one load case as a node of the Sdx tree, made
 * through Create under the node name "ex". It counts as valid only once a load case id is set.
 */
namespace ResultsExplorer.Sdx
{
	/// <summary>Minimum and maximum of one result for one load case.</summary>
	public class SdxExtreme : SdxItem
	{
		public SdxExtreme() : this( null, string.Empty ) { }
		private SdxExtreme( SdxItem parent, string nodeName ) : base( parent, nodeName )
		{
			this.IdLoadCase = Autodesk.Revit.DB.ElementId.InvalidElementId;
			// The extremes start inverted, so any real value is at most MinValue and at least Max.
			this.MinValue = double.MaxValue;
			this.Max = double.MinValue;
		}

		public Autodesk.Revit.DB.ElementId IdLoadCase { get; set; }
		public double MinValue { get; set; }
		public double Max { get; set; }

		public static SdxExtreme Create( SdxItem parent )
		{
			SdxExtreme result = new SdxExtreme( parent, "ex" );
			return result;
		}

		public override bool IsValid()
		{
			return ( Autodesk.Revit.DB.ElementId.InvalidElementId != this.IdLoadCase );
		}
	}
}
