/*
 * Describes how one result is shown for an item: its physical quantity and name, vector and
 * deformation flags, display type, and a direction held as an SdxXyz under the node name "vec".
 * Create uses the node name "res".
 */
namespace ResultsExplorer.Sdx
{
	public class SdxResultItemInfo : SdxItem
	{
		public SdxResultItemInfo() : this( null, string.Empty ) { }
		private SdxResultItemInfo( SdxItem parent, string nodeName ) : base( parent, nodeName )
		{
			this.Direction = new SdxXyz( parent, "vec" );
		}
		public SdxData.EPhysical Physical { get; set; }
		public int IdPhysical { get; set; }
		public string PhysicalName { get; set; }
		public bool IsVector { get; set; }
		public bool IsDeformation { get; set; }
		public SdxData.EDisplaType DisplayType { get; set; }
		public SdxXyz Direction { get; set; }


		#region FACTORY METHODS
		//
		// FACTORY METHODS
		//
		public static SdxResultItemInfo Create( SdxItem parent )
		{
			SdxResultItemInfo result = new SdxResultItemInfo( parent, "res" );
			return result;
		}
		#endregion // FACTORY METHODS

		#region ABSTRACT MEMBER IMPLEMENTATIONS
		//
		// ABSTRACT MEMBER IMPLEMENTATIONS
		//
		public override bool IsValid()
		{
			// For a plain SdxXyz direction, whose IsValid returns true, this check rests on
			// Physical alone; a null Direction throws here.
			return ( ( SdxData.EPhysical.I_NULL != this.Physical )
					&& ( this.Direction.IsValid() ) );
		}
		#endregion // ABSTRACT MEMBER IMPLEMENTATIONS
	}
}
