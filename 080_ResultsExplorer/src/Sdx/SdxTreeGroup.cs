/*
 * A list of SdxTreeMeasure entries tagged with one EGroup, forming the top level of a group,
 * measure and physical tree.
 */
namespace ResultsExplorer.Sdx
{
	public class SdxTreeGroup : SdxList< SdxTreeMeasure >
	{
		public SdxTreeGroup() : this( null, string.Empty ) { }
		public SdxTreeGroup( SdxItem parent, string nodeName ) : base( parent, nodeName ) { }

		public SdxData.EGroup Group { get; set; }
	}
}
