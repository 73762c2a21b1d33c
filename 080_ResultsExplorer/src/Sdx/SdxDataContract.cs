namespace ResultsExplorer.Sdx
{
	/// <summary>Node names of the Sdx header's collections.</summary>
	public static class SdxDataContract
	{
		public const string sLoadCase = "lcs";
		public const string sElement = "els";
		public const string sResult = "ress";
		public const string sMeasureUnits = "measures";
		public const string sTree = "tree";
	}
}
