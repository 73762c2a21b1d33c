/*
 * Tests the IFC export upgrader. Start-up registers a server for the configuration upgrade
 * service, and the tests always fetch that server fresh from the registry. Each test writes export
 * configurations into a new document in one transaction and runs the upgrade in another, asserting
 * it reports success. It then reads the results back through a new configurations map and the
 * document's parameter template elements. The upgrade turns each saved configuration into a
 * template of the same name and links the two. It leaves documents that already have templates
 * untouched, and gathers property sets from other configurations' files and from schedules.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Revit.IFC.Export.Utility;
using Xunit;
using static Autodesk.Revit.DB.ExternalService.ExternalServices;

namespace BIM.IFC.Export.Upgrader.Tests
{
    public class UpgraderTests
    {
        /// <summary>
        /// One application, started on first use of the class, serves every test; each test still
        /// creates its own documents.
        /// </summary>
        private static readonly Application s_application = StartApplication();

        /// <summary>The host's start-up: the application starts, then the session is initialised.</summary>
        private static Application StartApplication()
        {
            var application = new Application();
            new IFCUpgraderApplication().OnStartup(new ControlledApplication(application));
            application.Initialize();
            return application;
        }

        private static IIFCConfigurationUpgradeServer ActiveServer()
        {
            var service = (SingleServerService)ExternalServiceRegistry.GetService(BuiltInExternalServices.IFCConfigurationUpgradeService);
            return (IIFCConfigurationUpgradeServer)service.GetServer(service.GetActiveServerId());
        }

        /// <summary>
        /// Configurations are keyed by name, so a repeated name overwrites the earlier one before
        /// saving.
        /// </summary>
        private static Document DocumentWith(params IFCExportConfiguration[] configurations)
        {
            var document = new Document(s_application);
            using var transaction = new Transaction(document, "save");
            transaction.Start();
            var map = new IFCExportConfigurationsMap(document);
            foreach (IFCExportConfiguration configuration in configurations)
                map[configuration.Name] = configuration;
            map.WriteSavedConfigurations(null, false);
            transaction.Commit();
            return document;
        }

        private static void Upgrade(Document document)
        {
            using var transaction = new Transaction(document, "upgrade");
            transaction.Start();
            // PerformUpgrade must return true even when it leaves the document unchanged, as the
            // second test relies on.
            Assert.True(ActiveServer().PerformUpgrade(document, new IFCConfigurationUpgradeData()));
            transaction.Commit();
        }

        /// <summary>
        /// Reads the configurations back through a new map, so results come from the saved data and
        /// not from any cached map.
        /// </summary>
        private static IFCExportConfigurationsMap Saved(Document document)
        {
            var map = new IFCExportConfigurationsMap(document);
            map.AddSavedConfigurations(null);
            return map;
        }

        /// <summary>
        /// Single throws when no template, or more than one, carries the name.
        /// </summary>
        private static IFCParameterTemplate Template(Document document, string name) =>
            new FilteredElementCollector(document).OfClass(typeof(IFCParameterTemplate)).Cast<IFCParameterTemplate>().Single(t => t.Name == name);

        [Fact]
        public void ActiveServerUpgradesStoredConfigurationToTemplate()
        {
            Document document = DocumentWith(new IFCExportConfiguration { Name = "Coordination", ExportBaseQuantities = true, ExportIFCCommonPropertySets = false });

            Upgrade(document);

            // After the upgrade the configuration's PropertyMapping names its template, and the
            // template copies both export flags.
            Assert.Equal("Coordination", Saved(document)["Coordination"].PropertyMapping);
            IFCParameterTemplate template = Template(document, "Coordination");
            Assert.True(template.ExportIFCBaseQuantities);
            Assert.False(template.ExportIFCCommonPropertySets);
        }

        [Fact]
        public void DocumentWithTemplatesIsLeftAlone()
        {
            Document document = DocumentWith(new IFCExportConfiguration { Name = "Coordination" });
            using (var transaction = new Transaction(document, "template"))
            {
                transaction.Start();
                IFCParameterTemplate.Create(document, "Existing");
                transaction.Commit();
            }

            Upgrade(document);

            // An existing template makes the upgrade skip everything: the configuration stays
            // unmapped and no template is added beside "Existing".
            Assert.Null(Saved(document)["Coordination"].PropertyMapping);
            Assert.Equal(new[] { "Existing" }, IFCParameterTemplate.ListNames(document));
        }

        [Fact]
        public void OtherConfigurationsPropertySetsAndNonSpecificSchedulesAreAdded()
        {
            string folder = Path.Combine(Path.GetTempPath(), "130-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string psets = Path.Combine(folder, "walls.txt");
            // The property set file is tab-separated: a PropertySet line naming WallData for
            // IfcWall, then one Text property.
            File.WriteAllText(psets, "# walls\nPropertySet:\tWallData\tI\tIfcWall\n\tFireRating\tText\n");
            Document document = DocumentWith(
                new IFCExportConfiguration { Name = "A", ExportUserDefinedPsets = true, ExportUserDefinedPsetsFileName = psets },
                new IFCExportConfiguration { Name = "B", ExportSchedulesAsPsets = true, ExportSpecificSchedules = true });
            using (var transaction = new Transaction(document, "schedules"))
            {
                transaction.Start();
                // Two schedules are added: "Doors" and "Door Pset Data".
                document.AddElement(new ViewSchedule { Name = "Doors" });
                document.AddElement(new ViewSchedule { Name = "Door Pset Data" });
                transaction.Commit();
            }

            Upgrade(document);

            // A, whose file defines WallData, gets no sets. B gets WallData as user-defined plus
            // the Doors schedule, but not the "Door Pset Data" schedule.
            Assert.Empty(Template(document, "A").PropertySets);
            Assert.Equal(new[] { (PropertySetupType.UserDefined, false, "WallData"), (PropertySetupType.Schedule, false, "Doors") },
                Template(document, "B").PropertySets);
            Directory.Delete(folder, true);
        }
    }
}
