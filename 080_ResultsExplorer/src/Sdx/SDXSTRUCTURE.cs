/*
 * Root item of the structure model, created without a parent under the node name "s_model",
 * holding one SdxElement built in its constructor. It inherits Path, always reports itself valid,
 * and asks SdxData for its file name with an empty load case and "STRUCTURE".
 */
using System.Collections.Generic;
using System.IO;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ResultsExplorer.Sdx
{
	public class SdxStructure : SdxMultiFormatItem
	{
		private SdxStructure( SdxItem parent, string nodeName ) : base( parent, nodeName )
		{
			this.Element = SdxElement.Create ( parent );
		}
		public SdxElement Element { get; set; }

		#region FACTORY METHODS
		//
		// FACTORY METHODS
		//
		public static SdxStructure Create()
		{
			SdxStructure result = new SdxStructure( null, "s_model" );
			return result;
		}
		#endregion // FACTORY METHODS

		public static string GetFileName()
		{
			return ResultsExplorer.Sdx.SdxData.GetResultFileName( string.Empty, "STRUCTURE" );
		}

		public override bool IsValid()
		{
			return true;
		}

		public static string MergeFiles( List<string> paths, string outputDirectory )
		{
			// A null or empty path list returns string.Empty at once.
			if ( paths.IsNullOrEmpty() )
			{ return string.Empty; }

			SdxStructure result = null;
			foreach( string current in paths )
			{
				SdxStructure currentStructure = SdxStructure.Create();
			}

			return result.Path;
		}
	}

}
