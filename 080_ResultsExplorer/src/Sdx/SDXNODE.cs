/*
 * A point, with its coordinates taken from SdxXyz, tagged with several id numbers that all start
 * at -1. It counts as valid once IdRevit is zero or more, whatever the other ids hold. Create
 * gives it the node name "pt".
 */
namespace ResultsExplorer.Sdx
{
	public class SdxNode : SdxXyz
	{
		public SdxNode() : this( null, string.Empty ) { }
		private SdxNode( SdxItem parent, string nodeName ) : base( parent, nodeName )
		{
			this.IdRevit		= -1;
			this.IdRobot		= -1;
			this.IdCalcElement	= -1;
			// This chained assignment sets both IdRelative and Id to -1.
			this.IdRelative		=
			this.Id				= -1;
		}

		public long IdRevit { get; set; }
		public int IdRobot { get; set; }
		/// <summary>Za vegu je idCalcElement == idRobot, a za gredu je idCalcElement == idMember</summary>
		public int IdCalcElement { get; set; }
		public long IdRelative { get; set; }
		public int Id { get; set; }

		#region FACTORY METHODS
		//
		// FACTORY METHODS
		//
		public static SdxNode Create( SdxItem parent )
		{
			SdxNode result = new SdxNode( parent, "pt" );
			return result;
		}
		#endregion // FACTORY METHODS

		#region ABSTRACT MEMBER IMPLEMENTATIONS
		//
		// ABSTRACT MEMBER IMPLEMENTATIONS
		//
		public override bool IsValid()
		{
			return ( this.IdRevit >= 0 );
		}
		#endregion // ABSTRACT MEMBER IMPLEMENTATIONS
	}
}
