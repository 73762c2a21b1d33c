/*
 * Tests the adapters that wrap host document types behind interfaces such as IDocument, IElement
 * and IView. xUnit builds a new instance for each test, so every test starts from its own host
 * document holding a 3D view, a drafting view, a 3D view family type, a phase, a material, a plain
 * element and a sheet. Doc wraps that document in a new DocumentAdapter on each access, and
 * Services builds a fresh container from AddRevitAPIAdapters. Changes made through an adapter are
 * checked on the host objects, which shows the adapters write through instead of keeping their own
 * state.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.API.Wrappers.ApplicationServices.Impl;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Events;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using Autodesk.Revit.API.Wrappers.Factories;
using Autodesk.Revit.API.Wrappers.Factories.ExtensibleStorage;
using Autodesk.Revit.API.Wrappers.Factories.Impl;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using Host = Autodesk.Revit.DB;

namespace Autodesk.Revit.API.Wrappers.Tests
{
    public class AdapterTests
    {
        /// <summary>
        /// The host model the adapters wrap; the constructor fills it before each test.
        /// </summary>
        private readonly Host.Document _doc = new Host.Document { Title = "Small model" };
        private readonly Host.View3D _view3D = new Host.View3D { Name = "3D" };
        private readonly Host.ViewDrafting _drafting = new Host.ViewDrafting { Name = "Details" };
        private readonly Host.ViewFamilyType _type3D = new Host.ViewFamilyType { Name = "3D View", ViewFamily = Host.ViewFamily.ThreeDimensional };
        private readonly Host.Phase _phase = new Host.Phase { Name = "New Construction" };
        private readonly Host.Material _material = new Host.Material { Name = "Steel", Color = new Host.Color(10, 20, 30) };
        private readonly Host.Element _wall = new Host.Element { Name = "Wall 1" };

        public AdapterTests()
        {
            // The sheet gets no field because only the collector test sees it, as the third view.
            foreach (Host.Element e in new Host.Element[] { _view3D, _drafting, _type3D, _phase, _material, _wall, new Host.ViewSheet { Name = "A101" } })
            {
                _doc.AddElement(e);
            }
        }

        /// <summary>
        /// Each access returns a new adapter over the same host document; tests that need one
        /// stable adapter instance keep it in a local.
        /// </summary>
        private IDocument Doc => new DocumentAdapter(_doc);

        /// <summary>
        /// Every call builds a new provider, so singletons are not shared between calls.
        /// </summary>
        private static IServiceProvider Services() => new ServiceCollection().AddRevitAPIAdapters().BuildServiceProvider();

        [Fact]
        public void CollectorFindsViewsWithTheirOwnAdapters()
        {
            // The collector filters by the adapter interface type, not by a host class.
            IFilteredElementCollector views = Services().GetRequiredService<IFilteredElementCollectorFactory>().Create(Doc).OfClass(typeof(IView));

            // Each view comes back as its own specific adapter, in the order the elements were
            // added: 3D, drafting, then sheet. The first interface whose name starts with "IView"
            // and that is not IView itself names that adapter.
            Assert.Equal(new[] { "IView3D", "IViewDrafting", "IViewSheet" },
                views.Select(v => v.GetType().GetInterfaces().First(i => i.Name.StartsWith("IView") && i != typeof(IView)).Name));
            // A collector factory given only a ViewFactory rejects a non-view class such as IPhase
            // with ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => new FilteredElementCollectorFactory(new ViewFactory()).Create(Doc).OfClass(typeof(IPhase)));
        }

        [Fact]
        public void GetElementWrapsMaterialsAndMissesAsNull()
        {
            // A material is wrapped as a MaterialAdapter whose colour passes the host bytes
            // through, so Color(10, 20, 30) reads back green 20.
            var material = Assert.IsType<MaterialAdapter>(Doc.GetElement(new ElementIdAdapter(_material.Id)));
            Assert.Equal((byte)20, material.Color.Green);
            // Looking up by UniqueId works too, and a plain element gets the generic
            // ElementAdapter.
            Assert.IsType<ElementAdapter>(Doc.GetElement(_wall.UniqueId));
            // An id that is not in the document returns null and does not throw.
            Assert.Null(Doc.GetElement(new ElementIdAdapter(new Host.ElementId(999))));
        }

        [Theory]
        [InlineData(true, "Wall 2", TransactionStatus.Committed)]
        [InlineData(false, "Wall 1", TransactionStatus.RolledBack)]
        public void TransactionKeepsOrUndoesARename(bool commit, string name, TransactionStatus status)
        {
            // The rename goes through the adapter, while the final check reads the host element
            // directly.
            IElement wall = Doc.GetElement(new ElementIdAdapter(_wall.Id));
            using ITransaction transaction = Services().GetRequiredService<IAdapterFactory>().CreateTransaction(Doc);
            transaction.Start("Rename");
            wall.Name = "Wall 2";

            // Commit and RollBack each return the resulting status: committing keeps "Wall 2", and
            // rolling back restores "Wall 1".
            Assert.Equal(status, commit ? transaction.Commit() : transaction.RollBack());
            Assert.Equal(name, _wall.Name);
        }

        [Fact]
        public void RenameOutsideATransactionIsRefused()
        {
            // Setting a name with no open transaction throws the host's own
            // InvalidOperationException, not the System one.
            Assert.Throws<Autodesk.Revit.Exceptions.InvalidOperationException>(() => Doc.GetElement(new ElementIdAdapter(_wall.Id)).Name = "x");
        }

        [Fact]
        public void ViewPhaseIsReadAndSetThroughThePhaseParameter()
        {
            var view = new View3DAdapter(_view3D);
            // A raw host transaction is enough, because the adapter writes to the same host
            // document.
            using var transaction = new Host.Transaction(_doc, "Phase");
            transaction.Start();
            // The model has a single phase, so index 0 is "New Construction".
            view.SetParameterViewPhase(Doc.Phases[0].Id);
            transaction.Commit();

            Assert.Equal(_phase.Id.Value, view.GetParameterViewPhase().Value);
            // A drafting view has no phase parameter: Has reports false, and Get throws
            // System.InvalidOperationException.
            Assert.False(new ViewDraftingAdapter(_drafting).HasParameterViewPhase());
            Assert.Throws<InvalidOperationException>(() => new ViewDraftingAdapter(_drafting).GetParameterViewPhase());
        }

        [Fact]
        public void IsometricViewNeedsA3DViewFamilyType()
        {
            // The static adapter stands in for the host's static View3D methods.
            var views = new View3DStaticAdapter();
            using var transaction = new Host.Transaction(_doc, "3D");
            transaction.Start();

            // Given a 3D ViewFamilyType id, it creates a valid orthographic view.
            IView3D view = views.CreateIsometric(Doc, new ElementIdAdapter(_type3D.Id));
            Assert.True(view.IsValidObject);
            Assert.False(view.IsPerspective);
            // Any other element id, here the wall, is refused with the host ArgumentException.
            Assert.Throws<Autodesk.Revit.Exceptions.ArgumentException>(() => views.CreateIsometric(Doc, new ElementIdAdapter(_wall.Id)));
        }

        [Fact]
        public void EntityStoredOnAnElementReadsBack()
        {
            var services = Services();
            // A new GUID per run gives a fresh schema with one string field "Mark".
            var schema = services.GetRequiredService<ISchemaBuilderFactory>().Create(Guid.NewGuid())
                .SetSchemaName("Marks").AddSimpleField("Mark", typeof(string)).Finish();
            var entity = services.GetRequiredService<IEntityFactory>().Create(schema);
            // The entity is filled before it is attached, and it is attached to the wall inside a
            // host transaction.
            entity.Set("Mark", "A1");
            IElement wall = Doc.GetElement(new ElementIdAdapter(_wall.Id));
            using (var transaction = new Host.Transaction(_doc, "Store"))
            {
                transaction.Start();
                wall.SetEntity(entity);
                transaction.Commit();
            }

            // The value is read back through the schema's field object, not by the name string.
            Assert.Equal("A1", wall.GetEntity(schema).Get<string>(schema.GetField("Mark")));
            // The field was declared as string, so setting an int throws the host
            // ArgumentException.
            Assert.Throws<Autodesk.Revit.Exceptions.ArgumentException>(() => entity.Set("Mark", 3));
        }

        [Fact]
        public void MissingBoundingBoxAndUnloadedLinkDocumentAreNull()
        {
            // The wall has no geometry in the 3D view, so its bounding box is null.
            Assert.Null(new ElementAdapter(_wall).get_BoundingBox(new View3DAdapter(_view3D)));
            // A link instance with no loaded link document returns null.
            Assert.Null(new RevitLinkInstanceAdapter(new Host.RevitLinkInstance()).GetLinkDocument());
        }

        [Fact]
        public void CategoryIdsFollowTheHostCategory()
        {
            // The adapter's BuiltInCategory maps to a host element id with the same numeric value
            // as the host enum member.
            IElementId id = Services().GetRequiredService<IAdapterFactory>().CreateElementId(BuiltInCategory.OST_GenericModel);

            Assert.Equal((long)Host.BuiltInCategory.OST_GenericModel, id.Value);
        }

        [Fact]
        public void SavingRaisesTheAdapterEventsUntilTheLastHandlerLeaves()
        {
            // The adapter is kept in a local so that adding and removing the handler hit the same
            // instance and Assert.Same can compare the document the event passes on.
            IDocument doc = Doc;
            int saved = 0;
            IDocument? seen = null;
            EventHandler<IDocumentSavedAsEventArgs> handler = (_, e) => { saved++; seen = e.Document; };
            doc.DocumentSavedAs += handler;
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            // The first save raises the event through the adapter.
            _doc.SaveAs(path);
            doc.DocumentSavedAs -= handler;
            // After the only handler has been removed, this second save no longer reaches it, so
            // the count stays at 1.
            _doc.SaveAs(path);
            File.Delete(path);

            Assert.Equal(1, saved);
            Assert.Same(doc, seen);
        }

        [Fact]
        public void OpenedEventPassesOnlySucceededOpens()
        {
            var app = new Autodesk.Revit.ApplicationServices.Application();
            // Wraps a ControlledApplication over a real Application, so opening a file on that
            // application raises the adapter's event.
            var adapter = new ControlledApplicationAdapter(new Autodesk.Revit.ApplicationServices.ControlledApplication(app));
            string? title = null;
            int calls = 0;
            adapter.DocumentOpened += (_, e) => { calls++; title = e.Document.Title; };
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            // A valid model whose title is "Tower".
            File.WriteAllText(path, "{\"title\": \"Tower\", \"elements\": [{\"id\": 5, \"name\": \"Wall\", \"parameters\": {\"Mark\": \"W5\"}}]}");
            app.OpenDocumentFile(path);
            // The same path now holds invalid JSON, so the second open throws.
            File.WriteAllText(path, "not json");
            Assert.ThrowsAny<Exception>(() => app.OpenDocumentFile(path));
            File.Delete(path);

            // Only the successful open reached the handler.
            Assert.Equal(1, calls);
            Assert.Equal("Tower", title);
        }

        [Fact]
        public void TemporaryGraphicsServiceActivatesOnlyAddedServers()
        {
            var service = Services().GetRequiredService<ITemporaryGraphicsFactory>().CreateHandlerService();
            Guid unknown = Guid.NewGuid();

            // An id that was never added as a server is refused with the host ArgumentException.
            Assert.Throws<Autodesk.Revit.Exceptions.ArgumentException>(() => service.SetActiveServers(new[] { unknown }));
            // The failed call activates nothing, so the active list stays empty.
            Assert.Empty(service.GetActiveServerIds());
        }
    }
}
