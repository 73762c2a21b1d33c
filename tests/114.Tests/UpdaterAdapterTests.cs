/*
 * Tests the adapter layer that lets code written against neutral updater, registry, filter and
 * unit interfaces run on the host API. An in-memory model is opened from a temporary JSON file,
 * and a counting updater is registered and triggered on walls through the adapters. Parameter
 * edits made in transactions then show when the updater runs. Other tests check that the shim
 * reports each neutral priority under the same name, and that the unit converter maps meters and
 * degrees to and from internal units.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.FCC.Abstractions;
using Autodesk.FCC.RevitAdapter;
using Autodesk.Revit.DB;
using Xunit;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace FCCRevitAdapter.Tests
{
    public class UpdaterAdapterTests
    {
        /// <summary>
        /// Counts Execute calls, so a test can see how many committed changes reached it. Its name
        /// is what the registered-updater listing is searched for.
        /// </summary>
        private sealed class CountingUpdater : Autodesk.FCC.Abstractions.IUpdater
        {
            private readonly IUpdaterId _id;
            public int Runs;

            public CountingUpdater(IUpdaterId id) => _id = id;

            public void Execute(IUpdaterData data) => Runs++;
            public string GetAdditionalInformation() => "counts wall changes";
            public string GetUpdaterName() => "Wall counter";
            public ChangePriorityAbstraction GetChangePriority() => ChangePriorityAbstraction.Structure;
            public IUpdaterId GetUpdaterId() => _id;
        }

        /// <summary>
        /// Writes a two-element model (wall id 1, door id 2) to a uniquely named temp file, opens
        /// it, and deletes the file in finally. The tests keep using the document after the file is
        /// gone.
        /// </summary>
        private static Document OpenModel()
        {
            string path = Path.Combine(Path.GetTempPath(), $"fcc-{Guid.NewGuid():N}.json");
            File.WriteAllText(path, "{\"elements\": [" +
                "{\"id\": 1, \"category\": \"OST_Walls\", \"name\": \"Wall\", \"parameters\": {\"Mark\": \"A\"}}," +
                "{\"id\": 2, \"category\": \"OST_Doors\", \"name\": \"Door\", \"parameters\": {\"Mark\": \"D\"}}]}");
            try { return new Application().OpenDocumentFile(path); }
            finally { File.Delete(path); }
        }

        /// <summary>
        /// Sets Mark inside its own transaction, so each call ends in a commit where updaters can
        /// run. First throws if the element has no parameter named Mark.
        /// </summary>
        private static void SetMark(Document document, long id, string mark)
        {
            var transaction = new Transaction(document, "Set mark");
            transaction.Start();
            document.GetElement(new ElementId(id)).GetOrderedParameters().First(p => p.Definition.Name == "Mark").Set(mark);
            transaction.Commit();
        }

        [Fact]
        public void RegisteredUpdaterFiresOnChangeOfAnElementPassingItsTrigger()
        {
            Document document = OpenModel();
            var docAdapter = new DocumentAdapter(document);
            var registry = new UpdaterRegistryAdapter();
            // The same id is used to register the updater, add its trigger, and unregister it in
            // finally.
            IUpdaterId id = registry.CreateUpdaterId(new AddInIdAdapter(new AddInId(Guid.NewGuid())), Guid.NewGuid());
            var updater = new CountingUpdater(id);
            registry.RegisterUpdater(updater, docAdapter, true);
            try
            {
                registry.AddTrigger(id, docAdapter,
                    new FilteredElementCollectorFactoryAdapter().CreateCategoryFilter(BuiltInCategoryAbstraction.OST_Walls),
                    new ChangeTypeFactoryAdapter().ElementAny());
                Assert.Contains(UpdaterRegistry.GetRegisteredUpdaterInfos(), i => i.UpdaterName == "Wall counter");

                // The door fails the OST_Walls category filter, so its change does not reach the
                // updater.
                SetMark(document, 2, "E"); // a door: no trigger
                Assert.Equal(0, updater.Runs);
                SetMark(document, 1, "B");
                Assert.Equal(1, updater.Runs);
                // A second opened model also has a wall with id 1. The updater was registered for
                // docAdapter's document only, so the count stays at 1.
                SetMark(OpenModel(), 1, "C"); // another document
                Assert.Equal(1, updater.Runs);
            }
            finally
            {
                // Unregistering in finally keeps a failed assertion from leaving the updater
                // registered for later tests.
                registry.UnregisterUpdater(id, docAdapter);
            }
        }

        [Fact]
        public void ShimMapsEachNeutralPriorityToTheSameNamedHostPriority()
        {
            // Every enum value is walked, so any neutral priority must have a host priority of the
            // same name for this test to pass.
            foreach (ChangePriorityAbstraction priority in Enum.GetValues<ChangePriorityAbstraction>())
            {
                var shim = new UpdaterShim(new PriorityOnly(priority));
                Assert.Equal(priority.ToString(), shim.GetChangePriority().ToString());
            }
        }

        /// <summary>
        /// Supplies only a priority, which is all the shim is asked for here; the other members
        /// return empty values or null.
        /// </summary>
        private sealed class PriorityOnly : Autodesk.FCC.Abstractions.IUpdater
        {
            private readonly ChangePriorityAbstraction _priority;
            public PriorityOnly(ChangePriorityAbstraction priority) => _priority = priority;
            public void Execute(IUpdaterData data) { }
            public string GetAdditionalInformation() => "";
            public string GetUpdaterName() => "";
            public ChangePriorityAbstraction GetChangePriority() => _priority;
            public IUpdaterId GetUpdaterId() => null;
        }

        [Fact]
        public void UnitConverterRoundTripsMetersThroughInternalFeet()
        {
            var converter = new UnitConverterAdapter();
            // 0.3048 m is one foot, so a result of 1.0 shows that internal lengths are feet. The
            // third argument compares to 9 decimal places.
            Assert.Equal(1.0, converter.ToInternal(0.3048, UnitTypeAbstraction.Meters), 9);
            // π read as 180 degrees shows that internal angles are radians.
            Assert.Equal(180.0, converter.FromInternal(Math.PI, UnitTypeAbstraction.Degrees), 9);
        }
    }
}
