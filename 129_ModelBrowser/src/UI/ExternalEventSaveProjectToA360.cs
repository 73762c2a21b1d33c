using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelBrowser.ExternalEvents;

namespace ModelBrowser.UI
{
    /// <summary>
    /// Saves the active document to the cloud folder the save-as page picked (parameters: account
    /// GUID, project GUID, folder id, model name, region).
    /// </summary>
    public class ExternalEventSaveProjectToA360 : IExternalEventHandler
    {
        public void Execute(UIApplication app)
        {
            object[] parameters = ModelBrowserApplication.EventMgr?.GetParameters(ExternalEventTaskType.SaveProjectToA360);
            Document document = app.ActiveUIDocument?.Document;
            if (parameters == null || parameters.Length < 4 || document == null)
                return;
            try
            {
                document.SaveAsCloudModel((Guid)parameters[0], (Guid)parameters[1], parameters[2] as string, parameters[3] as string);
                JournalUtils.JournalInitializationStatus(GetName(), "saved as cloud model " + document.Title);
            }
            catch (Exception e)
            {
                JournalUtils.JournalInitializationException(GetName(), "save as cloud model failed: ", e);
            }
        }

        public string GetName()
        {
            return "ModelBrowser.SaveProjectToA360";
        }
    }
}
