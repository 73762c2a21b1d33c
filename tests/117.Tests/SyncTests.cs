/*
 * Checks how the AECDM transmitter add-in behaves during synchronize-with-central in three cases:
 * payload generation fails, a failed ready-to-save event arrives after a good one, and a normal
 * sync succeeds. Each test uses a fresh temporary user data folder holding a copy of tower.json.
 * It then adds debug modes to the static Application.DebugModes and signs in through the
 * AdWebServicesBase singleton. Next it registers the model data write service and a proxy cloud
 * configuration provider, starts the add-in and opens the copy. The order matters: services are
 * registered, and object storage is started, before OnStartup and before the sync. Each finally
 * block undoes the process-wide sign-in and debug modes so that later tests start clean.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.CloudConfiguration;
using Autodesk.Revit.CloudWorksharing.ModelData;
using Autodesk.Revit.Config.Client;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using CloudServer;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Autodesk.Revit.AECDMTransmitter.Tests
{
    /// <summary>Another add-in's cloud configuration service, as the transmitter finds it: only the settings are asked for.</summary>
    public class CloudConfiguration : DispatchProxy
    {
        /// <summary>
        /// Serves a fixed settings document in place of a configuration file or service.
        /// </summary>
        sealed class Settings : IRevitConfigSettingsAccessor
        {
            public string Source => "test";
            /// <summary>
            /// The document holds exactly one S3 bucket entry, keyed US.
            /// </summary>
            public Task<string> ReadAsync() => Task.FromResult("{\"S3Buckets\":{\"US\":{\"Region\":\"c:\\\\\",\"Name\":\"local\"}}}");
        }

        /// <summary>
        /// One wrapper is built per proxy instance, so every GetCloudSettings call on the same
        /// proxy returns the same object.
        /// </summary>
        readonly RevitCloudClientSettingsWrapper _settings = new RevitCloudClientSettingsWrapper(new Settings());

        /// <summary>
        /// DispatchProxy routes every interface call through here. GetCloudSettings returns the
        /// wrapper, and any other member throws NotSupportedException with the method's name, so an
        /// unexpected call fails the test instead of returning a default.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args) =>
            method.Name == nameof(ICloudConfigurationProvider.GetCloudSettings) ? _settings : throw new NotSupportedException(method.Name);
    }

    /// <summary>
    /// The output helper is used only by the last test, to log each stored upload.
    /// </summary>
    public class SyncTests(ITestOutputHelper output)
    {
        [Fact]
        public void PayloadThatCannotBeGeneratedAbortsTheSaveAndSendsNothing()
        {
            // A new GUID per run keeps parallel or leftover runs from sharing a folder. The
            // finally block deletes the folder recursively.
            string folder = Path.Combine(Path.GetTempPath(), "aecdm-sync-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The model is copied so that writes made during the sync never touch the shipped data
            // file.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "data", "tower.json"), Path.Combine(folder, "tower.json"));
            // Unlike the success test, this one adds GenerateAECDMPayloadFailure, and the journal
            // check below confirms that payload generation really failed.
            foreach (string mode in new[] { "SkipDocsFccToggleCheck", "DisableAECDMCustomParameter", "GenerateAECDMPayloadFailure" })
                Application.DebugModes.Add(mode);
            // The session lasts one hour, far longer than the test, and is ended in the finally
            // block.
            AdWebServicesBase.GetInstance().SignIn("tester", TimeSpan.FromHours(1));
            // The add-in's local output lands under this folder, in AddinsData\AECDMTransmitter,
            // as the success test reads it back.
            var application = new Application { CurrentUsersDataFolderPath = folder };
            application.AddInternalExtendedApiService<IModelDataWriteService, ModelDataWriteService>();
            // The proxy instance is passed in explicitly, because an interface type cannot be
            // constructed as the implementation.
            application.AddInternalExtendedApiService<ICloudConfigurationProvider, ICloudConfigurationProvider>(DispatchProxy.Create<ICloudConfigurationProvider, CloudConfiguration>());
            var addIn = new AECDMTransmitterApplication();
            // The cloud stand-in's object storage on localhost:4566, where the local region's uploads go.
            var cloud = new CloudData(new JsonObject());
            using WebApplication storage = CloudService.Build(cloud, 0, 4566);
            // Started before the sync, so an upload would be received and recorded, and the
            // empty-uploads check means something.
            storage.Start();
            try
            {
                addIn.OnStartup(new ControlledApplication(application));
                Document document = application.OpenDocumentFile(Path.Combine(folder, "tower.json"));

                // ThrowsAny accepts any exception type, because only the fact that the sync is
                // aborted is pinned down here.
                Assert.ThrowsAny<Exception>(() => document.SynchronizeWithCentral(new TransactWithCentralOptions(), new SynchronizeWithCentralOptions()));

                Assert.Empty(cloud.Uploads);
                // The journal line shows that the abort came from payload generation and not from
                // some other step.
                Assert.Contains(application.Journal, line => line.Contains("GeneratePayloadFile failed"));
            }
            finally
            {
                // Shutdown runs even when an assertion fails, before the process-wide sign-in and
                // debug modes are reset.
                addIn.OnShutdown(new ControlledApplication(application));
                AdWebServicesBase.GetInstance().SignOut();
                Application.DebugModes.Clear();
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void FailedReadyToSaveCancelsThePendingUploadAndAbortsTheSave()
        {
            string folder = Path.Combine(Path.GetTempPath(), "aecdm-sync-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppContext.BaseDirectory, "data", "tower.json"), Path.Combine(folder, "tower.json"));
            // No object storage is started here, because the outcome is read from the event
            // arguments rather than from uploads.
            foreach (string mode in new[] { "SkipDocsFccToggleCheck", "DisableAECDMCustomParameter" })
                Application.DebugModes.Add(mode);
            AdWebServicesBase.GetInstance().SignIn("tester", TimeSpan.FromHours(1));
            var application = new Application { CurrentUsersDataFolderPath = folder };
            application.AddInternalExtendedApiService<IModelDataWriteService, ModelDataWriteService>();
            application.AddInternalExtendedApiService<ICloudConfigurationProvider, ICloudConfigurationProvider>(DispatchProxy.Create<ICloudConfigurationProvider, CloudConfiguration>());
            var addIn = new AECDMTransmitterApplication();
            // The host's raising of the sync events, one at a time: the failed event comes while the upload is under way.
            void Raise(string name, object args) =>
                typeof(Application).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(application, [args]);
            try
            {
                addIn.OnStartup(new ControlledApplication(application));
                Document document = application.OpenDocumentFile(Path.Combine(folder, "tower.json"));
                // Both ready-to-save events reuse this version GUID and save count, so they
                // describe the same save of the same document.
                DocumentVersion version = Document.GetDocumentVersion(document);
                // The synchronizing event goes first, because the ready-to-save events follow it
                // in a sync.
                Raise("RaiseDocumentSynchronizingWithCentral", document);
                var ready = new DocumentReadyToSaveToCentralEventArgs(document, SaveToCentralStage.PreTransferredToCloud, version.VersionGUID, version.NumberOfSaves);
                Raise("RaiseDocumentReadyToSaveToCentral", ready);
                // The first event has the default status and must leave the save running, so the
                // failed event below arrives while the add-in's work is still pending.
                Assert.False(ready.IsSaveToCentralAborted);

                // Same stage and version as the first event, so the failed status is the only
                // difference.
                var failed = new DocumentReadyToSaveToCentralEventArgs(document, SaveToCentralStage.PreTransferredToCloud, version.VersionGUID, version.NumberOfSaves) { Status = RevitAPIEventStatus.Failed };
                Raise("RaiseDocumentReadyToSaveToCentral", failed);

                // The add-in reacts to the failed status by setting the abort flag on the
                // arguments it was given.
                Assert.True(failed.IsSaveToCentralAborted);
            }
            finally
            {
                addIn.OnShutdown(new ControlledApplication(application));
                AdWebServicesBase.GetInstance().SignOut();
                Application.DebugModes.Clear();
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SyncWithCentralWritesThePayloadLocallyAndToObjectStorage()
        {
            string folder = Path.Combine(Path.GetTempPath(), "aecdm-sync-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppContext.BaseDirectory, "data", "tower.json"), Path.Combine(folder, "tower.json"));
            // KeepAECDMTransmitterLocalPayload keeps the payload files on disk, so the chunk can
            // be read back and compared with the upload.
            foreach (string mode in new[] { "SkipDocsFccToggleCheck", "DisableAECDMCustomParameter", "KeepAECDMTransmitterLocalPayload" })
                Application.DebugModes.Add(mode);
            AdWebServicesBase.GetInstance().SignIn("tester", TimeSpan.FromHours(1));
            var application = new Application { CurrentUsersDataFolderPath = folder };
            application.AddInternalExtendedApiService<IModelDataWriteService, ModelDataWriteService>();
            application.AddInternalExtendedApiService<ICloudConfigurationProvider, ICloudConfigurationProvider>(DispatchProxy.Create<ICloudConfigurationProvider, CloudConfiguration>());
            var addIn = new AECDMTransmitterApplication();
            // The cloud stand-in's object storage on localhost:4566, where the local region's uploads go.
            var cloud = new CloudData(new JsonObject());
            using WebApplication storage = CloudService.Build(cloud, 0, 4566);
            storage.Start();
            try
            {
                // Startup must report Succeeded, otherwise the sync below would run without the
                // add-in.
                Assert.Equal(ExternalDBApplicationResult.Succeeded, addIn.OnStartup(new ControlledApplication(application)));
                Document document = application.OpenDocumentFile(Path.Combine(folder, "tower.json"));

                document.SynchronizeWithCentral(new TransactWithCentralOptions(), new SynchronizeWithCentralOptions());

                // The local payload folder is the user data folder, then AddinsData, then
                // AECDMTransmitter, then the cloud model's GUID, then "2".
                string modelFolder = Path.Combine(folder, "AddinsData", "AECDMTransmitter", document.GetCloudModelPath().GetModelGUID().ToString(), "2");
                // Single requires exactly one chunk file with the "2-elementchunk-" prefix.
                string chunk = File.ReadAllText(Directory.GetFiles(modelFolder, "2-elementchunk-*").Single());
                // The built-in component schemas are host data not in the tree, so the elements carry no components.
                Assert.NotNull(JObject.Parse(chunk).SelectToken("elementData.upsert.elements"));
                // Single requires exactly one uploaded manifest under an aecdm folder.
                string manifestKey = cloud.Uploads.Keys.Single(k => k.Contains("/aecdm/2-manifest-"));
                // Upload keys start with the bucket name, followed by the
                // projects/…/models/…/aecdm/ path of the cloud model.
                Assert.StartsWith("skyscraper.project.data/projects/5d1c1a52-8f0b-4c1e-9a3e-6b2f1c7d9e01/models/0a7e3b44-2c19-4f8d-b6a1-93d0e5f7c812/aecdm/", manifestKey);
                var manifest = JObject.Parse(Encoding.UTF8.GetString(cloud.Uploads[manifestKey]));
                // The manifest's S3ObjectKey leaves out the bucket, while upload keys include it,
                // so the bucket prefix is added before the lookup.
                string chunkKey = (string)manifest["Chunks"][0]["S3ObjectKey"];
                // The uploaded chunk must match the local file text exactly, which shows that both
                // copies come from the same payload.
                Assert.Equal(chunk, Encoding.UTF8.GetString(cloud.Uploads["skyscraper.project.data/" + chunkKey]));
                // Lists every stored object and its size in the test output.
                foreach (var stored in cloud.Uploads) output.WriteLine($"PUT {stored.Key} ({stored.Value.Length} bytes)");
            }
            finally
            {
                addIn.OnShutdown(new ControlledApplication(application));
                AdWebServicesBase.GetInstance().SignOut();
                Application.DebugModes.Clear();
                Directory.Delete(folder, true);
            }
        }
    }
}
