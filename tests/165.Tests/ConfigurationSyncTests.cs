/*
 * Checks that a connected cloud configuration whose local SYNC.INFO records version 4 is marked
 * out of sync when the cloud reports version 5. CloudProxy is one DispatchProxy that stands in for
 * both interfaces. The client manager's CloudConfigClient getter returns the static Client, and
 * GetLatestVersionInfo returns the static LatestVersion. Both statics are shared, so the test sets
 * them before the downloader uses the proxy.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Autodesk.Fabrication.Common.Entities.FileTracking;
using Autodesk.Revit.Fabrication.Cloud.Configuration.Client;
using Autodesk.Revit.Fabrication.Configuration.Services;
using Autodesk.Revit.Fabrication.Configuration.ViewModel;
using FabricationPartBrowser.Modules;
using Xunit;

// A connected cloud configuration's sync state: the version in its local SYNC.INFO against the cloud's latest version.
public class ConfigurationSyncTests
{
    // Answers the cloud's latest version and hands that client out as the client manager's.
    public class CloudProxy : DispatchProxy
    {
        public static uint LatestVersion;
        public static IFabricationCloudConfigurationClient Client;

        /// <summary>
        /// Dispatches on the method name. A property getter arrives as "get_" plus its name, and
        /// any call not listed throws NotSupportedException.
        /// </summary>
        protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
        {
            nameof(IFabricationCloudConfigurationClient.GetLatestVersionInfo) => Task.FromResult(new VersionInfo { Version = LatestVersion }),
            "get_" + nameof(IClientManagerService.CloudConfigClient) => Client,
            _ => throw new NotSupportedException(method.Name),
        };
    }

    [Fact]
    public void EntryBehindTheCloudVersionIsOutOfSync()
    {
        // On Unix, .NET resolves LocalApplicationData from XDG_DATA_HOME, so each run writes
        // SYNC.INFO under a new empty temp folder.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Autodesk", "Fabrication", "Metric");
        Directory.CreateDirectory(folder);
        // The two lines are the cloud id "cfg-1", which matches the entry's CloudId, and the local
        // version 4.
        File.WriteAllLines(Path.Combine(folder, "SYNC.INFO"), new[] { "cfg-1", "4" });
        CloudProxy.Client = DispatchProxy.Create<IFabricationCloudConfigurationClient, CloudProxy>();
        CloudProxy.LatestVersion = 5;
        var downloader = new ConfigurationDownloader(DispatchProxy.Create<IClientManagerService, CloudProxy>());
        // IsInSync starts as true, so the final assertion shows that UpdateInSync cleared it.
        var entry = new ConfigurationEntry
        {
            m_configInfo = new Autodesk.Revit.DB.FabricationConfigurationInfo { Name = "Metric", CloudId = "cfg-1", IsConnected = true },
            m_cloudInfo = new Autodesk.Fabrication.Common.Entities.Config.FabricationConfigurationInfo { Id = "cfg-1", Name = "Metric" },
            IsInSync = true,
        };

        // The local version 4 is behind the cloud's 5, so the entry must become out of sync.
        downloader.UpdateInSync(entry);

        Assert.False(entry.IsInSync);
    }
}
