/*
 * Registers a Revit updater that, when triggered, reads each modified element and compares its
 * name with "Project Units" without keeping the outcome, so it alters no state.
 */
using Autodesk.Revit.DB;
namespace ResultsExplorer.Updaters
{
    internal class UnitsUpdater : IUpdater
    {
        public static Guid UpdaterId = new("0489675E-B167-4AA7-81E4-01BD70203A1B");
        public static Guid AddinId = new("47598B3B-B687-41FB-BFD3-D94BA5AEC068");

        // Implement Execute from IUpdater Interface
        public void Execute(UpdaterData data)
        {
            ICollection<ElementId> updatedElementIds = data.GetModifiedElementIds();

            foreach (ElementId id in updatedElementIds)
            {
                // GetElement can return null for an id, which the check below skips.
                Element e = data.GetDocument().GetElement(id);

                if (e != null)
                {
                    _ = e.Name == "Project Units";
                }
            }
        }
        public string GetAdditionalInformation()
        {
            return "Results Explorer units updater";
        }

        public ChangePriority GetChangePriority()
        {
            return ChangePriority.FloorsRoofsStructuralWalls;
        }

        public UpdaterId GetUpdaterId()
        {
            // Shares the add-in GUID with the loads updater; only the updater GUID tells the two
            // apart.
            return new UpdaterId(new AddInId(AddinId), UpdaterId);
        }

        public string GetUpdaterName()
        {
            return "Results Explorer units updater";
        }
    }
}
