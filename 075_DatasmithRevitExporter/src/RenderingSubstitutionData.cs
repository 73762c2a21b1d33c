namespace DatasmithRevitExporter
{
	/// <summary>The renderer's library folder and the substitution folder a document's families are matched against.</summary>
	public class RenderingSubstitutionData
	{
		public RenderingSubstitutionData(string libraryPath, string substitutionPath)
		{
			LibraryPath = libraryPath ?? string.Empty;
			SubstitutionPath = substitutionPath ?? string.Empty;
		}

		public string LibraryPath { get; }

		public string SubstitutionPath { get; }
	}
}
