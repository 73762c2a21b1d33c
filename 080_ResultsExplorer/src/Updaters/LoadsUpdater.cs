/*
 * Forwards load combination deletions and additions reported by Revit to static handlers on
 * ResultsExplorerClass, passing the document path for deletions and the document itself for
 * additions.
 */
using Autodesk.Revit.DB;
using ResultsExplorer.Explorer;

namespace ResultsExplorer.Updaters
{
    internal class LoadsUpdater : IUpdater
    {
        public static Guid UpdaterId = new("372F2CA2-62E6-4815-B096-1B30ABB14BE5");
        public static Guid AddinId = new("47598B3B-B687-41FB-BFD3-D94BA5AEC068");

        // Implement Execute from IUpdater Interface
        public void Execute(UpdaterData data)
        {

            Document document = data.GetDocument();
            // A null document skips both notifications; deletions are sent before additions, and
            // each handler runs only when its id set is non-empty.
            if (document != null)
            {
                //Load combination element deleted
                if (data.GetDeletedElementIds().Count > 0)
                    ResultsExplorerClass.OnEvent_Revit_LoadsCombinationDeleted(document.PathName, data.GetDeletedElementIds());

                if (data.GetAddedElementIds().Count > 0)
                    ResultsExplorerClass.OnEvent_Revit_LoadsCombinationAdded(document, data.GetAddedElementIds());

            }
        }
        public string GetAdditionalInformation()
        {
            return "Results Explorer loads updater";
        }

        public ChangePriority GetChangePriority()
        {
            return ChangePriority.FloorsRoofsStructuralWalls;
        }

        public UpdaterId GetUpdaterId()
        {
            // A new UpdaterId is built on each call from the two static GUIDs, so both must keep
            // their values for Revit to recognize the registered updater.
            return new UpdaterId(new AddInId(AddinId), UpdaterId);
        }

        public string GetUpdaterName()
        {
            return "Results Explorer loads updater";
        }
    }
}
