/*
 * Registers the unit system updater on a one-wall model with a metric display unit and triggers it
 * on any change to walls. The test checks that editing the wall's mark still commits and the new
 * value persists. Execute is then called directly with null data.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;
using Xunit;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace ScenarioMicroApps.Tests
{
    public class UnitSystemUpdaterTests
    {
        [Fact]
        public void UpdaterRunsOnADocumentChangeAndTheCommitGoesThrough()
        {
            string path = Path.Combine(Path.GetTempPath(), $"units-{Guid.NewGuid():N}.json");
            File.WriteAllText(path, "{\"elements\": [{\"id\": 1, \"category\": \"OST_Walls\", \"name\": \"Wall\", \"parameters\": {\"Mark\": \"A\"}}]}");
            Document document = new Application().OpenDocumentFile(path);
            // The document stays usable after its backing file is deleted.
            File.Delete(path);
            document.DisplayUnitSystem = DisplayUnit.METRIC;
            var id = new UpdaterId(new AddInId(Guid.NewGuid()), Guid.NewGuid());
            // The same id is used to register the updater, add its trigger and unregister it.
            var updater = new FormaUnitSystemUpdater(id, null);
            UpdaterRegistry.RegisterUpdater(updater, document, true);
            try
            {
                UpdaterRegistry.AddTrigger(id, new ElementCategoryFilter(BuiltInCategory.OST_Walls), Element.GetChangeTypeAny());

                var transaction = new Transaction(document, "Set mark");
                transaction.Start();
                document.GetElement(new ElementId(1)).GetOrderedParameters().First(p => p.Definition.Name == "Mark").Set("B");

                // The commit runs the triggered updater, and a status of Committed shows that it
                // did not roll back the change.
                Assert.Equal(TransactionStatus.Committed, transaction.Commit());
                Assert.Equal("B", document.GetElement(new ElementId(1)).GetOrderedParameters().First(p => p.Definition.Name == "Mark").AsString());
                // No data: nothing to send.
                updater.Execute(null);
            }
            finally
            {
                // Unregistering in finally keeps a failed assertion from leaving the updater
                // registered on the document.
                UpdaterRegistry.UnregisterUpdaterInternal(id, document);
            }
        }
    }
}
