/*
 * xUnit async fixture that starts the cloud service on loopback and builds the add-in's service
 * container against it. InitializeAsync loads data.json, starts the server on a free port, reads
 * the address it bound, signs in a test user, and then registers the add-in's services with
 * ApiOptions pointing at that address. Data and Services stay null until InitializeAsync has run;
 * DisposeAsync stops the server.
 */
using Autodesk.Extensions.Mocking;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.Issues.Management;
using Autodesk.Revit.Issues.Management.Caching;
using Autodesk.Revit.Issues.Management.DesktopConnector;
using Autodesk.Revit.Issues.Management.Forge;
using Autodesk.Revit.Issues.Management.Forge.Entities;
using Autodesk.Revit.Issues.Management.IssueCreation;
using Autodesk.Revit.Issues.Management.ModelProvision;
using Autodesk.Revit.Issues.Management.Sso;
using Autodesk.Revit.SSONETUI.Wrappers;
using CloudServer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Issues.Tests;

/// <summary>
/// The cloud service's stand-in on 127.0.0.1 and the add-in's cloud services registered as the add-in
/// registers them (AddForgeClient), with a signed-in user.
/// </summary>
public sealed class CloudFixture : IAsyncLifetime
{
    public CloudData Data { get; private set; }

    public IServiceProvider Services { get; private set; }

    private WebApplication _server;

    public async Task InitializeAsync()
    {
        Data = CloudData.Load(Path.Combine(AppContext.BaseDirectory, "data.json"));
        // Port 0 lets the system pick a free port, so the real address can only be read after
        // StartAsync.
        _server = CloudService.Build(Data, 0);
        await _server.StartAsync();
        // The first bound address becomes the base for every API call.
        string address = _server.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();

        // The user is signed in for an hour before the provider is built.
        Autodesk.Revit.AdWebServicesBase.GetInstance().SignIn("tester", TimeSpan.FromHours(1));

        var services = new ServiceCollection();
        services.AddLogging();
        // Two separate AddinInformation instances back the two interfaces.
        services.AddSingleton<IAddinInformationProvider>(new AddinInformation());
        services.AddSingleton<IRevitVersionProvider>(new AddinInformation());
        services.AddSingleton<IGuid, GuidFactory>();
        services.AddSingleton<ITime, Time>();
        services.AddSingleton<IHttpLogging, HttpLogging>();
        services.AddSSONETUIAdapters();
        services.AddSingleton<IRevitSso, RevitSso>();
        services.Configure<ApiOptions>(o =>
        {
            // The trailing slash lets relative fragments such as "issues" resolve under the server
            // address.
            o.ForgeApiUri = address + "/";
            o.IssuesApiUriFragment = "issues";
        });
        services.AddForgeClient();
        // A named HttpClient under the uploader's S3 identifier.
        services.AddHttpClient(OssUploader.S3UploadClientIdentifier);
        // Open generic registration: one cache singleton for each closed key and value pair.
        services.AddSingleton(typeof(IExpensiveLookupCache<,>), typeof(ExpensiveLookupCache<,>));
        services.AddSingleton<IRegionLookup, RegionLookup>();
        services.AddSingleton<IRegionCache, RegionCache>();
        services.AddSingleton<ICloudPropsLoader, CloudPropsLoader>();
        services.AddSingleton<IDesktopConnectorFacade>(_ => new DesktopConnectorFacade());
        services.AddSingleton<Autodesk.Revit.Issues.Management.Helpers.IPathAdapter, Autodesk.Revit.Issues.Management.Helpers.PathAdapter>();
        services.AddSingleton<IDesktopConnectorPropsLoader, DesktopConnectorPropsLoader>();
        services.AddSingleton<IPropsProvider, PropsProvider>();
        services.AddSingleton<IIssueCreator, IssueCreator>();
        Services = services.BuildServiceProvider();
    }

    public async Task DisposeAsync()
    {
        // The server is stopped before it is disposed.
        await _server.StopAsync();
        await _server.DisposeAsync();
    }

    private sealed class AddinInformation : IAddinInformationProvider, IRevitVersionProvider
    {
        /// <summary>
        /// Points at the test output folder, where data.json also lives.
        /// </summary>
        public string AddinFolder => AppContext.BaseDirectory;

        public string FileVersion => "1.0.0.0";

        public string InformationVersion => "1.0.0";

        public string RevitYear => "2026";
    }
}
