/*
 * Abstract SdxItem base that only adds a Path string for derived types such as SdxStructure.
 */
using System.IO;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ResultsExplorer.Sdx
{
	public abstract class SdxMultiFormatItem : SdxItem
	{
		protected SdxMultiFormatItem( SdxItem parent, string nodeName ) : base( parent, nodeName ) { }

		public string Path { get; set; }
	}
}
