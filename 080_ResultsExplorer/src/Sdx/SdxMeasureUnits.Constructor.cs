namespace ResultsExplorer.Sdx
{
	public partial class SdxMeasureUnits
	{
		// Units are keyed by their name.
		private SdxMeasureUnits( SdxItem parent, string nodeName )
			: base( parent, nodeName, GetMemberInfo< SdxUnitInfo, string >( p => p.Name ) )
		{
		}
	}
}
