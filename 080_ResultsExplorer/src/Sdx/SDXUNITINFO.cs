/*
 * A named unit with a multiplier, created under the node name "unit"; it is valid once Name is
 * non-empty.
 */
namespace ResultsExplorer.Sdx
{
	public class SdxUnitInfo : SdxItem
	{
		public SdxUnitInfo() : this( null, string.Empty ) { }
		private SdxUnitInfo( SdxItem parent, string nodeName ) : base( parent, nodeName )
		{
			this.Name = string.Empty;
			// Multiplier starts at 0 and IsValid does not check it, so a named unit passes with a
			// zero multiplier.
			this.Multiplier = 0;
		}

		public string Name { get; set; }
		public double Multiplier { get; set; }

		#region FACTORY METHODS
		//
		// FACTORY METHODS
		//
		public static SdxUnitInfo Create( SdxItem parent )
		{
			SdxUnitInfo result = new SdxUnitInfo( parent, "unit" );
			return result;
		}
		#endregion // FACTORY METHODS

		#region ABSTRACT MEMBER IMPLEMENTATIONS
		//
		// ABSTRACT MEMBER IMPLEMENTATIONS
		//
		public override bool IsValid()
		{
			return ( !string.IsNullOrEmpty( this.Name ) );
		}
		#endregion // ABSTRACT MEMBER IMPLEMENTATIONS
	}
}
