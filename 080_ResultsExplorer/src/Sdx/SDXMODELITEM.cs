/*
 * Describes one model element: a Revit id held both as a number and as an ElementId, an SdxLcs,
 * and a dictionary of SdxResultItemInfo keyed by int. Create places it under a parent with the
 * node name "el".
 */
namespace ResultsExplorer.Sdx
{
	public class SdxModelItem : SdxItem
	{
		public SdxModelItem() : this( null, string.Empty ) { }
		private SdxModelItem( SdxItem parent, string nodeName ) : base( parent, nodeName )
		{
			this.IdRevit    = -1;
            this.IdRevitMy  = null;
			this.Lcs		= SdxLcs.Create( parent );
			// The dictionary's key member name is taken from the IdPhysical property through an
			// expression, not a string literal.
			this.Result     = new SdxDictionary< int, SdxResultItemInfo >( parent, "resinf", SdxItem.GetMemberInfo< SdxResultItemInfo, int >( p => p.IdPhysical ).Name );
		}

		public long IdRevit { get; set; }
        public Autodesk.Revit.DB.ElementId IdRevitMy { get; set; }
		public SdxLcs Lcs { get; set; }
		public SdxDictionary< int, SdxResultItemInfo > Result { get; set; }

		#region FACTORY METHODS
		//
		// FACTORY METHODS
		//
		public static SdxModelItem Create( SdxItem parent )
		{
			SdxModelItem result = new SdxModelItem( parent, "el" );
			return result;
		}
		#endregion // FACTORY METHODS

		#region ABSTRACT MEMBER IMPLEMENTATIONS
		//
		// ABSTRACT MEMBER IMPLEMENTATIONS
		//
		public override bool IsValid()
		{
			// Only the two child objects are checked, so IdRevit may still be -1.
			return ( ( null != this.Lcs )
				&& ( null != this.Result ) );
		}
		#endregion // ABSTRACT MEMBER IMPLEMENTATIONS
	}
}
