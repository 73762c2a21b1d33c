/*
 * The leaf of the group, measure and physical tree, holding a physical quantity and its display
 * name; it has no factory and always reports itself valid.
 */
namespace ResultsExplorer.Sdx
{
	public class SdxTreePhysical : SdxItem
	{
		public SdxTreePhysical() : this( null, string.Empty ) { }
		public SdxTreePhysical( SdxItem parent, string nodeName ) : base( parent, nodeName ) { }

		public SdxData.EPhysical Physical { get; set; }
		public string PhysicalName { get; set; }

		#region ABSTRACT MEMBER IMPLEMENTATIONS
		//
		// ABSTRACT MEMBER IMPLEMENTATIONS
		//
		public override bool IsValid()
		{
			return true;
		}
		#endregion // ABSTRACT MEMBER IMPLEMENTATIONS
	}
}
