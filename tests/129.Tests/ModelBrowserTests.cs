/*
 * Tests the model browser add-in. Start-up must register its cloud UI server as the entitlement
 * service's active server. A raised save-as event must change nothing until pending events run,
 * and then it must move the active document to the cloud. It also checks how the page addresses
 * are built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.UI;
using ModelBrowser;
using ModelBrowser.UI;
using Xunit;

// The add-in registers its cloud-model UI server with the entitlement service at start-up; the save-as
// page's values (checked, as OK passes them) queue the save as an external event, which saves the active document to the chosen cloud
// project when the host runs pending events.
public class ModelBrowserTests
{
    /// <summary>
    /// Walks up from the test output folder to the first folder that holds All.slnx; if no ancestor
    /// has it, dir becomes null and the loop throws.
    /// </summary>
    private static string SampleModel()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "All.slnx")))
            dir = dir.Parent;
        return Path.Combine(dir.FullName, "stubs", "Host", "samples", "model.json");
    }

    [Fact]
    public void StartUpRegistersTheCloudModelUIServerAndSaveAsOkSavesTheModelToTheCloud()
    {
        var application = new Application();
        var uiApp = new UIApplication(application);
        Assert.Equal(Result.Succeeded, new ModelBrowserApplication().OnStartup(new UIControlledApplication(application)));

        // The entitlement service is single-server, so the active server id yields the server the
        // add-in registered.
        var service = (SingleServerService)ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.EntitlementExternalService);
        var server = (ICloudModelUIServer)service.GetServer(service.GetActiveServerId());
        Assert.Equal("CloudModelUIServer", server.GetName());

        var document = uiApp.OpenAndActivateDocument(SampleModel()).Document;
        var projectId = Guid.NewGuid();
        // Raise only queues the task, which is why the document is still local on the next check.
        ModelBrowserApplication.EventMgr.Raise(ExternalEventTaskType.SaveProjectToA360, SaveAsDialogHelper.ToSaveParameters(new Dictionary<string, string>
        {
            { "accountId", Guid.NewGuid().ToString() }, { "projectId", projectId.ToString() },
            { "folderId", "urn:folder:1" }, { "modelName", "Tower A" }, { "region", "EMEA" }
        }));
        Assert.False(document.IsModelInCloud);

        ExternalEvent.RunPending(uiApp);

        Assert.True(document.IsModelInCloud);
        // The model name becomes the title and the project id becomes the worksharing GUID, while
        // the folder id passes through unchanged; account and region are not checked.
        Assert.Equal(("Tower A", projectId, "urn:folder:1"), (document.Title, document.WorksharingProjectGUID, document.CloudFolderId));
    }

    [Fact]
    public void TheSaveAsPageCarriesTheEscapedModelNameAndTogglingSwitchesTheHomePage()
    {
        // The name is percent-escaped: space gives %20, ampersand %26 and hash %23. The language
        // comes from ProductInfo, or "en" when it is null.
        string url = AddressHelper.GetSaveAsPageUrl("Tower A&B #2");
        Assert.EndsWith("/resource/saveas.html?modelName=Tower%20A%26B%20%232&lang=" + (ModelBrowserApplication.ProductInfo?.Language ?? "en"), url);

        string before = AddressHelper.GetHomePageUrl();
        // The option is static, so it is toggled twice to restore it before the assertions run,
        // leaving later tests on the default home page.
        AddressHelper.ToggleUDAOption();
        string after = AddressHelper.GetHomePageUrl();
        AddressHelper.ToggleUDAOption();
        Assert.EndsWith("/resource/index.html", before);
        Assert.EndsWith("/resource/udabrowser.html", after);
    }
}
