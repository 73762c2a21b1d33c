/*
 * Exercises adapters that wrap host UI objects behind add-in interfaces. Each test acts through
 * the interface, then reads the host object directly or unwraps it with ToRevit to see the effect.
 * Tests that need a document use a fresh model from Model.Open, and the selection tests work with
 * its wall 101 and door 102.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.APIUI.Wrappers.Extensions;
using Autodesk.Revit.APIUI.Wrappers.Factories.Impl;
using Autodesk.Revit.APIUI.Wrappers.Impl;
using Autodesk.Revit.APIUI.Wrappers.Selection;
using Autodesk.Revit.APIUI.Wrappers.Selection.Impl;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Xunit;
using UI = Autodesk.Revit.UI;

public class AdapterTests
{
    /// <summary>
    /// Add-in filter that keeps the last element it was asked about, so a test can see what the
    /// host handed through. It allows only the element named "Wall A", and it allows every
    /// reference.
    /// </summary>
    private sealed class RecordingFilter : ISelectionFilter
    {
        public IElement Element;

        public bool AllowElement(IElement elem)
        {
            Element = elem;
            return elem.ToRevit<Element>().Name == "Wall A";
        }

        public bool AllowReference(IReference reference, IXYZ position) => true;
    }

    /// <summary>
    /// Host-side provider with no behaviour, like the handler below; each exists only so the host
    /// can register a pane or create an external event.
    /// </summary>
    private sealed class HostPaneProvider : UI.IDockablePaneProvider
    {
        public void SetupDockablePane(UI.DockablePaneProviderData data)
        {
        }
    }

    private sealed class HostHandler : UI.IExternalEventHandler
    {
        public void Execute(UI.UIApplication app)
        {
        }

        public string GetName() => "host handler";
    }

    [Fact]
    public void Selection_SetElementIds_SelectsTheHostElements()
    {
        var uiDocument = new UI.UIDocument(Model.Open());
        ISelection selection = new SelectionAdapter(uiDocument.Selection);

        // After door 102 is selected through the adapter, the host selection must hold exactly
        // that id as a long.
        selection.SetElementIds(new List<IElementId> { new ElementIdAdapter(new ElementId(102L)) });

        Assert.Equal(new[] { 102L }, uiDocument.Selection.GetElementIds().Select(id => id.Value));
    }

    [Fact]
    public void Selection_Picks_CancelBecomesFalseAndOtherErrorsPropagate()
    {
        ISelection selection = new SelectionAdapter(new UI.UIDocument(Model.Open()).Selection);

        // In this session the host's pick ends in a cancel. The Try forms turn that into false
        // with a null reference, PickObject lets the cancel exception through, and a null filter
        // still throws.
        Assert.False(selection.TryPickObject(ObjectType.Element, "Pick an element", out IReference reference));
        Assert.Null(reference);
        Assert.False(selection.TryPickObject(ObjectType.Face, new RecordingFilter(), "Pick a face", out reference));
        Assert.Throws<Autodesk.Revit.Exceptions.OperationCanceledException>(() => selection.PickObject(ObjectType.Element, "Pick an element"));
        Assert.Throws<ArgumentNullException>(() => selection.TryPickObject(ObjectType.Element, null, "Pick an element", out reference));
    }

    [Fact]
    public void SelectionFilter_HandsTheAddInWrappedHostObjects()
    {
        Document document = Model.Open();
        var filter = new RecordingFilter();
        var hostFilter = new SelectionFilterAdapterIn(filter);

        // SelectionFilterAdapterIn wraps each host element before asking the add-in filter, so
        // unwrapping what the filter saw gives back the same host object. The filter's answer
        // comes back unchanged: wall 101 is allowed and door 102 is refused.
        Assert.True(hostFilter.AllowElement(document.GetElement(new ElementId(101L))));
        Assert.Same(document.GetElement(new ElementId(101L)), filter.Element.ToRevit<Element>());
        Assert.False(hostFilter.AllowElement(document.GetElement(new ElementId(102L))));
    }

    [Fact]
    public void DockablePaneIds_AreEqualByGuid()
    {
        var factory = new DockablePaneIdFactory();
        Guid guid = Guid.NewGuid();
        IDockablePaneId id = factory.Create(guid);

        // Ids made from the same Guid agree under Equals, == and GetHashCode. A different Guid or
        // a null compares unequal, and == treats two nulls as equal.
        Assert.True(id.Equals(factory.Create(guid)));
        Assert.True((DockablePaneIdAdapter)id == factory.Create(guid));
        Assert.Equal(id.GetHashCode(), factory.Create(guid).GetHashCode());
        Assert.False(id.Equals(factory.Create(Guid.NewGuid())));
        Assert.False(id.Equals((IDockablePaneId)null));
        Assert.True((DockablePaneIdAdapter)null == null);
        Assert.False((DockablePaneIdAdapter)id == null);
    }

    [Fact]
    public void DockablePaneState_DockPositionMapsToTheHostByName()
    {
        IDockablePaneState state = new DockablePaneStateFactory().Create();

        // Sets every DockPosition value in turn, so any value without a same-named host value
        // fails; each value must also read back unchanged.
        foreach (DockPosition position in Enum.GetValues<DockPosition>())
        {
            state.DockPosition = position;

            Assert.Equal(position.ToString(), state.ToRevit<UI.DockablePaneState>().DockPosition.ToString());
            Assert.Equal(position, state.DockPosition);
        }
    }

    [Fact]
    public void PaneExists_FindsPanesTheHostRegistered()
    {
        var factory = new DockablePaneIdFactory();
        IDockablePaneId id = factory.Create(Guid.NewGuid());
        var panes = new DockablePaneStaticAdapter();
        // PaneExists asks the host registry, so the pane is missing until it is registered
        // directly on the host. After that it is found through a new id made from its Guid.
        Assert.False(panes.PaneExists(id));

        new UI.UIControlledApplication(new Application()).RegisterDockablePane(id.ToRevit<UI.DockablePaneId>(), "Pane", new HostPaneProvider());

        Assert.True(panes.PaneExists(factory.Create(id.Guid)));
        Assert.Throws<ArgumentNullException>(() => panes.PaneExists(null));
    }

    [Fact]
    public void Result_ConvertsToTheHostByName()
    {
        Assert.Equal(UI.Result.Failed, Result.Failed.ToRevit());
        Assert.Equal(UI.Result.Succeeded, Result.Succeeded.ToRevit());
        Assert.Equal(UI.Result.Cancelled, Result.Cancelled.ToRevit());
    }

    [Fact]
    public void ExternalEvent_RaiseReportsTheHostRequest()
    {
        using IExternalEvent externalEvent = new ExternalEventAdapter(UI.ExternalEvent.Create(new HostHandler()));

        // The first Raise is accepted; a second Raise, before the host has run the event, reports
        // Pending.
        Assert.Equal(ExternalEventRequest.Accepted, externalEvent.Raise());
        Assert.Equal(ExternalEventRequest.Pending, externalEvent.Raise());
    }

    [Fact]
    public void PushButtonData_IsMadeForTheCommandClassAndRefusesNullHelp()
    {
        IPushButtonData data = new PushButtonDataFactory().Create("Run", "Run it", "AddIn.dll", "AddIn.RunCommand");

        // The fourth factory argument becomes the host button's class name, and contextual help
        // must not be null.
        Assert.Equal("AddIn.RunCommand", data.ToRevit<UI.PushButtonData>().ClassName);
        Assert.Throws<ArgumentNullException>(() => data.SetContextualHelp(null));
    }
}
