/*
 * Plain settable URI strings for the issues browser UI and its panes, associated models and view
 * settings pages; nothing here checks or parses them.
 */
using Autodesk.Extensions;

namespace Autodesk.Revit.Issues.Management.Configuration
{
    public class BrowserOptions
    {
        public string IssuesUiUri { get; set; }
        
        public string IssuePickingModePaneUri { get; set; }
        
        public string IssueCreatingModePaneUri { get; set; }
        
        public string AssociatedModelsUri { get; set; }
        
        public string ViewSettingsUri { get; set; }
        
    }
}
