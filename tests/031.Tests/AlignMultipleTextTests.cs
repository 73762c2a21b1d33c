/*
 * Tests the add-in's text-note align and distribute commands by calling the handlers it registered
 * with the host proxy. Each test writes the model to a new temporary file and opens it with plan
 * view 1 active and a chosen selection. Run then calls the command's CanExecute handlers and, when
 * they enable it, its Executed handlers. Corners reads the three notes' location points back for
 * comparison.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AlignMultipleAnnotations;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Xunit;

// The add-in as the host starts it: OnStartup binds the host's text-note align and distribute commands, and the host
// asks a binding's CanExecute handlers, then runs its Executed handlers. A command takes one binding a process, so
// the add-in starts once for all tests.
public class AlignMultipleTextTests : IClassFixture<AlignMultipleTextTests.Session>
{
    /// <summary>
    /// The proxy is created before OnStartup runs, and every test later looks up the command
    /// handlers through that same proxy.
    /// </summary>
    public sealed class Session
    {
        public readonly Application Application = new Application();
        public readonly UIApplicationProxy Proxy;
        public readonly UIApplication UIApplication;

        public Session()
        {
            Proxy = UIApplicationProxy.ForApplication(Application);
            UIApplication = new UIApplication(Application);
            Assert.Equal(Result.Succeeded, new AlignMultipleText().OnStartup(new UIControlledApplication(Application)));
        }
    }

    // Notes A, B and C: top-left corners (1, 10), (3.5, 8), (2, 4.5); sizes 4 x 1, 2 x 1, 3 x 1. Wall 10 is no annotation.
    private const string Model = @"{""elements"": [
        {""id"": 1, ""class"": ""ViewPlan"", ""name"": ""Level 1""},
        {""id"": 10, ""category"": ""OST_Walls"", ""name"": ""Wall"", ""location"": [[0, 0, 0], [20, 0, 0]]},
        {""id"": 30, ""class"": ""TextNote"", ""name"": ""A"", ""parameters"": {""Width"": 4, ""Height"": 1}, ""location"": [1, 10, 0]},
        {""id"": 31, ""class"": ""TextNote"", ""name"": ""B"", ""parameters"": {""Width"": 2, ""Height"": 1}, ""location"": [3.5, 8, 0]},
        {""id"": 32, ""class"": ""TextNote"", ""name"": ""C"", ""parameters"": {""Width"": 3, ""Height"": 1}, ""location"": [2, 4.5, 0]}]}";

    private readonly Session m_session;

    public AlignMultipleTextTests(Session session) => m_session = session;

    /// <summary>
    /// Each call writes the model under a new file name, so a test's moves never show up in another
    /// test's document. View 1 is made active because alignment follows the active view's axes.
    /// </summary>
    private Document Open(params long[] selected)
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, Model);
        Document document = m_session.UIApplication.OpenAndActivateDocument(path).Document;
        document.ActiveView = (View)document.GetElement(new ElementId(1));
        m_session.Proxy.ActiveUIDocument.SelectedIds.AddRange(selected.Select(id => new ElementId(id)));
        return document;
    }

    /// <summary>
    /// CreateInstance with NonPublic | Instance reaches a non-public constructor that takes the one
    /// proxy argument, and the proxy carries the active document.
    /// </summary>
    private static T Args<T>(object proxy) =>
        (T)Activator.CreateInstance(typeof(T), BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { proxy }, null);

    /// <summary>Runs a bound command as the host does; false when CanExecute turned it off.</summary>
    private bool Run(string command, Document document)
    {
        var canExecute = Args<CanExecuteEventArgs>(new CanExecuteEventArgsProxy { ActiveDocument = document });
        // Kind 2 returns the CanExecute handlers and kind 1 the Executed handlers, as the casts in
        // these loops require. All CanExecute handlers share one args object, so the flag read
        // afterwards is whatever the last handler set.
        foreach (EventHandler<CanExecuteEventArgs> handler in m_session.Proxy.GetCommandHandlers(command, 2))
            handler(m_session.UIApplication, canExecute);
        if (!canExecute.CanExecute)
            return false;
        // Each Executed handler gets its own args object built around the same document.
        foreach (EventHandler<ExecutedEventArgs> handler in m_session.Proxy.GetCommandHandlers(command, 1))
            handler(m_session.UIApplication, Args<ExecutedEventArgs>(new ExecutedEventArgsProxy { ActiveDocument = document }));
        return true;
    }

    /// <summary>
    /// Formats X,Y of notes 30, 31 and 32 with at most two decimals, joined by "; ". The untouched
    /// model reads "1,10; 3.5,8; 2,4.5".
    /// </summary>
    private static string Corners(Document document) => string.Join("; ", new[] { 30, 31, 32 }
        .Select(id => ((LocationPoint)document.GetElement(new ElementId(id)).Location).Point).Select(p => $"{p.X:0.##},{p.Y:0.##}"));

    /// <summary>
    /// Left edges are 1, 3.5 and 2, right edges 5, 5.5 and 5, tops 10, 8 and 4.5, and bottoms 9, 7
    /// and 3.5. Left align moves every left edge to the least, 1. Right align moves every right
    /// edge to 5.5, so A starts at 1.5. Bottom align puts every bottom at 3.5, which is a top of
    /// 4.5. Vertical centering puts each center at (10 + 3.5) / 2 = 6.75, a top of 7.25. Vertical
    /// distribute keeps the outer notes and sets B's top midway, at 7.25.
    /// </summary>
    [Theory]
    [InlineData("ID_TEXTNOTE_LEFT_ALIGN", "1,10; 1,8; 1,4.5")]
    [InlineData("ID_TEXTNOTE_CENTER_HOR_ALIGN", "1.75,10; 2.75,8; 2.25,4.5")]
    [InlineData("ID_TEXTNOTE_RIGHT_ALIGN", "1.5,10; 3.5,8; 2.5,4.5")]
    [InlineData("ID_TEXTNOTE_TOP_ALIGN", "1,10; 3.5,10; 2,10")]
    [InlineData("ID_TEXTNOTE_CENTER_VERT_ALIGN", "1,7.25; 3.5,7.25; 2,7.25")]
    [InlineData("ID_TEXTNOTE_BOTTOM_ALIGN", "1,4.5; 3.5,4.5; 2,4.5")]
    [InlineData("ID_TEXTNOTE_VERT_DISTRIBUTE", "1,10; 3.5,7.25; 2,4.5")]
    [InlineData("ID_TEXTNOTE_HOR_DISTRIBUTE", "1,10; 3.5,8; 2.75,4.5")]
    public void EachCommandMovesTheThreeSelectedNotes(string command, string expected)
    {
        Document document = Open(30, 31, 32);

        Assert.True(Run(command, document));

        Assert.Equal(expected, Corners(document));
        // The document is no longer modifiable after the command, so the handlers leave no
        // transaction open.
        Assert.False(document.IsModifiable);
    }

    /// <summary>
    /// Aligning is enabled even with nothing or a wall selected. Distributing needs three selected
    /// elements: 30 and 31 alone leave it off, but 30, 31 and the wall 10 turn it on.
    /// IsAllowedInEditMode follows the same flag.
    /// </summary>
    [Theory]
    [InlineData("ID_TEXTNOTE_LEFT_ALIGN", new long[0], true)]
    [InlineData("ID_TEXTNOTE_LEFT_ALIGN", new long[] { 30, 10 }, true)]
    [InlineData("ID_TEXTNOTE_VERT_DISTRIBUTE", new long[0], false)]
    [InlineData("ID_TEXTNOTE_VERT_DISTRIBUTE", new long[] { 30, 31 }, false)]
    [InlineData("ID_TEXTNOTE_HOR_DISTRIBUTE", new long[] { 30, 31, 10 }, true)]
    public void AligningIsAlwaysOnAndDistributingNeedsThreeSelected(string command, long[] selected, bool enabled)
    {
        Document document = Open(selected);
        var canExecute = Args<CanExecuteEventArgs>(new CanExecuteEventArgsProxy { ActiveDocument = document });

        foreach (EventHandler<CanExecuteEventArgs> handler in m_session.Proxy.GetCommandHandlers(command, 2))
            handler(m_session.UIApplication, canExecute);

        Assert.Equal(enabled, canExecute.CanExecute);
        Assert.Equal(enabled, canExecute.IsAllowedInEditMode);
    }

    [Fact]
    public void AligningWithNothingSelectedMovesNothing()
    {
        // CanExecute still enables the command here, yet with an empty selection nothing moves.
        Document document = Open();

        Assert.True(Run("ID_TEXTNOTE_LEFT_ALIGN", document));

        Assert.Equal("1,10; 3.5,8; 2,4.5", Corners(document));
    }

    [Fact]
    public void ASelectionHoldingANonAnnotationMovesNothing()
    {
        // One non-annotation in the selection stops the command from moving even the selected
        // notes.
        Document document = Open(30, 31, 10);

        Assert.True(Run("ID_TEXTNOTE_LEFT_ALIGN", document));

        Assert.Equal("1,10; 3.5,8; 2,4.5", Corners(document));
    }

    [Fact]
    public void AlignmentFollowsTheViewsAxes()
    {
        Document document = Open(30, 31, 32);
        // A view turned a quarter left: its right is the model's +Y, its up the model's -X.
        Transform turned = Transform.Identity;
        // The view's X axis is model +Y. Left along that axis is the least Y among the corners,
        // C's 4.5, so each note's Y becomes 4.5 while its X stays.
        turned.BasisX = XYZ.BasisY;
        turned.BasisY = XYZ.BasisX.Negate();
        document.ActiveView.CropBox.Transform = turned;

        Assert.True(Run("ID_TEXTNOTE_LEFT_ALIGN", document));

        Assert.Equal("1,4.5; 3.5,4.5; 2,4.5", Corners(document));
    }
}
