/*
 * A list of SdxTreePhysical entries tagged with one EMeasure, forming the middle level beneath an
 * SdxTreeGroup.
 */
namespace ResultsExplorer.Sdx
{
	public class SdxTreeMeasure : SdxList< SdxTreePhysical >
	{
		public SdxTreeMeasure() : this( null, string.Empty ) { }
		public SdxTreeMeasure( SdxItem parent, string nodeName ) : base( parent, nodeName ) { }

		public SdxData.EMeasure Measure { get; set; }
	}
}
