using System.Collections.Generic;

namespace DatasmithRevitExporter
{
	/// <summary>The export settings: where the scene's origin goes, how finely curved faces are cut, which parameter groups go out as metadata.</summary>
	public class FSettings
	{
		public enum EInsertionPoint
		{
			Default,
			BasePoint,
			SurveyPoint
		}

		public EInsertionPoint InsertionPoint { get; set; } = EInsertionPoint.Default;

		public int LevelOfTesselation { get; set; } = 8;

		/// <summary>The parameter groups (type ids) whose parameters are exported; empty exports all.</summary>
		public List<string> MetadataParamGroupsFilter { get; set; } = new List<string>();
	}
}
