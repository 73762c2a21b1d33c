/*
 * Checks eTransmit building a graph of a model's linked files and transmitting them. Each test
 * gets a fresh temporary folder with three JSON models that carry transmission data. host.json
 * links links/a.json with a relative path, plus a drawing that does not exist with an absolute
 * path. a.json links c.json and links back to host.json, which makes a cycle. Graph builds the
 * graph from host.json with Revit and CAD links included, and TransmitFiles copies the graph's
 * files into an output folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using eTransmitForRevitDB;
using Xunit;

namespace eTransmitForRevitDB.Tests
{
    public class TransmissionTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own folder, which
        /// Dispose removes recursively.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "143-" + Guid.NewGuid().ToString("N"));

        public TransmissionTests()
        {
            Directory.CreateDirectory(Path.Combine(m_dir, "links"));
            // host.json's references get ids 100 for a.json and 101 for the missing drawing, the
            // ids read back after transmission.
            Model("host.json", ("RevitLink", "links/a.json", "Relative"), ("CADLink", Path.Combine(m_dir, "missing.dwg"), "Absolute"));
            // The "../host.json" link points back to the main model and closes the cycle.
            Model("links/a.json", ("RevitLink", "c.json", "Relative"), ("RevitLink", "../host.json", "Relative"));
            Model("links/c.json");
        }

        public void Dispose() => Directory.Delete(m_dir, true);

        /// <summary>
        /// Ids restart at 100 in each model and follow the order of the links. Every reference
        /// starts as Loaded and not transmitted. Calling this again with the same name overwrites
        /// that model.
        /// </summary>
        private void Model(string name, params (string type, string path, string pathType)[] links)
        {
            var references = new JsonArray();
            int id = 100;
            foreach (var link in links)
                references.Add(new JsonObject { ["id"] = id++, ["type"] = link.type, ["path"] = link.path, ["pathType"] = link.pathType, ["status"] = "Loaded" });
            var model = new JsonObject { ["title"] = name, ["elements"] = new JsonArray(), ["transmissionData"] = new JsonObject { ["isTransmitted"] = false, ["references"] = references } };
            File.WriteAllText(Path.Combine(m_dir, name), model.ToJsonString());
        }

        /// <summary>
        /// The full path is taken first, so relative names such as "links/a.json" become the same
        /// model paths that the graph stores.
        /// </summary>
        private ModelPath PathOf(string name) => ModelPathUtils.ConvertUserVisiblePathToModelPath(Path.GetFullPath(Path.Combine(m_dir, name)));

        private TransmissionGraph Graph(Application app, TransmissionOptions options)
        {
            IList<string> additional = new List<string>();
            // The additional-files list is passed by reference and then discarded.
            return eTransmit.CreateTransmissionGraph(new[] { PathOf("host.json") }, new TransmissionCallbackHandler(), app, options, ref additional);
        }

        /// <summary>
        /// Only Revit and CAD links are followed.
        /// </summary>
        private TransmissionOptions Options(string output) =>
            new TransmissionOptions(output, new[] { ExternalFileReferenceType.RevitLink, ExternalFileReferenceType.CADLink });

        [Fact]
        public void Graph_FollowsLinkedModelsOnceEach()
        {
            var added = new List<string>();
            FileAddedHandler onAdded = (s, e) => added.Add(e.File.GetShortName());
            eTransmit.FileAdded += onAdded;
            TransmissionGraph graph;
            try { graph = Graph(new Application(), Options(m_dir)); }
            finally { eTransmit.FileAdded -= onAdded; }

            // Each file appears once, even though a.json links back to host.json. host.json's own
            // links come before c.json, which is reached only through a.json.
            Assert.Equal(new[] { "host.json", "a.json", "missing.dwg", "c.json" }, graph.Select(f => f.GetShortName()));
            // FileAdded fires once per file, in the same order as the graph.
            Assert.Equal(added, graph.Select(f => f.GetShortName()));
            AReferencedFile host = graph.GetReferencedFile(PathOf("host.json"));
            AReferencedFile a = graph.GetReferencedFile(PathOf("links/a.json"));
            AReferencedFile c = graph.GetReferencedFile(PathOf("links/c.json"));
            Assert.Equal(new[] { "a.json", "missing.dwg" }, graph.GetChildren(host).Select(f => f.GetShortName()));
            // The back link to host.json is kept as a child of a.json, even though host.json is
            // not added again.
            Assert.Equal(new[] { c, host }, graph.GetChildren(a));
            // c.json is reached from the main model host.json only.
            Assert.Equal(new[] { host }, graph.GetSourceModels(c));
            // The missing drawing stays in the graph, marked FileNotFound during inspection.
            Assert.Equal(InspectionFailureType.FileNotFound, graph.First(f => f.GetShortName() == "missing.dwg").InspectionFailureType);
            Assert.Equal(new[] { host }, graph.GetMainModels());
        }

        [Fact]
        public void Transmit_CopiesTheFilesFlatAndPointsTheLinksAtTheCopies()
        {
            // The output folder sits inside the test folder, so Dispose removes it too.
            string output = Path.Combine(m_dir, "out");
            Directory.CreateDirectory(output);
            var app = new Application();
            TransmissionGraph graph = Graph(app, Options(output));

            // The result covers the main models, so it is true even though the missing drawing
            // fails.
            bool allMainModelsDone = new eTransmit(app).TransmitFiles(graph, Options(output), new TransmissionCallbackHandler());

            Assert.True(allMainModelsDone);
            // c.json is copied into the output root, not into a links subfolder.
            Assert.True(File.Exists(Path.Combine(output, "a.json")) && File.Exists(Path.Combine(output, "c.json")));
            Assert.Equal(TransmissionFailureType.FileNotFound, graph.First(f => f.GetShortName() == "missing.dwg").TransmissionFailureType);
            TransmissionData data = TransmissionData.ReadTransmissionData(ModelPathUtils.ConvertUserVisiblePathToModelPath(Path.Combine(output, "host.json")));
            Assert.True(data.IsTransmitted);
            ExternalFileReference link = data.GetDesiredReferenceData(new ElementId(100));
            Assert.Equal(PathType.Relative, link.PathType);
            // Reference 100 now points at the copy next to host.json by its bare file name.
            Assert.Equal("a.json", ModelPathUtils.ConvertModelPathToUserVisiblePath(link.GetPath()));
            // The missing drawing is not in the package, so its reference keeps its own path.
            Assert.Equal(PathType.Absolute, data.GetDesiredReferenceData(new ElementId(101)).PathType);
        }

        [Fact]
        public void Transmit_DoesNotOverwriteAFileInTheOutputFolder()
        {
            string output = Path.Combine(m_dir, "out");
            Directory.CreateDirectory(output);
            // A file named c.json is already in the output folder before the transmission.
            File.WriteAllText(Path.Combine(output, "c.json"), "{}");
            var app = new Application();
            TransmissionGraph graph = Graph(app, Options(output));

            new eTransmit(app).TransmitFiles(graph, Options(output), new TransmissionCallbackHandler());

            AReferencedFile c = graph.GetReferencedFile(PathOf("links/c.json"));
            // c.json is reported as Failed with FileAlreadyExists, and it is not copied over the
            // existing file.
            Assert.Equal(FileTransmissionStatus.Failed, c.GetTransmissionStatus());
            Assert.Equal(TransmissionFailureType.FileAlreadyExists, c.TransmissionFailureType);
        }

        [Fact]
        public void MainModel_CannotBeLeftOut()
        {
            TransmissionGraph graph = Graph(new Application(), Options(m_dir));
            // Setting Included to false on a main model throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => graph.GetMainModels().First().Included = false);
        }

        [Fact]
        public void SameShortNameElsewhere_IsADuplicate()
        {
            // host.json is rewritten so that its only link is a second model with the same file
            // name in links.
            Model("links/host.json");
            Model("host.json", ("RevitLink", "links/host.json", "Relative"));
            var app = new Application();
            TransmissionGraph graph = Graph(app, Options(m_dir));

            // The same path compared with itself is not a duplicate.
            Assert.False(graph.FileIsDuplicate(PathOf("host.json"), PathOf("host.json"), app));
            // Two different files with the same short name are duplicates.
            Assert.True(graph.FileIsDuplicate(PathOf("host.json"), PathOf("links/host.json"), app));
        }

        [Fact]
        public void Upgrade_ReportsASaveThatFails()
        {
            // A model with one floor plan view for the upgrade to open.
            File.WriteAllText(Path.Combine(m_dir, "plan.json"), "{\"title\": \"plan\", \"elements\": [{\"id\": 1, \"class\": \"ViewPlan\", \"name\": \"Level 1\", \"properties\": {\"ViewType\": \"FloorPlan\"}}]}");
            var app = new Application();
            // The model file is locked by another program when the upgrade saves it.
            app.DocumentOpened += (s, e) => e.Document.DocumentSavingAs += (d, a) => throw new IOException("The file is in use by another process.");

            // The handler throws only if the upgrade saves through a save-as, and the resulting
            // IOException comes back as the returned failure value rather than escaping the call.
            UpgradeFailureType result = new eTransmitUpgradeOMatic(app).openUpgradeSave(PathOf("plan.json"), Options(m_dir));

            Assert.Equal(UpgradeFailureType.UnableToSaveDocument, result);
        }
    }
}
