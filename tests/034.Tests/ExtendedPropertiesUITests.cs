using System;
using System.Linq;
using Autodesk.ExtendedPropertiesUI;
using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.UI;
using Xunit;

// The UI add-in registers its link server when the session is initialized; before the link dialog (a desktop
// window, which does not load here) opens, the datasets linked to the cloud model are read from the repository
// (a server on 127.0.0.1, named by the base-address setting), one page after another.
public class ExtendedPropertiesUITests
{
    private const string ProjectGuid = "3f2504e0-4f89-11d3-9a0c-0305e82c3301";

    [Fact]
    public void StartUpRegistersTheLinkServerForTheResourceServer()
    {
        var application = new Application();
        Assert.Equal(Result.Succeeded, new ExtendedPropertiesUIApplication().OnStartup(new UIControlledApplication(application)));
        application.Initialize();

        var server = (IExtendedPropertiesUIServer)ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ExtendedPropertiesUIService)
            .GetServer(new Guid("436F92AE-DD8D-4282-A3AD-A0324BD79E4A"));
        Assert.Equal(ExternalResourceServiceUtils.GetExtendedPropertiesServerId(), server.GetDBServerId());
    }

    [Fact]
    public void TheLinkedDatasetsOfACloudModelAreReadPageByPage()
    {
        using var repository = new LoopbackServer((method, path) =>
            method == "POST" && path.EndsWith(":get-referencing-items") ? (repositoryCalls++ == 0
                ? "{\"results\":[{\"itemId\":\"urn:dataset:1\"}],\"pagination\":{\"nextPost\":{\"body\":{\"cursorState\":\"page2\"}}}}"
                : "{\"results\":[{\"itemId\":\"urn:dataset:2\"},{}]}") : null);
        Environment.SetEnvironmentVariable("EXTENDED_PROPERTIES_BASE_ADDRESS", repository.BaseUrl);
        AdWebServicesBase.GetInstance().SignIn("tester", TimeSpan.FromHours(1));
        var document = new Document(new Application())
        {
            CloudModelPath = new ModelPath("EMEA", Guid.Parse(ProjectGuid), Guid.NewGuid()),
            HubId = "b.hub",
            ProjectId = "b." + ProjectGuid,
            CloudModelUrn = "urn:adsk.wipprod:dm.lineage:model"
        };

        var urns = Utils.GetDataSetLineageUrns(document);

        Assert.Equal(new[] { "urn:dataset:1", "urn:dataset:2" }, urns.Select(u => u.ToString()));
        Assert.Equal(("hub", ProjectGuid, "EMEA"), (Utils.GetHubGuid(document), Utils.GetProjectGuid(document), Utils.GetRegion(document)));
        Assert.All(repository.Requests, r => Assert.Contains("/projects/" + ProjectGuid + "/documents/", r));
    }

    private int repositoryCalls;
}
