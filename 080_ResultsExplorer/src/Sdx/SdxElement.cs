using System.Collections.Generic;

namespace ResultsExplorer.Sdx
{
	/// <summary>The structure's nodes, per analytical element id, in their order along the element.</summary>
	public class SdxElement : SdxItem
	{
		public SdxElement() : this( null, string.Empty ) { }
		private SdxElement( SdxItem parent, string nodeName ) : base( parent, nodeName )
		{
			this.Node = new Dictionary< long, SortedList< int, SdxNode > >();
		}

		public Dictionary< long, SortedList< int, SdxNode > > Node { get; set; }

		public static SdxElement Create( SdxItem parent )
		{
			SdxElement result = new SdxElement( parent, "elem" );
			return result;
		}

		public override bool IsValid()
		{
			return true;
		}
	}
}
