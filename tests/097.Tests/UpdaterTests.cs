/*
 * Checks the Revit updater that a daylight-potential connection registers. The model is a temp
 * JSON file with two walls and one door tag, opened with a cloud-configuration service
 * (NoEndpoints) that reports no micro-app endpoint. InlineApiContext runs each API-context request
 * at once and counts it, so the count shows how many notifications reached the page. Init
 * registers the updater under a known name. Deleting a wall adds requests while deleting a tag
 * adds none. Destroy removes the updater, after which deletions add nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Autodesk.FCC.Abstractions;
using Autodesk.FCC.RevitAdapter;
using Autodesk.Revit.Addin.FormaAnalysisUI.Connections;
using Autodesk.Revit.CloudConfiguration;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace FormaAnalysisUI.Tests
{
    // The cloud configuration with no micro-app endpoint: the panel falls back to its built-in address.
    public class NoEndpoints : DispatchProxy
    {
        /// <summary>
        /// DispatchProxy sends every interface call here by method name. The DefaultRegion getter
        /// returns "US" and the endpoint lookup completes with null; any other member throws, so
        /// unexpected use of the service shows up as a failure.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
        {
            "get_DefaultRegion" => "US",
            nameof(ICloudConfigurationProvider.GetMicroAppEndpointAsync) => Task.FromResult<string>(null),
            _ => throw new NotSupportedException(method.Name),
        };
    }

    public class UpdaterTests
    {
        // The API context of a host that is idle: work runs at once; each request is recorded.
        private sealed class InlineApiContext : IApiContextAccessor
        {
            /// <summary>
            /// Counts calls to both overloads, so deletions can be measured against the count after
            /// Init.
            /// </summary>
            public int Requests;

            public Task<T> ExecuteInApiContext<T>(Func<IUIApplication, T> funcToRun)
            {
                Requests++;
                // The function runs synchronously with no UI application, so its effect is counted
                // before the deleting call returns.
                return Task.FromResult(funcToRun(null));
            }

            public Task ExecuteInApiContext(Action<IUIApplication> actionToRun)
            {
                Requests++;
                actionToRun(null);
                return Task.CompletedTask;
            }
        }

        private static void Delete(Document document, long id)
        {
            // Document changes in Revit have to happen inside a started transaction, which the
            // commit then ends.
            var transaction = new Transaction(document, "Delete");
            transaction.Start();
            document.Delete(new ElementId(id));
            transaction.Commit();
        }

        [Fact]
        public void DaylightPanelIsToldWhenABuildingElementIsDeletedUntilItsConnectionIsDestroyed()
        {
            // A unique name keeps concurrent runs apart; the file is removed right after opening,
            // whether or not opening succeeded.
            string path = Path.Combine(Path.GetTempPath(), $"site-{Guid.NewGuid():N}.json");
            File.WriteAllText(path, "{\"elements\": [" +
                "{\"id\": 10, \"category\": \"OST_Walls\", \"name\": \"Wall\", \"location\": [[0, 0, 0], [20, 0, 0]]}," +
                "{\"id\": 11, \"category\": \"OST_Walls\", \"name\": \"Wall\", \"location\": [[20, 0, 0], [20, 15, 0]]}," +
                "{\"id\": 13, \"category\": \"OST_DoorTags\", \"name\": \"Door Tag\", \"location\": [5, -2, 0]}]}");
            var application = new Application();
            // Registered on the application before the document is opened and the connection
            // built.
            application.AddInternalExtendedApiService<ICloudConfigurationProvider, ICloudConfigurationProvider>(
                DispatchProxy.Create<ICloudConfigurationProvider, NoEndpoints>());
            Document document;
            try { document = application.OpenDocumentFile(path); }
            finally { File.Delete(path); }
            var context = new InlineApiContext();
            var connection = new DaylightPotentialPerDocConnection(new DocumentAdapter(document),
                new UIApplicationAdapter(new UIApplication(application)), context, new AddInId(Guid.NewGuid()));

            connection.Init();
            // Init itself may make requests, so later counts are compared with this baseline, not
            // with zero.
            int registered = context.Requests;
            Assert.Contains(UpdaterRegistry.GetRegisteredUpdaterInfos(), i => i.UpdaterName == "Forma Analysis updater for Blocking");

            Delete(document, 13); // a tag: no analysis source
            Assert.Equal(registered, context.Requests);
            Delete(document, 10); // a wall: the page hears that the blocking volume and the analysis points changed
            // Exactly two notifications for one wall deletion.
            Assert.Equal(registered + 2, context.Requests);

            connection.Destroy();
            Delete(document, 11);
            // After Destroy a wall deletion no longer reaches the page.
            Assert.Equal(registered + 2, context.Requests);
            Assert.DoesNotContain(UpdaterRegistry.GetRegisteredUpdaterInfos(), i => i.UpdaterName == "Forma Analysis updater for Blocking");
        }
    }
}
