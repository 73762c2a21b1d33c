/*
 * Picks which Results Explorer variant is active from Revit debug-mode switches and fixed
 * settings.
 */
using Autodesk.Revit;
using Autodesk.UI.Windows;
using Autodesk.UI.Windows.WebOnDesktop;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ResultsExplorer.Resources;
using ResultsExplorer.Dialog;
using ResultsExplorer.Addin;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using ResultsExplorer.Explorer;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Attributes;
using ResultsExplorer.Sdx;
using Newtonsoft.Json;

namespace ResultsExplorer
{
    class DebugModeHelper
    {
        private static readonly bool _useLocalNodeServer = false;
        /// <summary>
        /// A value of 0 follows the debug-mode switch, 1 forces the old UI, and any other value
        /// forces the new one.
        /// </summary>
        private static int mode = 0;

        public static bool IsNewResultsExplorer()
        {
            // With the default of 0, the new UI is used unless the EnableOldResultsExplorerUI
            // debug mode is set.
            if(mode == 0)
                return !Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("EnableOldResultsExplorerUI");
            if (mode == 1)
                return false;
            return true;
        }

        public static bool IsWebUIResultsExplorerTest()
        {
            return Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("WebUI_ResultsExplorer_Test");
        }

        public static bool UseLocalNodeServer()
        {
            // Returns the readonly field, which is false, so the panel loads the resexpui page
            // instead of the localhost address.
            return _useLocalNodeServer;
        }
    }
}
