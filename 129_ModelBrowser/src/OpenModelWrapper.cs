using System;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelBrowser.ExternalEvents;
using Newtonsoft.Json;

namespace ModelBrowser
{
    /// <summary>
    /// Opens the model a page picked (a cloud model by its GUIDs, or a local file by path) in the
    /// host's API context.
    /// </summary>
    public static class OpenModelWrapper
    {
        public static void Execute(UIApplication revitApp, Control control, string action, string itemJson)
        {
            RevitFileInfo item = JsonConvert.DeserializeObject<RevitFileInfo>(itemJson ?? "null");
            if (item == null)
            {
                JournalUtils.JournalInitializationStatus("OpenModelWrapper", "no model to " + action);
                return;
            }
            JournalUtils.JournalInitializationStatus("OpenModelWrapper", action + " " + (item.Name ?? item.Path ?? item.ModelGuid));
            if (item.IsCloudModel)
            {
                ModelPath path = GetCloudModelPath(item);
                revitApp.Application.OpenDocumentFile(path, new OpenOptions());
            }
            else
            {
                revitApp.OpenAndActivateDocument(item.Path);
            }
        }

        /// <summary>The cloud path of a model the page names by region, project and model GUIDs.</summary>
        internal static ModelPath GetCloudModelPath(RevitFileInfo item)
        {
            return ModelPathUtils.ConvertCloudGUIDsToCloudPath(item.Region, new Guid(item.ProjectGuid), new Guid(item.ModelGuid));
        }
    }
}
