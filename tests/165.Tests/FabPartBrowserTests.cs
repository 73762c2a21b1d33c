using System;
using System.IO;
using System.Linq;
using AddInJournalClient;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FabricationPartBrowser;
using Xunit;

// The browser's external event as the pane raises it: a worker is queued, the host runs it when idle and the part
// goes on the cursor of the active document's placement editor.
public class FabPartBrowserTests
{
    private static UIApplication Open()
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, @"{""elements"": [{""id"": 1, ""class"": ""ViewPlan"", ""name"": ""Level 1""}]}");
        var uiApp = new UIApplication(new Application());
        uiApp.OpenAndActivateDocument(path);
        return uiApp;
    }

    [Fact]
    public void SelectedButtonIsPlacedWhenTheHostRunsTheEvent()
    {
        UIApplication uiApp = Open();
        var handler = new FabPartBrowserExternalEventHandler();
        var worker = new SelectFabPartTypeEventHandler { FabServiceButton = new FabricationServiceButton(7, 1, 3) };

        Assert.True(handler.RaiseEvent(worker));
        // One worker at a time: a second request waits for the first to run.
        Assert.False(handler.RaiseEvent(new SelectFabPartTypeEventHandler()));
        int before = UIFabricationUtils.PlacementRequests.Count;
        ExternalEvent.RunPending(uiApp);

        Assert.Equal("service 7 palette 1 button 3", UIFabricationUtils.PlacementRequests.Skip(before).Single());
        Assert.False(handler.InUsing);
        handler.Destroy();
    }

    [Fact]
    public void InvalidItemFileServiceIsJournaledAndNotPlaced()
    {
        UIApplication uiApp = Open();
        var handler = new FabPartBrowserExternalEventHandler();
        var worker = new MouseLeftButtonUpSelectFabItemFileEventHandler { FabItemFile = new FabricationItemFile("Ductwork/Straight.itm"), ServiceId = 0 };
        int before = UIFabricationUtils.PlacementRequests.Count;

        Assert.True(handler.RaiseEvent(worker));
        ExternalEvent.RunPending(uiApp);

        Assert.Equal(before, UIFabricationUtils.PlacementRequests.Count);
        Assert.Contains("Fabrication MEP: Invalid fabrication item file service data", JournalWriter.Entries);
        Assert.False(handler.InUsing);
        handler.Destroy();
    }
}
