/*
 * Looks up the page's dialog and progress texts in the embedded Dialogs resources, each property
 * using its own name as the key.
 */
using System.Resources;

namespace Autodesk.LCASUIClient.Resources
{
    /// <summary>
    /// The page's dialog and progress texts (Dialogs.resx).
    /// </summary>
    internal static class Dialogs
    {
        /// <summary>
        /// The base name must match the embedded resource's full name, or each lookup fails.
        /// </summary>
        private static readonly ResourceManager s_resourceManager = new ResourceManager("Autodesk.LCASUIClient.Resources.Dialogs", typeof(Dialogs).Assembly);

        internal static string ValuesSaved => s_resourceManager.GetString(nameof(ValuesSaved));

        internal static string LoadCombinationsReadyToDownload => s_resourceManager.GetString(nameof(LoadCombinationsReadyToDownload));

        internal static string ProgressStatus => s_resourceManager.GetString(nameof(ProgressStatus));
    }
}
