/*
 * Each test starts a fresh application and runs the add-in's OnStartup. It then opens the model
 * from a temp JSON file with plan view 1 active and loads the proxy's selection and its scripted
 * picks. Tests then raise the host's tag-by-example event, or call
 * ReplicateTagsOnMatchingHosts.Execute or CanExecute directly. NewTags lists the tags made during
 * the run as name, tagged host and head point. The expected head points follow from each example
 * tag's offset from its own host.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using TagByExample;
using Xunit;

// The add-in as the host starts it: OnStartup listens to the host's tag-by-example tool, which, started with example
// tags selected, lets the user pick hosts and copies the tags onto those that match.
public class TagByExampleTests
{
    // Door 11 carries example tag 20 (head 0.5 left of and 2 above the door), window 14 carries tag 22 (head 1 above);
    // tag 21 tags nothing; wall 10 carries tag 5 (head 1 above its middle), wall 6 runs 10 above it.
    private const string Model = @"{""elements"": [
        {""id"": 1, ""class"": ""ViewPlan"", ""name"": ""Level 1""},
        {""id"": 5, ""class"": ""IndependentTag"", ""name"": ""Wall Tag"", ""parameters"": {""Tagged Element"": 10}, ""location"": [10, 1, 0]},
        {""id"": 6, ""category"": ""OST_Walls"", ""name"": ""Wall"", ""location"": [[0, 10, 0], [20, 10, 0]]},
        {""id"": 10, ""category"": ""OST_Walls"", ""name"": ""Wall"", ""location"": [[0, 0, 0], [20, 0, 0]]},
        {""id"": 11, ""class"": ""FamilyInstance"", ""category"": ""OST_Doors"", ""name"": ""Door"", ""location"": [2, 0, 0]},
        {""id"": 12, ""class"": ""FamilyInstance"", ""category"": ""OST_Doors"", ""name"": ""Door"", ""location"": [8, 0, 0]},
        {""id"": 13, ""class"": ""FamilyInstance"", ""category"": ""OST_Doors"", ""name"": ""Door"", ""location"": [14, 0, 0]},
        {""id"": 14, ""class"": ""FamilyInstance"", ""category"": ""OST_Windows"", ""name"": ""Window"", ""location"": [18, 0, 0]},
        {""id"": 15, ""class"": ""FamilyInstance"", ""category"": ""OST_Windows"", ""name"": ""Window"", ""location"": [24, 0, 0]},
        {""id"": 20, ""class"": ""IndependentTag"", ""category"": ""OST_DoorTags"", ""name"": ""Door Tag"",
         ""parameters"": {""Tagged Element"": 11}, ""location"": [1.5, 2, 0]},
        {""id"": 21, ""class"": ""IndependentTag"", ""category"": ""OST_DoorTags"", ""name"": ""Loose Tag"", ""location"": [5, 5, 0]},
        {""id"": 22, ""class"": ""IndependentTag"", ""name"": ""Window Tag"", ""parameters"": {""Tagged Element"": 14}, ""location"": [18, 1, 0]}]}";

    /// <summary>
    /// OnStartup runs before the model opens, so the add-in is already listening when a test raises
    /// the event.
    /// </summary>
    private static UIDocument Open(out UIApplicationProxy session, long[] selected, params long[] picked)
    {
        var application = new Application();
        session = UIApplicationProxy.ForApplication(application);
        Assert.Equal(Result.Succeeded, new TagByExample.TagByExample().OnStartup(new UIControlledApplication(application)));
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, Model);
        UIDocument uiDocument = new UIApplication(application).OpenAndActivateDocument(path);
        uiDocument.Document.ActiveView = (View)uiDocument.Document.GetElement(new ElementId(1));
        session.ActiveUIDocument.SelectedIds.AddRange(selected.Select(id => new ElementId(id)));
        // The picks are handed to the pick prompts in the order given.
        session.ActiveUIDocument.Picks.AddRange(picked.Select(id => new ElementId(id)));
        return uiDocument;
    }

    /// <summary>The new tags: the element each tags, and where its head stands.</summary>
    private static string NewTags(Document document) => string.Join("; ", new FilteredElementCollector(document).OfClass(typeof(IndependentTag))
        .Cast<IndependentTag>().Where(tag => tag.Id.Value > 22)
        .Select(tag => $"{tag.Name} on {tag.GetTaggedElementIds().Single().HostElementId} at {((LocationPoint)tag.Location).Point.X:0.##},{((LocationPoint)tag.Location).Point.Y:0.##}"));

    [Fact]
    public void StartingTheToolCopiesTheSelectedTagOntoTheTwoPickedDoors()
    {
        UIDocument uiDocument = Open(out UIApplicationProxy session, new long[] { 20 }, 12, 13);

        session.RaiseEvent("TagByExample", session, new TagByExampleEventArgsProxy());

        // Door 11 at x 2 has its tag at 1.5,2, so doors 12 at x 8 and 13 at x 14 get heads at
        // 7.5,2 and 13.5,2.
        Assert.Equal("Door Tag on 12 at 7.5,2; Door Tag on 13 at 13.5,2", NewTags(uiDocument.Document));
        // The run leaves the document not modifiable, so its transaction was closed.
        Assert.False(uiDocument.Document.IsModifiable);
    }

    /// <summary>
    /// Picking the wall, a window and the example's own door makes no tag; a door picked twice gets
    /// one tag, and the window is skipped; window tag 22 sits 1 above window 14, so window 15 at x
    /// 24 gets a head at 24,1.
    /// </summary>
    [Theory]
    [InlineData(new long[] { 20 }, new long[] { 10, 14, 11 }, "")]
    [InlineData(new long[] { 20 }, new long[] { 12, 12, 14 }, "Door Tag on 12 at 7.5,2")]
    [InlineData(new long[] { 20, 22 }, new long[] { 12, 15 }, "Door Tag on 12 at 7.5,2; Window Tag on 15 at 24,1")]
    public void EachExampleGoesOnlyOntoOtherPickedHostsOfItsHostsCategory(long[] selected, long[] picked, string expected)
    {
        UIDocument uiDocument = Open(out _, selected, picked);

        ReplicateTagsOnMatchingHosts.Execute(uiDocument);

        Assert.Equal(expected, NewTags(uiDocument.Document));
    }

    [Fact]
    public void WithNothingSelectedTheExampleTagsArePickedFirst()
    {
        // The user picks tags 20 and 22 and a door (which the tag prompt turns down), finishes (-1), then picks the targets.
        UIDocument uiDocument = Open(out _, new long[0], 20, 22, 11, -1, 12, 15);

        // The door pick adds no example, so the result matches the case with tags 20 and 22
        // selected.
        ReplicateTagsOnMatchingHosts.Execute(uiDocument);

        Assert.Equal("Door Tag on 12 at 7.5,2; Window Tag on 15 at 24,1", NewTags(uiDocument.Document));
    }

    [Fact]
    public void AWallTagIsCopiedOntoAnotherPickedWall()
    {
        UIDocument uiDocument = Open(out _, new long[] { 5 }, 6);

        ReplicateTagsOnMatchingHosts.Execute(uiDocument);

        // Tag 5 sits 1 above wall 10's middle at 10,0; wall 6's middle is 10,10, so its tag goes
        // to 10,11.
        Assert.Equal("Wall Tag on 6 at 10,11", NewTags(uiDocument.Document));
    }

    [Theory]
    [InlineData(new long[0], true)]
    [InlineData(new long[] { 20 }, true)]
    [InlineData(new long[] { 20, 10 }, false)]
    [InlineData(new long[] { 21 }, false)]
    public void TheCommandIsOnUnlessTheSelectionHoldsSomethingOtherThanAnExampleTag(long[] selected, bool enabled)
    {
        UIDocument uiDocument = Open(out _, selected);
        // The args' constructor isn't public, so reflection builds them around a proxy that holds
        // the document.
        var args = (CanExecuteEventArgs)Activator.CreateInstance(typeof(CanExecuteEventArgs), BindingFlags.NonPublic | BindingFlags.Instance,
            null, new object[] { new CanExecuteEventArgsProxy { ActiveDocument = uiDocument.Document } }, null);

        ReplicateTagsOnMatchingHosts.CanExecute(uiDocument, args);

        // An empty selection and example tag 20 leave the command on; wall 10 beside the tag, or
        // loose tag 21 that tags nothing, turns it off.
        Assert.Equal(enabled, args.CanExecute);
        // In all four cases the command is allowed in edit mode.
        Assert.True(args.IsAllowedInEditMode);
    }
}
