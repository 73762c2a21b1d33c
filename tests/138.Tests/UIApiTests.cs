/*
 * Tests of the add-in UI session: external application startup and shutdown, tab and panel rules,
 * item naming, toggle commands, command bindings, external events, dockable panes and selection.
 * Most tests pair a public object such as UIApplication with the UIApplicationProxy for the same
 * Application. They act through one and check state or raise events through the other. Nested
 * helpers count how often the session calls them back.
 */
using System;
using System.Collections;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Windows;
using Xunit;
using RevitArgumentException = Autodesk.Revit.Exceptions.ArgumentException;
using RevitArgumentNullException = Autodesk.Revit.Exceptions.ArgumentNullException;
using RevitInvalidOperationException = Autodesk.Revit.Exceptions.InvalidOperationException;

// The UI session keeps process-wide state (the ribbon, panes, bindings, pending events), as the host does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UIApiTests
{
    /// <summary>
    /// Counts SetupDockablePane calls and hides the pane by default, so a test can check that
    /// registration called it once and left the pane hidden.
    /// </summary>
    private sealed class PaneProvider : IDockablePaneProvider
    {
        public int Calls;

        public void SetupDockablePane(DockablePaneProviderData data)
        {
            Calls++;
            data.VisibleByDefault = false;
        }
    }

    private sealed class StartingApp : IExternalApplication
    {
        /// <summary>
        /// Static, so the test can look the pane up with the id that OnStartup registered.
        /// </summary>
        public static readonly DockablePaneId PaneId = new DockablePaneId(Guid.NewGuid());
        public readonly PaneProvider Provider = new PaneProvider();
        public int Idled;

        public Result OnStartup(UIControlledApplication application)
        {
            application.CreateRibbonTab("Startup Tab");
            application.RegisterDockablePane(PaneId, "Startup pane", Provider);
            // Counts only when the sender is a UIApplication and args are present, so a count of
            // one shows that Idling was raised with both.
            application.Idling += (sender, args) => Idled += sender is UIApplication && args != null ? 1 : 0;
            application.CreateAddInCommandBinding(RevitCommandId.LookupCommandId("ID_STARTUP_BOUND"));
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application) => Result.Succeeded;
    }

    private sealed class CountingHandler : IExternalEventHandler
    {
        public int Runs;

        public void Execute(UIApplication app) => Runs++;

        public string GetName() => "counting";
    }

    [Fact]
    public void ExternalApplicationStartsRegistersAndShutsDown()
    {
        var application = new Application();
        UIApplicationProxy session = UIApplicationProxy.ForApplication(application);
        var app = new StartingApp();
        var controlled = new UIControlledApplication(application);
        // Starts the global list of loaded applications empty, so only this test's app is counted.
        APIExternalApplications.g_ExternalApplications = new ArrayList();

        Assert.Equal(Result.Succeeded, app.OnStartup(controlled));
        // Adding the app to the global list is what makes it appear in LoadedApplications below.
        APIExternalApplications.g_ExternalApplications.Add(app);

        Assert.NotNull(ComponentManager.Ribbon.FindTab("Startup Tab"));
        DockablePane pane = controlled.GetDockablePane(StartingApp.PaneId);
        Assert.Equal(1, app.Provider.Calls);
        Assert.Equal("Startup pane", pane.GetTitle());
        Assert.False(pane.IsShown());
        Assert.Contains("ID_STARTUP_BOUND", session.BoundCommands);
        session.RaiseIdling(session);
        Assert.Equal(1, app.Idled);
        Assert.Same(app, controlled.LoadedApplications.Cast<IExternalApplication>().Single());
        Assert.Equal(1, controlled.LoadedApplications.Size);

        // onShutdown sets the global list to null. A second call must not throw, and
        // LoadedApplications then reports empty.
        APIExternalApplications.onShutdown();
        Assert.Null(APIExternalApplications.g_ExternalApplications);
        APIExternalApplications.onShutdown();
        Assert.True(controlled.LoadedApplications.IsEmpty);
    }

    /// <summary>
    /// Built-in names and a name already on the shared ribbon are refused like blank ones. Twice is
    /// created first only when absent, because the ribbon outlives each test.
    /// </summary>
    [Theory]
    [InlineData("Add-Ins", typeof(RevitArgumentException))]
    [InlineData("Analyze", typeof(RevitArgumentException))]
    [InlineData("Twice", typeof(RevitArgumentException))]
    [InlineData(" ", typeof(RevitArgumentException))]
    [InlineData(null, typeof(RevitArgumentNullException))]
    public void CreateRibbonTabRefusesBuiltInRepeatedAndEmptyNames(string tabName, Type expected)
    {
        var ui = new UIApplication(new Application());
        if (tabName == "Twice" && ComponentManager.Ribbon.FindTab("Twice") == null)
            ui.CreateRibbonTab("Twice");

        Assert.IsType(expected, Record.Exception(() => ui.CreateRibbonTab(tabName)));
    }

    [Theory]
    [InlineData("No such tab", "Panel")]
    [InlineData("Add-Ins", "")]
    public void CreateRibbonPanelRefusesUnknownTabsAndEmptyNames(string tabName, string panelName)
    {
        var ui = new UIApplication(new Application());

        Assert.IsType<RevitArgumentException>(Record.Exception(() => ui.CreateRibbonPanel(tabName, panelName)));
    }

    // The name and text rules of a ribbon item itself; RibbonRulesTests follows items through their panels.
    [Fact]
    public void RibbonItemNameAndTextRules()
    {
        // The second argument is the parent id. Setting Name nests it under a further CustomCtrl_%
        // prefix, and getNameFromId reads the name back. An id without that form, such as
        // ID_BUILT_IN, throws.
        var item = new Autodesk.Revit.UI.RibbonItem(new Autodesk.Windows.RibbonButton(), "CustomCtrl_%Tab%Panel");
        item.Name = "Run";

        Assert.Equal("CustomCtrl_%CustomCtrl_%Tab%Panel%Run", item.getRibbonItem().Id);
        Assert.Equal("Run", Autodesk.Revit.UI.RibbonItem.getNameFromId(item.getRibbonItem().Id));
        Assert.IsType<RevitArgumentException>(Record.Exception(() => item.Name = "Run%2"));
        Assert.IsType<RevitArgumentException>(Record.Exception(() => item.ItemText = "50%"));
        Assert.IsType<Autodesk.Revit.Exceptions.ApplicationException>(Record.Exception(() => Autodesk.Revit.UI.RibbonItem.getNameFromId("ID_BUILT_IN")));
    }

    [Fact]
    public void ToggleButtonTakesCommandChangesOnlyWhenCreatedWithOne()
    {
        // A toggle built with a command through setCommand accepts a new ClassName. One built
        // without a command refuses AssemblyName and ClassName as an invalid operation.
        var withCommand = new ToggleButton(new RibbonToggleButton(), "Panel");
        withCommand.setCommand("a.dll", "A.On");
        withCommand.ClassName = "A.Off";
        var withoutCommand = new ToggleButton(new RibbonToggleButton(), "Panel");

        Assert.Equal("A.Off", withCommand.ClassName);
        Assert.IsType<RevitInvalidOperationException>(Record.Exception(() => withoutCommand.AssemblyName = "a.dll"));
        Assert.IsType<RevitInvalidOperationException>(Record.Exception(() => withoutCommand.ClassName = "A.On"));
    }

    [Fact]
    public void CommandBindingHoldsHandlersUntilRemoved()
    {
        var application = new Application();
        var ui = new UIApplication(application);
        UIApplicationProxy session = UIApplicationProxy.ForApplication(application);
        RevitCommandId command = RevitCommandId.LookupCommandId("ID_BINDING_RULES");
        AddInCommandBinding binding = ui.CreateAddInCommandBinding(command);
        EventHandler<CanExecuteEventArgs> canExecute = (s, e) => e.CanExecute = true;
        binding.CanExecute += canExecute;

        Assert.True(RevitCommandId.LookupCommandId("ID_BINDING_RULES").HasBinding);
        // One binding per command id: a second create is refused, even through a fresh lookup of
        // the same id.
        Assert.IsType<RevitInvalidOperationException>(Record.Exception(() => ui.CreateAddInCommandBinding(RevitCommandId.LookupCommandId("ID_BINDING_RULES"))));
        var args = new CanExecuteEventArgs(new CanExecuteEventArgsProxy());
        // The handlers returned for these arguments include the CanExecute subscriber, which the
        // loop invokes directly.
        foreach (EventHandler<CanExecuteEventArgs> handler in session.GetCommandHandlers("ID_BINDING_RULES", 2))
            handler(ui, args);
        Assert.True(args.CanExecute);

        binding.CanExecute -= canExecute;
        Assert.Empty(session.GetCommandHandlers("ID_BINDING_RULES", 2));
        // Removing the binding frees the id for a new binding; a null id is refused.
        ui.RemoveAddInCommandBinding(command);
        Assert.False(command.HasBinding);
        Assert.NotNull(ui.CreateAddInCommandBinding(command));
        Assert.IsType<RevitArgumentNullException>(Record.Exception(() => ui.CreateAddInCommandBinding(null)));
    }

    [Fact]
    public void ExternalEventRunsOnceWhenTheHostIsIdle()
    {
        var handler = new CountingHandler();
        ExternalEvent externalEvent = ExternalEvent.Create(handler);

        // A second Raise before the handler runs reports Pending and queues no second run.
        Assert.Equal(ExternalEventRequest.Accepted, externalEvent.Raise());
        Assert.Equal(ExternalEventRequest.Pending, externalEvent.Raise());
        Assert.True(externalEvent.IsPending);
        // RunPending runs the pending handlers with the given UIApplication and returns how many
        // ran. With nothing pending it returns 0, even for a null argument.
        Assert.Equal(1, ExternalEvent.RunPending(new UIApplication(new Application())));
        Assert.Equal(1, handler.Runs);
        Assert.False(externalEvent.IsPending);
        Assert.Equal(0, ExternalEvent.RunPending(null));
        Assert.IsType<RevitArgumentNullException>(Record.Exception(() => ExternalEvent.Create(null)));
    }

    [Fact]
    public void DockablePaneRegistersOnceAndShowsOnRequest()
    {
        var ui = new UIApplication(new Application());
        var id = new DockablePaneId(Guid.NewGuid());
        ui.RegisterDockablePane(id, "Pane", new PaneProvider());
        // A new DockablePaneId built from the same Guid finds the pane, so lookup goes by Guid and
        // not by object identity.
        DockablePane pane = ui.GetDockablePane(new DockablePaneId(id.Guid));
        pane.Show();

        Assert.True(DockablePane.PaneExists(id));
        Assert.True(ui.GetDockablePane(id).IsShown());
        // Registering an id twice is an argument error, while asking for an unregistered id is an
        // invalid operation.
        Assert.IsType<RevitArgumentException>(Record.Exception(() => ui.RegisterDockablePane(id, "Again", new PaneProvider())));
        Assert.IsType<RevitInvalidOperationException>(Record.Exception(() => ui.GetDockablePane(new DockablePaneId(Guid.NewGuid()))));
        Assert.Equal(new Guid("3e852507-4f81-4234-b0d8-15c61ca8a261"), DockablePanes.BuiltInDockablePanes.AutodeskAssistant.Guid);
    }

    [Fact]
    public void SelectionSetThroughOneViewOfTheActiveDocumentIsSeenByTheNext()
    {
        var application = new Application();
        var ui = new UIApplication(application);
        // Sets the active document directly on the proxy, so Selection has a document without a
        // file being opened.
        UIApplicationProxy.ForApplication(application).ActiveUIDocument = new UIDocumentProxy(new Autodesk.Revit.DB.Document(application));
        ui.ActiveUIDocument.Selection.SetElementIds(new[] { new Autodesk.Revit.DB.ElementId(7), new Autodesk.Revit.DB.ElementId(3) });

        // The order set, 7 then 3, is kept, and the proxy's SelectedIds show the same list, so
        // both sides share one selection.
        Assert.Equal(new long[] { 7, 3 }, ui.ActiveUIDocument.Selection.GetElementIds().Select(id => id.Value));
        Assert.Equal(new long[] { 7, 3 }, UIApplicationProxy.ForApplication(application).ActiveUIDocument.SelectedIds.Select(id => id.Value));
    }
}
