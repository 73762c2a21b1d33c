namespace DatasmithRevitExporter
{
	/// <summary>An installed version of the real-time renderer: its program and its registry key path.</summary>
	public class TMVersion
	{
		public TMVersion(string exePath, string regPath)
		{
			ExePath = exePath;
			RegPath = regPath;
		}

		public string ExePath { get; }

		public string RegPath { get; }
	}
}
