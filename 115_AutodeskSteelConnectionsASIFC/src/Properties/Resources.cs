/*
 * Each status text is looked up by its own property name on every read, through one shared
 * ResourceManager, in the current UI culture; a name missing from the table yields null.
 */
using System.Resources;

namespace Autodesk.SteelConnections.ASIFC.Properties
{
   /// <summary>
   /// The exporter's status texts, read from its embedded resource table.
   /// </summary>
   internal static class Resources
   {
      /// <summary>
      /// The base name must match the embedded table's manifest name, or each lookup throws
      /// MissingManifestResourceException.
      /// </summary>
      private static readonly ResourceManager s_resourceManager = new ResourceManager("Autodesk.SteelConnections.ASIFC.Properties.Resources", typeof(Resources).Assembly);

      internal static string IFCExportFabricationElementsStart => s_resourceManager.GetString(nameof(IFCExportFabricationElementsStart));

      internal static string IFCExportProcessFabricationElements => s_resourceManager.GetString(nameof(IFCExportProcessFabricationElements));

      internal static string IFCExportFabricationElementsComplete => s_resourceManager.GetString(nameof(IFCExportFabricationElementsComplete));
   }
}
