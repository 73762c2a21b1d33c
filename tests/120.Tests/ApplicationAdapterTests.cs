/*
 * Checks the application-level adapters against the host UI session. Startup calls build ribbon
 * items and panes on the host, host events are re-raised to add-in handlers with wrapped senders
 * and arguments, and the service registration wires the adapters up. Each test makes its own host
 * Application and raises host events by hand through the session that
 * UIApplicationProxy.ForApplication returns for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.Factories;
using Autodesk.Revit.API.Wrappers.Factories.Impl;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.APIUI.Wrappers.Events;
using Autodesk.Revit.APIUI.Wrappers.Factories;
using Autodesk.Revit.APIUI.Wrappers.Impl;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using UI = Autodesk.Revit.UI;

public class ApplicationAdapterTests
{
    /// <summary>
    /// Add-in handler that stores the application it receives, so the test can inspect that
    /// application after the host runs pending events.
    /// </summary>
    private sealed class Handler : IExternalEventHandler
    {
        public IUIApplication Application;

        public void Execute(IUIApplication app) => Application = app;

        public string GetName() => "adapter handler";
    }

    /// <summary>
    /// The pane is hidden by default and docked right, so it is expected not to be shown after
    /// registration.
    /// </summary>
    private sealed class PaneProvider : IDockablePaneProvider
    {
        public void SetupDockablePane(IDockablePaneProviderData data)
        {
            data.VisibleByDefault = false;
            data.InitialState = new Autodesk.Revit.APIUI.Wrappers.Factories.Impl.DockablePaneStateFactory().Create();
            data.InitialState.DockPosition = DockPosition.Right;
        }
    }

    /// <summary>
    /// Wraps a new host startup object for the given Application with a fresh ViewFactory. Tests
    /// reuse that Application so later host objects reach the same session.
    /// </summary>
    private static UIControlledApplicationAdapter Startup(Application application) =>
        new UIControlledApplicationAdapter(new UI.UIControlledApplication(application), new ViewFactory());

    [Fact]
    public void Startup_BuildsRibbonAndPaneThroughTheHost()
    {
        var application = new Application();
        using UIControlledApplicationAdapter adapter = Startup(application);
        var paneId = new Autodesk.Revit.APIUI.Wrappers.Factories.Impl.DockablePaneIdFactory().Create(Guid.NewGuid());

        adapter.CreateRibbonTab("Adapters");
        IPushButton button = adapter.CreateRibbonPanel("Adapters", "Tools")
            .AddItem(new Autodesk.Revit.APIUI.Wrappers.Factories.Impl.PushButtonDataFactory().Create("Run", "Run it", "AddIn.dll", "AddIn.RunCommand"));
        adapter.RegisterDockablePane(paneId, "Issues", new PaneProvider());

        // The button answers with its display text, while the host panel lists it by name. The
        // pane is looked up through a second adapter over a host UIApplication for the same
        // Application.
        Assert.Equal("Run it", button.ItemText);
        UI.RibbonPanel panel = new UI.UIControlledApplication(application).GetRibbonPanels("Adapters").Single();
        Assert.Equal(new[] { "Run" }, panel.GetItems().Select(item => item.Name));
        Assert.False(new UIApplicationAdapter(new UI.UIApplication(application), new ViewFactory()).GetDockablePane(paneId).IsShown());
    }

    [Fact]
    public void CommandBinding_ReRaisesHostEventsWithWrappedSenderAndArgs()
    {
        var application = new Application();
        using UIControlledApplicationAdapter adapter = Startup(application);
        IRevitCommandId commandId = adapter.LookupRevitCommandId("ID_ADAPTER_BINDING");
        IAddInCommandBinding binding = adapter.CreateAddInCommandBinding(commandId);
        var senders = new List<object>();
        IExecutedEventArgs executed = null;
        // Both handlers record their sender so the test can see which one was wrapped. The true
        // set by the CanExecute handler must reach the host arguments.
        binding.CanExecute += (sender, e) => { senders.Add(sender); e.CanExecute = true; };
        binding.Executed += (sender, e) => { senders.Add(sender); executed = e; };

        UIApplicationProxy session = UIApplicationProxy.ForApplication(application);
        var canExecute = new UI.Events.CanExecuteEventArgs(new CanExecuteEventArgsProxy());
        // CanExecute handlers get a host UIApplication as sender, which the binding passes on
        // wrapped as an IUIApplication. Executed handlers get a plain string, which is passed on
        // unchanged.
        foreach (EventHandler<UI.Events.CanExecuteEventArgs> handler in session.GetCommandHandlers("ID_ADAPTER_BINDING", 2))
            handler(new UI.UIApplication(application), canExecute);
        var executedArgs = new UI.Events.ExecutedEventArgs(new ExecutedEventArgsProxy());
        foreach (EventHandler<UI.Events.ExecutedEventArgs> handler in session.GetCommandHandlers("ID_ADAPTER_BINDING", 1))
            handler("not an application", executedArgs);

        Assert.True(canExecute.CanExecute);
        Assert.IsAssignableFrom<IUIApplication>(senders[0]);
        Assert.Equal("not an application", senders[1]);
        Assert.Same(executedArgs, executed.ToRevit<UI.Events.ExecutedEventArgs>());
        // A null command id gives a null binding rather than an exception.
        Assert.Null(adapter.CreateAddInCommandBinding(null));
    }

    [Fact]
    public void Idling_IsReRaisedUntilTheAdapterIsDisposed()
    {
        var application = new Application();
        UIControlledApplicationAdapter adapter = Startup(application);
        var senders = new List<object>();
        adapter.Idling += (sender, e) => senders.Add(sender);
        UIApplicationProxy session = UIApplicationProxy.ForApplication(application);

        // Idling is raised once while the adapter is alive and once after Dispose. Only the first
        // reaches the handler, and it arrives with its sender wrapped.
        session.RaiseIdling(session);
        adapter.Dispose();
        session.RaiseIdling(session);

        Assert.IsAssignableFrom<IUIApplication>(Assert.Single(senders));
    }

    [Fact]
    public void ViewEvents_ShareOneDocumentWrapperAndSkipAClosingDocument()
    {
        var application = new Application();
        Document document = Model.Open(application);
        var view = (View)document.GetElement(new ElementId(200L));
        using UIControlledApplicationAdapter adapter = Startup(application);
        var activated = new List<IViewActivatedEventArgs>();
        var activating = new List<IDocument>();
        adapter.ViewActivated += (sender, e) => activated.Add(e);
        adapter.ViewActivating += (sender, e) => activating.Add(e.Document);
        UIApplicationProxy session = UIApplicationProxy.ForApplication(application);
        // Raises ViewActivating for the model. It runs once directly and again from
        // DocumentClosing, while the document is being closed.
        void Activate() => session.RaiseEvent("ViewActivating", session, new ViewActivatingEventArgsProxy { Document = document });

        session.RaiseEvent("ViewActivated", session, new ViewActivatedEventArgsProxy { Document = document, CurrentActiveView = view });
        session.RaiseEvent("ViewActivated", session, new ViewActivatedEventArgsProxy { Document = document, CurrentActiveView = view });
        Activate();
        application.DocumentClosing += (sender, e) => Activate();
        document.Close();

        // Two activations of the same document and view give the same wrapper objects. The
        // ViewActivating raised during closing is not re-raised, which leaves a single entry.
        Assert.Same(activated[0].Document, activated[1].Document);
        Assert.Same(activated[0].CurrentActiveView, activated[1].CurrentActiveView);
        Assert.Same(view, activated[0].CurrentActiveView.ToRevit<View>());
        Assert.Single(activating);
    }

    [Fact]
    public void ExternalEvent_FromTheRegisteredServices_RunsTheHandlerWithTheWrappedApplication()
    {
        var application = new Application();
        var uiApplication = new UI.UIApplication(application);
        // The handler reads the active document, so the model is opened and activated on the host
        // first.
        uiApplication.OpenAndActivateDocument(Model.Open(application).PathName);
        var handler = new Handler();
        IServiceProvider services = new ServiceCollection().AddRevitAPIUIAdapters().BuildServiceProvider();

        // Raise only queues the event. The handler runs when the host's RunPending is called and
        // receives an IUIApplication whose active document is the model titled Adapters.
        Assert.Equal(ExternalEventRequest.Accepted, services.GetRequiredService<IExternalEventStatic>().Create(handler).Raise());
        UI.ExternalEvent.RunPending(uiApplication);

        Assert.Equal("Adapters", handler.Application.ActiveUIDocument.Document.Title);
        Assert.NotNull(services.GetRequiredService<IViewFactory>());
        Assert.Throws<ArgumentNullException>(() => handler.Application.ActiveUIDocument.RequestViewChange(null));
    }

    [Fact]
    public void AddRevitAPIUIAdapters_KeepsARegistrationMadeFirst()
    {
        var mine = new Autodesk.Revit.APIUI.Wrappers.Factories.Impl.DockablePaneIdFactory();
        // A factory registered before AddRevitAPIUIAdapters is kept, and services that were not
        // registered first are still added.
        IServiceProvider services = new ServiceCollection().AddSingleton<IDockablePaneIdFactory>(mine).AddRevitAPIUIAdapters().BuildServiceProvider();

        Assert.Same(mine, services.GetRequiredService<IDockablePaneIdFactory>());
        Assert.NotNull(services.GetRequiredService<IContextualHelpFactory>());
    }
}
