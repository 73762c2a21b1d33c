/*
 * Holds one load case entry: its Revit element id, its name and three flags, with a compact
 * ToString for display and a validity check. Create builds it under a parent with the node name
 * "lc".
 */
namespace ResultsExplorer.Sdx
{
	public class SdxLoadCase : SdxItem
	{
		public SdxLoadCase() : this( null, string.Empty ) { }
		internal SdxLoadCase( SdxItem parent, string nodeName ) : base( parent, nodeName )
		{
			this.Id				= null;
			this.Name			= string.Empty;
			this.IsEnvelope		= false;
			this.IsNotEmpty		= true;
			this.IsCombination	= false;
		}

		public Autodesk.Revit.DB.ElementId Id { get; set; }
		public string Name { get; set; }
		public bool IsEnvelope { get; set; }
		public bool IsCombination { get; set; }
		public bool IsNotEmpty { get; set; }

		#region FACTORY METHODS
		//
		// FACTORY METHODS
		//
		public static SdxLoadCase Create( SdxItem parent )
		{
			SdxLoadCase result = new SdxLoadCase( parent, "lc" );
			return result;
		}
		#endregion // FACTORY METHODS

		#region ABSTRACT MEMBER IMPLEMENTATIONS
		//
		// ABSTRACT MEMBER IMPLEMENTATIONS
		//
		public override string ToString()
		{
			// Upper case marks a set flag and lower case a clear one, so a non-envelope case with
			// IsNotEmpty true starts with "|eV|".
			return string.Format( "|{0}{1}| [{2}] {3}",
				( this.IsEnvelope ? "E" : "e" ),
				( this.IsNotEmpty ? "V" : "v" ),
				this.Id,
				this.Name );
		}

		public override bool IsValid()
		{
			// A freshly built case fails this check because Id starts null and Name starts empty.
			return ( ( null != this.Id )
				&& ( !string.IsNullOrEmpty( this.Name ) ) );
		}
		#endregion // ABSTRACT MEMBER IMPLEMENTATIONS
	}
}
