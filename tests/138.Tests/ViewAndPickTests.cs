/*
 * Tests of views and picking against a document loaded from a small JSON file. Open writes the
 * file to the temp folder, opens and activates it, and makes plan view 1 active. It also returns
 * the session's proxy, through which tests queue picks and read window redraw counts. The pick
 * filter logs every question it is asked, so the order of filtering is checked along with the
 * result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Xunit;
using OperationCanceledException = Autodesk.Revit.Exceptions.OperationCanceledException;

// The document's views and what the user picks in them: the active view's windows and events, and picks the add-in's
// selection filter sees.
public class ViewAndPickTests
{
    /// <summary>
    /// Allows elements named Wall… and references whose point has X greater than 0, logging each
    /// call to Asked.
    /// </summary>
    private sealed class WallsOnTheRight : ISelectionFilter
    {
        public readonly List<string> Asked = new List<string>();

        public bool AllowElement(Element elem)
        {
            Asked.Add("element " + elem.Id);
            return elem.Name.StartsWith("Wall");
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            Asked.Add($"reference {reference.ElementId} at {position.X}");
            return position.X > 0;
        }
    }

    /// <summary>Two plan views 1 and 2; wall 11 at the origin, door 12, and wall 13 from (0,0,0) to (10,0,0).</summary>
    private static UIDocument Open(out UIDocumentProxy proxy, Application application = null)
    {
        application ??= new Application();
        string path = Path.Combine(Path.GetTempPath(), $"138-tests-{Guid.NewGuid():N}.json");
        File.WriteAllText(path, "{\"title\": \"Views\", \"elements\": [" +
            "{\"id\": 1, \"class\": \"ViewPlan\", \"name\": \"Level 1\"}, {\"id\": 2, \"class\": \"ViewPlan\", \"name\": \"Level 2\"}," +
            "{\"id\": 11, \"name\": \"Wall A\", \"location\": [0, 0, 0]}, {\"id\": 12, \"name\": \"Door B\", \"location\": [4, 0, 0]}," +
            "{\"id\": 13, \"name\": \"Wall C\", \"location\": [[0, 0, 0], [10, 0, 0]]}]}");
        UIDocument uiDocument = new UIApplication(application).OpenAndActivateDocument(path);
        uiDocument.Document.ActiveView = (View)uiDocument.Document.GetElement(new ElementId(1));
        proxy = UIApplicationProxy.ForApplication(application).ActiveUIDocument;
        return uiDocument;
    }

    [Fact]
    public void ChangingTheActiveViewTellsTheAddInsBeforeAndAfterAndOpensItsWindow()
    {
        var application = new Application();
        UIDocument uiDocument = Open(out _, application);
        var events = new List<string>();
        var controlled = new UIControlledApplication(application);
        controlled.ViewActivating += (sender, e) => events.Add($"activating {e.Document.Title} from {e.Document.ActiveView.Name}");
        controlled.ViewActivated += (sender, e) => events.Add($"activated {e.CurrentActiveView.Name} of {e.Document.Title}");
        var level2 = (View)uiDocument.Document.GetElement(new ElementId(2));

        // Both steps target Level 2, yet only one activating and one activated event arrive. While
        // activating is raised, the document's active view is still Level 1.
        uiDocument.RequestViewChange(level2);
        uiDocument.ActiveView = level2;

        Assert.Equal(new[] { "activating Views from Level 1", "activated Level 2 of Views" }, events);
        Assert.Equal(new long[] { 1, 2 }, uiDocument.GetOpenUIViews().Select(window => window.ViewId.Value));
    }

    [Fact]
    public void ZoomShowsTheRectangleBetweenTwoCornersAndRefreshesRedrawOnlyTheActiveWindowUnlessAllAreAsked()
    {
        UIDocument uiDocument = Open(out UIDocumentProxy proxy);
        UIView level1 = uiDocument.GetOpenUIViews().Single();

        // The corners come in mixed order; GetZoomCorners gives the minimum and maximum, so
        // (10,0,0) and (0,5,0) become 0,0,0 and 10,5,0.
        level1.ZoomAndCenterRectangle(new XYZ(10, 0, 0), new XYZ(0, 5, 0));
        uiDocument.RequestViewChange((View)uiDocument.Document.GetElement(new ElementId(2)));
        uiDocument.RefreshActiveView();
        uiDocument.UpdateAllOpenViews();

        Assert.Equal("0,0,0 10,5,0", string.Join(" ", level1.GetZoomCorners().Select(p => $"{p.X},{p.Y},{p.Z}")));
        // Both open windows show two redraws, which reflects that UpdateAllOpenViews reaches each
        // window.
        Assert.Equal(new[] { 2, 2 }, proxy.OpenViews.Select(window => window.Redraws));
    }

    /// <summary>
    /// The queue is used in order. For Element, door 12 fails by name and wall 11 passes, leaving
    /// 13. For Face with several picks, every id is tried, each element check followed by a
    /// reference check at its X. Wall 11 fails at X 0 and wall 13 passes at X 5, so the queue is
    /// emptied.
    /// </summary>
    [Theory]
    [InlineData(ObjectType.Element, false, "11", "element 12, element 11", 1)]
    [InlineData(ObjectType.Face, true, "13", "element 12, element 11, reference 11 at 0, element 13, reference 13 at 5", 0)]
    public void APickTakesTheQueuedPicksTheAddInsFilterAllows(ObjectType objectType, bool multiple, string picked, string asked, int left)
    {
        UIDocument uiDocument = Open(out UIDocumentProxy proxy);
        proxy.Picks.AddRange(new[] { new ElementId(12), new ElementId(11), new ElementId(13) });
        var filter = new WallsOnTheRight();

        IList<Reference> references = multiple
            ? uiDocument.Selection.PickObjects(objectType, filter, "Pick walls")
            : new[] { uiDocument.Selection.PickObject(objectType, filter, "Pick a wall") };

        Assert.Equal(picked, string.Join(", ", references.Select(reference => reference.ElementId)));
        Assert.Equal(asked, string.Join(", ", filter.Asked));
        Assert.Equal(left, proxy.Picks.Count);
    }

    [Fact]
    public void NoQueuedPickIsACancelAndSoIsASinglePickTheFilterTurnsDown()
    {
        UIDocument uiDocument = Open(out UIDocumentProxy proxy);

        // An empty queue cancels a pick, and so does a single pick that the filter refuses. A
        // rectangle pick with the same refusal returns an empty list instead.
        Assert.Throws<OperationCanceledException>(() => uiDocument.Selection.PickObject(ObjectType.Element));
        proxy.Picks.Add(new ElementId(12));
        Assert.Throws<OperationCanceledException>(() => uiDocument.Selection.PickObject(ObjectType.Element, new WallsOnTheRight()));
        proxy.Picks.Add(new ElementId(12));
        Assert.Empty(uiDocument.Selection.PickElementsByRectangle(new WallsOnTheRight()));
    }
}
