/*
 * Drives the annotation-cleanup add-in through the handlers it registered. A shared Session starts
 * the add-in once. Open writes a temporary model and sets the active view and the selection, Run
 * invokes the CanExecute handlers and then the Executed ones, and Corners reads the note positions
 * back. Further tests check a tag-as-reference request whose document has closed, and the SSIM
 * similarity of small grids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AnnotationCleanup;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Xunit;

// The add-in as the host starts it: OnStartup binds the host's annotation-cleanup commands and listens to document
// changes and closings for its tag-as-reference requests. A command takes one binding a process, so it starts once.
public class AnnotationCleanupTests : IClassFixture<AnnotationCleanupTests.Session>
{
    /// <summary>
    /// Class fixture: xUnit creates it once for all tests in the class, so OnStartup runs a single
    /// time.
    /// </summary>
    public sealed class Session
    {
        public readonly Application Application = new Application();
        public readonly UIApplicationProxy Proxy;
        public readonly UIApplication UIApplication;

        public Session()
        {
            // The proxy is taken for the same Application the UIApplication wraps, so its handlers
            // and active UI document match the documents the tests open.
            Proxy = UIApplicationProxy.ForApplication(Application);
            UIApplication = new UIApplication(Application);
            Assert.Equal(Result.Succeeded, new AnnotationCleanupApplication().OnStartup(new UIControlledApplication(Application)));
        }
    }

    // Notes A, B and C (4 x 1 each, top-left corners given) overlap one another; note D stands apart.
    private const string Model = @"{""elements"": [
        {""id"": 1, ""class"": ""ViewPlan"", ""name"": ""Level 1""},
        {""id"": 2, ""class"": ""ViewPlan"", ""name"": ""Level 2""},
        {""id"": 30, ""class"": ""TextNote"", ""name"": ""A"", ""parameters"": {""Width"": 4, ""Height"": 1}, ""location"": [1, 10, 0]},
        {""id"": 31, ""class"": ""TextNote"", ""name"": ""B"", ""parameters"": {""Width"": 4, ""Height"": 1}, ""location"": [2, 10.5, 0]},
        {""id"": 32, ""class"": ""TextNote"", ""name"": ""C"", ""parameters"": {""Width"": 4, ""Height"": 1}, ""location"": [1.5, 9.7, 0]},
        {""id"": 33, ""class"": ""TextNote"", ""name"": ""D"", ""parameters"": {""Width"": 1, ""Height"": 1}, ""location"": [20, 10, 0]}]}";

    private readonly Session m_session;

    public AnnotationCleanupTests(Session session) => m_session = session;

    private Document Open(params long[] selected)
    {
        // A fresh file name each call gives every test its own document built from the same model.
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, Model);
        Document document = m_session.UIApplication.OpenAndActivateDocument(path).Document;
        document.ActiveView = (View)document.GetElement(new ElementId(1));
        // The selection lives on the shared proxy, so it is cleared first; otherwise ids from an
        // earlier test would remain.
        m_session.Proxy.ActiveUIDocument.SelectedIds.Clear();
        m_session.Proxy.ActiveUIDocument.SelectedIds.AddRange(selected.Select(id => new ElementId(id)));
        return document;
    }

    /// <summary>
    /// Builds the event args through their non-public constructor that takes a proxy object.
    /// </summary>
    private static T Args<T>(object proxy) =>
        (T)Activator.CreateInstance(typeof(T), BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { proxy }, null);

    private void Run(string command, Document document)
    {
        // Kind 2 handlers decide CanExecute and kind 1 handlers run the command; the command only
        // runs after CanExecute has been asserted.
        var canExecute = Args<CanExecuteEventArgs>(new CanExecuteEventArgsProxy { ActiveDocument = document });
        foreach (EventHandler<CanExecuteEventArgs> handler in m_session.Proxy.GetCommandHandlers(command, 2))
            handler(m_session.UIApplication, canExecute);
        Assert.True(canExecute.CanExecute);
        foreach (EventHandler<ExecutedEventArgs> handler in m_session.Proxy.GetCommandHandlers(command, 1))
            handler(m_session.UIApplication, Args<ExecutedEventArgs>(new ExecutedEventArgsProxy { ActiveDocument = document }));
    }

    /// <summary>
    /// Formats each note's location point as X,Y with at most two decimals, joined by "; ".
    /// </summary>
    private static string Corners(Document document, params long[] ids) => string.Join("; ", ids
        .Select(id => ((LocationPoint)document.GetElement(new ElementId(id)).Location).Point).Select(p => $"{p.X:0.##},{p.Y:0.##}"));

    [Fact]
    public void CleaningTheSelectedOverlappingNotesStacksThemWithoutOverlap()
    {
        Document document = Open(30, 31, 32);

        Run("ID_ANNOTATION_CLEANUP", document);

        // A stays at (1,10). B moves from y 10.5 to 9 and C from y 9.7 to 8, each one note height
        // (1) below the previous note, with x kept. D is not selected and stays put. IsModifiable
        // false shows that no transaction is left open.
        Assert.Equal("1,10; 2,9; 1.5,8; 20,10", Corners(document, 30, 31, 32, 33));
        Assert.False(document.IsModifiable);
    }

    [Fact]
    public void NotesThatDoNotOverlapStayWhereTheyAre()
    {
        // A spans x 1 to 5 and D spans x 20 to 21, so they do not overlap and neither moves.
        Document document = Open(30, 33);

        Run("ID_ANNOTATION_CLEANUP", document);

        Assert.Equal("1,10; 20,10", Corners(document, 30, 33));
    }

    [Fact]
    public void ATagRequestForADocumentThatClosedPlacesNoTags()
    {
        Document document = Open();
        var views = new[] { 1, 2 }.Select(id => (View)document.GetElement(new ElementId(id))).ToArray();
        // Creating the handler registers a pending event for the document; its mapping is then
        // replaced through Mapping.
        var handler = TagAsReference.TagAsReferenceExternalEventHandler.Create(views[0], views[1], new Dictionary<ElementId, ElementId> { [new ElementId(30)] = new ElementId(31) });
        handler.Mapping = new Dictionary<ElementId, ElementId> { [new ElementId(32)] = new ElementId(30) };
        Assert.True(TagAsReference.TagAsReferenceExternalEventHandler.HasPendingEvent(document));
        int before = new FilteredElementCollector(document).Count();

        // The document closes before Execute runs. Afterwards the pending flag is cleared and the
        // element count is unchanged, so no tags were placed.
        document.Close(false);
        handler.Execute(m_session.UIApplication);

        Assert.False(TagAsReference.TagAsReferenceExternalEventHandler.HasPendingEvent(document));
        Assert.Equal(before, new FilteredElementCollector(document).Count());
    }

    /// <summary>
    /// Fills a width-by-height grid by calling value(x, y) for each cell, row by row.
    /// </summary>
    private static SSIMUtils.Grid Grid(int width, int height, Func<int, int, double> value)
    {
        var grid = new SSIMUtils.Grid(width, height);
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
                grid[x, y] = value(x, y);
        return grid;
    }

    [Fact]
    public void SimilarityIsOneForEqualPatchesAndFallsForOtherStructure()
    {
        // The stripes alternate 255 and 0 by column and the inverted grid swaps them; the gradient
        // rises by 30 per row and is constant along each row.
        var stripes = Grid(8, 8, (x, y) => x % 2 == 0 ? 255 : 0);
        var inverted = Grid(8, 8, (x, y) => x % 2 == 0 ? 0 : 255);
        var gradient = Grid(8, 8, (x, y) => 30 * y);
        var ssim = new SSIMUtils();

        Assert.Equal(1.0, ssim.ComputeSSIM(stripes, stripes), 6);
        Assert.True(ssim.ComputeSSIM(stripes, inverted) < -0.9);
        Assert.InRange(ssim.ComputeSSIM(stripes, gradient), -0.1, 0.1);
    }

    [Fact]
    public void PatchesOfDifferentSizesCompareOverTheirCommonCorner()
    {
        var small = Grid(4, 4, (x, y) => 10 * x + y);
        // The large grid matches the small one in its top-left 4x4 cells and is 255 elsewhere, so
        // a score of 1 shows that only the common corner is compared.
        var large = Grid(8, 6, (x, y) => x < 4 && y < 4 ? 10 * x + y : 255);
        var ssim = new SSIMUtils();

        Assert.Equal(1.0, ssim.ComputeSSIM(small, large), 6);
        // An empty grid has no common corner, and the score is 0.
        Assert.Equal(0.0, ssim.ComputeSSIM(small, new SSIMUtils.Grid(0, 0)));
    }
}
