/*
 * Wraps a native Revit document. Most members pass straight through, while elements, views, units
 * and paths come back wrapped in adapters. Its five document events are bridged lazily: the first
 * subscriber attaches one private forwarder to the matching native event, and later subscribers
 * only join a private delegate. Removing the last subscriber detaches the forwarder again. Each
 * forwarder raises the wrapper event with the native sender and a new event-args adapter built
 * around this document adapter, not around the native arguments. Equality and hashing both defer
 * to the wrapped native document.
 */
using System;
using Autodesk.Extensions;
using Autodesk.Revit.API.Wrappers.DB.Events;
using Autodesk.Revit.API.Wrappers.DB.Events.Impl;
using DocumentClosingEventArgs = Autodesk.Revit.API.Wrappers.DB.Events.Impl.DocumentClosingEventArgsAdapter;
using DocumentSavedAsEventArgs = Autodesk.Revit.API.Wrappers.DB.Events.Impl.DocumentSavedAsEventArgsAdapter;
using DocumentSavedEventArgs = Autodesk.Revit.API.Wrappers.DB.Events.Impl.DocumentSavedEventArgsAdapter;
using DocumentSavingAsEventArgs = Autodesk.Revit.API.Wrappers.DB.Events.Impl.DocumentSavingAsEventArgsAdapter;
using DocumentSavingEventArgs = Autodesk.Revit.API.Wrappers.DB.Events.Impl.DocumentSavingEventArgsAdapter;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <inheritdoc cref="IDocument" />
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public sealed class DocumentAdapter : RevitAdapter<Autodesk.Revit.DB.Document>, IDocument
{
    /// <summary>
    /// Builds the view adapter that ActiveView returns.
    /// </summary>
    private readonly Autodesk.Revit.API.Wrappers.Factories.IViewFactory _viewFactory = new Autodesk.Revit.API.Wrappers.Factories.Impl.ViewFactory();
    /// <summary>
    /// Per-event handler lists for wrapper subscribers. Each stays null until a handler is added
    /// and goes back to null once all handlers are removed.
    /// </summary>
    private EventHandler<IDocumentClosingEventArgs>? _documentClosing;
    private EventHandler<IDocumentSavingEventArgs>? _documentSaving;
    private EventHandler<IDocumentSavingAsEventArgs>? _documentSavingAs;
    private EventHandler<IDocumentSavedEventArgs>? _documentSaved;
    private EventHandler<IDocumentSavedAsEventArgs>? _documentSavedAs;

    /// <inheritdoc />
    public event EventHandler<IDocumentClosingEventArgs> DocumentClosing
    {
        add
        {
            // Detaching before attaching keeps exactly one forwarder on the native event, however
            // many wrapper handlers are added. For example, with two handlers added, the native
            // event still calls InstanceOnDocumentClosing once, and that call invokes both
            // handlers.
            Instance.DocumentClosing -= InstanceOnDocumentClosing;
            Instance.DocumentClosing += InstanceOnDocumentClosing;
            _documentClosing += value;
        }
        remove
        {
            _documentClosing -= value;
            // Null means the last wrapper handler has gone, so the native subscription is dropped
            // as well.
            if (_documentClosing is null)
            {
                Instance.DocumentClosing -= InstanceOnDocumentClosing;
            }
        }
    }

    /// <inheritdoc />
    public event EventHandler<IDocumentSavedEventArgs> DocumentSaved
    {
        add
        {
            // Follows the same single-forwarder pattern as DocumentClosing.
            Instance.DocumentSaved -= InstanceOnDocumentSaved;
            Instance.DocumentSaved += InstanceOnDocumentSaved;
            _documentSaved += value;
        }
        remove
        {
            _documentSaved -= value;
            if (_documentSaved is null)
            {
                Instance.DocumentSaved -= InstanceOnDocumentSaved;
            }
        }
    }

    /// <inheritdoc />
    public event EventHandler<IDocumentSavedAsEventArgs> DocumentSavedAs
    {
        add
        {
            Instance.DocumentSavedAs -= InstanceOnDocumentSavedAs;
            Instance.DocumentSavedAs += InstanceOnDocumentSavedAs;
            _documentSavedAs += value;
        }
        remove
        {
            _documentSavedAs -= value;
            if (_documentSavedAs is null)
            {
                Instance.DocumentSavedAs -= InstanceOnDocumentSavedAs;
            }
        }
    }

    /// <inheritdoc />
    public event EventHandler<IDocumentSavingEventArgs> DocumentSaving
    {
        add
        {
            Instance.DocumentSaving -= InstanceOnDocumentSaving;
            Instance.DocumentSaving += InstanceOnDocumentSaving;
            _documentSaving += value;
        }
        remove
        {
            _documentSaving -= value;
            if (_documentSaving is null)
            {
                Instance.DocumentSaving -= InstanceOnDocumentSaving;
            }
        }
    }

    public event EventHandler<IDocumentSavingAsEventArgs> DocumentSavingAs
    {
        add
        {
            Instance.DocumentSavingAs -= InstanceOnDocumentSavingAs;
            Instance.DocumentSavingAs += InstanceOnDocumentSavingAs;
            _documentSavingAs += value;
        }
        remove
        {
            _documentSavingAs -= value;
            if (_documentSavingAs is null)
            {
                Instance.DocumentSavingAs -= InstanceOnDocumentSavingAs;
            }
        }
    }

    public DocumentAdapter(Autodesk.Revit.DB.Document instance) : base(instance) { }

    public IView ActiveView
    {
        get
        {
            // ActiveView stays null when the native document has no active view; otherwise the
            // factory wraps the native view.
            var view = Instance.ActiveView;
            return view is null ? null : _viewFactory.Create(view);
        }
    }
    /// <inheritdoc />
    public bool IsValidObject => Instance.IsValidObject;

    /// <inheritdoc />
    public bool IsDetached => Instance.IsDetached;

    /// <inheritdoc />
    public bool IsLinked => Instance.IsLinked;

    /// <inheritdoc />
    public bool IsModelInCloud => Instance.IsModelInCloud;

    /// <inheritdoc />
    public bool IsWorkshared => Instance.IsWorkshared;

    /// <inheritdoc />
    public string PathName => Instance.PathName;

    /// <inheritdoc />
    public string Title => Instance.Title;

    /// <inheritdoc />
    public IPhaseArray Phases => new PhaseArrayAdapter(Instance.Phases);

    /// <inheritdoc />
    public void Dispose()
    {
        // Detaches the DocumentClosing forwarder from the native document.
        Instance.DocumentClosing -= InstanceOnDocumentClosing;
    }

    /// <inheritdoc />
    public override bool Equals(object obj)
    {
        // Only another DocumentAdapter can be equal. It is unwrapped and compared using the native
        // document's own Equals, so two adapters around the same native document are equal.
        if (obj is not DocumentAdapter adapter)
        {
            return false;
        }

        var instance = adapter.ToRevit();
        var result = Instance.Equals(instance);
        return result;
    }

    /// <inheritdoc />
    public IModelPath GetCloudModelPath()
    {
        try
        {
            return new ModelPathAdapter(Instance.GetCloudModelPath());
        }
        catch (InvalidOperationException e)
        {
            // The native exception is replaced by a new InvalidOperationException that carries the
            // same message.
            throw new InvalidOperationException(e.Message);
        }
    }

    /// <inheritdoc />
    public IElement GetElement(string uniqueId)
    {
        // The unique id string goes to the native lookup unchanged; a null native result stays
        // null through CreateAdapter.
        var element = Instance.GetElement(uniqueId);
        return CreateAdapter(element);
    }

    /// <inheritdoc />
    public IElement GetElement(IElementId elementId)
    {
        Check.IsNotNull(elementId, nameof(elementId));

        // The id is unwrapped to a native ElementId, and the result is adapted the same way as in
        // the string overload.
        var element = Instance.GetElement(elementId.ToRevit<Autodesk.Revit.DB.ElementId>());
        return CreateAdapter(element);
    }

    /// <inheritdoc />
    public override int GetHashCode() => Instance.GetHashCode();

    /// <inheritdoc />
    public IUnits GetUnits() => new UnitsAdapter(Instance.GetUnits());

    /// <inheritdoc />
    public string GetProjectId() => Instance.GetProjectId();

    /// <inheritdoc />
    public string GetHubId() => Instance.GetHubId();

    /// <inheritdoc />
    public string GetCloudModelUrn() => Instance.GetCloudModelUrn();

    /// <inheritdoc />
    public void ExportImage(IImageExportOptions options)
    {
        Check.IsNotNull(options, nameof(options));

        // The options are unwrapped to native ImageExportOptions before the export.
        Instance.ExportImage(options.ToRevit<Autodesk.Revit.DB.ImageExportOptions>());
    }

    /// <summary>
    /// Picks the wrapper for a native element: materials get a MaterialAdapter, null stays null,
    /// and anything else gets the generic ElementAdapter.
    /// </summary>
    private IElement? CreateAdapter(Autodesk.Revit.DB.Element? element)
    {
        // The type test fails for null, so null falls through to the check below.
        if (element is Autodesk.Revit.DB.Material material)
        {
            return new MaterialAdapter(material);
        }

        return element == null ? null : new ElementAdapter(element);
    }

    private void InstanceOnDocumentClosing(object sender, Autodesk.Revit.DB.Events.DocumentClosingEventArgs e)
    {
        // The native arguments are not passed on; subscribers receive the original sender and a
        // new adapter built around this document adapter.
        _documentClosing?.Invoke(sender, new DocumentClosingEventArgs(this));
    }

    private void InstanceOnDocumentSaving(object sender, Autodesk.Revit.DB.Events.DocumentSavingEventArgs e)
    {
        _documentSaving?.Invoke(sender, new DocumentSavingEventArgs(this));
    }

    private void InstanceOnDocumentSavingAs(object sender, Autodesk.Revit.DB.Events.DocumentSavingAsEventArgs e)
    {
        _documentSavingAs?.Invoke(sender, new DocumentSavingAsEventArgs(this));
    }

    private void InstanceOnDocumentSaved(object sender, Autodesk.Revit.DB.Events.DocumentSavedEventArgs e)
    {
        _documentSaved?.Invoke(sender, new DocumentSavedEventArgs(this));
    }

    private void InstanceOnDocumentSavedAs(object sender, Autodesk.Revit.DB.Events.DocumentSavedAsEventArgs e)
    {
        _documentSavedAs?.Invoke(sender, new DocumentSavedAsEventArgs(this));
    }
}
