/*
 * Callback interfaces from the Lightbox data layer to the UI, used for external changes,
 * repository updates, change calculation, Dynamo scripts and change requests.
 */
using Autodesk.Revit.DB;

namespace Autodesk.LightboxDB
{
    internal interface IUIProxy
    {
        void ProcessExternalChanges(Document doc);
    }

    internal interface IUIProxyAssociations
    {
        void LighboxReposUpdated(string lbProjectId);
        void ChangesCalculationFinished(Document doc);
        void ExecuteDynamoScripts(Document doc, ElementId localElemId);
        void ExecuteAllChangesRequests(Document doc);
    }

}
