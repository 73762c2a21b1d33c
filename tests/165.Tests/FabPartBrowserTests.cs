using System;
using System.IO;
using System.Linq;
using AddInJournalClient;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FabricationPartBrowser;
using FabricationPartBrowser.Modules;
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

    // The item files tab: loaded files leave the tree, and after one is added the selection moves to the next file
    // still shown (after it, else before it).
    [Fact]
    public void LoadedItemFilesAreHiddenAndTheNextShownFileIsPicked()
    {
        var root = new ItemFolder(new FabricationItemFolder { Name = "Ductwork" }, null);
        var folder = new ItemFolder(new FabricationItemFolder { Name = "Fittings/Elbows" }, root);
        root.Items.Add(folder);
        ItemFile[] files = "a b c d".Split(' ').Select(x => new ItemFile(new FabricationItemFile($"Ductwork/{x}.itm"), folder)).ToArray();
        foreach (ItemFile file in files)
            folder.Items.Add(file);
        files[2].IsLoaded = true;

        Assert.Equal(new[] { "a", "b", "d" }, folder.VisibleItemFiles.Select(x => x.Name));
        Assert.Same(files[3], files[1].NextVisibleSibling);
        files[3].IsLoaded = true;
        Assert.Same(files[0], files[1].NextVisibleSibling);
        Assert.Equal("Ductwork/Fittings/Elbows [Fittings/Elbows]", folder.DropDownName);
    }

    // The configuration list: a version is shown only when positive; a configuration the machine can't reach is
    // marked not found and can't be picked.
    [Fact]
    public void ConfigurationEntriesShowTheirVersionAndWhetherTheyAreFound()
    {
        var entry = new ConfigurationEntry("Imperial Content");

        Assert.Equal("Imperial Content" + FabricationPartBrowser.Properties.Resources.StringNotFound, entry.Name);
        Assert.False(entry.IsAvailable);
        Assert.True(entry.IsLocal);
        Assert.Equal(FabricationPartBrowser.Properties.Resources.StringNone, new ConfigurationEntry().Name);
    }
}
