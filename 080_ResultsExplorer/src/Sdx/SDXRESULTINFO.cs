/*
 * Describes one result quantity: which physical value it is, its measure type, whether an envelope
 * exists, and a dictionary of SdxExtreme entries keyed by load case ElementId. It starts with
 * I_NULL and MeasureType 0, so it stays invalid until both are set. Create uses the node name
 * "res".
 */
namespace ResultsExplorer.Sdx
{
	public class SdxResultInfo : SdxItem
	{
		public SdxResultInfo() : this( null, string.Empty ) { }
		private SdxResultInfo( SdxItem parent, string nodeName ) : base( parent, nodeName )
		{
			this.Physical = SdxData.EPhysical.I_NULL;
			this.IdPhysical = -1;
			this.HasEnvelope = false;
			this.MeasureType = 0;
			// The dictionary's key member name comes from SdxExtreme.IdLoadCase through an
			// expression, not a literal.
			this.LoadCaseExtremes = new SdxDictionary< Autodesk.Revit.DB.ElementId, SdxExtreme >( parent, "ex", SdxItem.GetMemberInfo< SdxExtreme, Autodesk.Revit.DB.ElementId >( p => p.IdLoadCase ).Name );

		}

		public SdxData.EPhysical Physical { get; set; }
		public string PhysicalName { get; set; }
		public int IdPhysical { get; set; }
		public bool HasEnvelope { get; set; }
		public int MeasureType { get; set; }
		public SdxDictionary< Autodesk.Revit.DB.ElementId, SdxExtreme > LoadCaseExtremes { get; set; }

		#region FACTORY METHODS
		//
		// FACTORY METHODS
		//
		public static SdxResultInfo Create( SdxItem parent )
		{
			SdxResultInfo result = new SdxResultInfo( parent, "res" );
			return result;
		}
		#endregion // FACTORY METHODS

		#region ABSTRACT MEMBER IMPLEMENTATIONS
		//
		// ABSTRACT MEMBER IMPLEMENTATIONS
		//
		public override bool IsValid()
		{
			return ( ( SdxData.EPhysical.I_NULL != this.Physical )
				&& ( 0 != this.MeasureType ) );
		}
		#endregion // ABSTRACT MEMBER IMPLEMENTATIONS
	}
}
