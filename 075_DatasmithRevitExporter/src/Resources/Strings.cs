/*
 * Gives the exporter's transaction names from the resource table, each looked up by its own
 * property name through one shared manager.
 */
using System.Resources;

namespace DatasmithRevitResources
{
	/// <summary>The exporter's texts shown in the host (transaction names), from Strings.resx.</summary>
	public static class Strings
	{
		private static ResourceManager resourceManager;

		/// <summary>
		/// Created on first access and reused by every later lookup.
		/// </summary>
		private static ResourceManager ResourceManager => resourceManager ??= new ResourceManager("DatasmithRevitResources.Strings", typeof(Strings).Assembly);

		public static string TransactionSaveSubstitutionSettings => ResourceManager.GetString(nameof(TransactionSaveSubstitutionSettings));

		public static string TransactionSetSubstitutionParameter => ResourceManager.GetString(nameof(TransactionSetSubstitutionParameter));
	}
}
