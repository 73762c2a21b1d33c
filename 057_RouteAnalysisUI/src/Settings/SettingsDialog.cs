/*
 * Base window for the settings dialogs. Its document constructor points the static
 * LengthUnitConverter at the document, and a context help request opens the topic named "HDialog_"
 * plus the window's Name.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.UI.Windows;
using RouteAnalysisUI.Converters;

namespace RouteAnalysisUI.Settings
{
    public class SettingsDialog : ChildWindow
    {
        public SettingsDialog()
        {
            // Default ctor needed for WPF designer
        }

        public SettingsDialog(Document doc)
        {
            LengthUnitConverter.Document = doc;
        }

        protected override bool OnContextHelp()
        {
            ContextualHelp contextualHelp = new ContextualHelp(ContextualHelpType.ContextId, "HDialog_" + Name);
            contextualHelp.Launch();
            return true;
        }
    }
}
