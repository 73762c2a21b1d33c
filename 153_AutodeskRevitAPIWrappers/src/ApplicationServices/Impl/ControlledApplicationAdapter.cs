/*
 * Wraps Revit's ControlledApplication so add-in code can subscribe to the document-opened and
 * synchronize-with-central events through adapter interfaces. Each public event keeps its own
 * private delegate of wrapped subscribers. It attaches one private handler to the matching Revit
 * event only while that delegate has subscribers. When Revit raises the event, that handler
 * filters the arguments, turns them into adapters through an adapter cache whose factory wraps the
 * event's document via one shared document cache, and invokes the wrapped subscribers inside a
 * catch-all. VersionNumber and WriteJournalComment pass straight through to the wrapped instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Events;
using Autodesk.Revit.API.Wrappers.DB.Events.Impl;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.API.Wrappers.ApplicationServices.Impl;

/// <inheritdoc />
[ExcludeFromCodeCoverage]
public class ControlledApplicationAdapter : RevitAdapter<Autodesk.Revit.ApplicationServices.ControlledApplication>,
    IControlledApplication
{
    /// <summary>
    /// Each of these three caches turns Revit event arguments into adapters through GetOrAdd, using
    /// the factory set up in the constructor.
    /// </summary>
    private readonly AdapterCache<DocumentOpenedEventArgs, IDocumentOpenedEventArgs> _documentOpenedEventArgsAdapterCache;

    private readonly AdapterCache<DocumentSynchronizingWithCentralEventArgs, IDocumentSynchronizingWithCentralEventArgs>
        _documentSynchronizingWithCentralEventArgsAdapterCache;

    private readonly AdapterCache<DocumentSynchronizedWithCentralEventArgs, IDocumentSynchronizedWithCentralEventArgs>
        _documentSynchronizedWithCentralEventArgsAdapterCache;

    /// <summary>
    /// Wrapped subscribers for each event. Null means no subscribers, which the remove accessors
    /// test to decide when to detach from the Revit event.
    /// </summary>
    private EventHandler<IDocumentOpenedEventArgs> _documentOpened;
    private EventHandler<IDocumentSynchronizingWithCentralEventArgs> _documentSynchronizingWithCentral;
    private EventHandler<IDocumentSynchronizedWithCentralEventArgs> _documentSynchronizedWithCentral;

    /// <inheritdoc />
    public ControlledApplicationAdapter(Autodesk.Revit.ApplicationServices.ControlledApplication instance) :
        base(instance)
    {
        // This one document cache is captured by all three factories below, so every event's
        // arguments get their document adapter through the same cache.
        var documentAdapterCache = new AdapterCache<Autodesk.Revit.DB.Document, IDocument>(d => new DocumentAdapter(d));
        _documentOpenedEventArgsAdapterCache = new AdapterCache<DocumentOpenedEventArgs, IDocumentOpenedEventArgs>(x =>
            new DocumentOpenedEventArgsAdapter(documentAdapterCache.GetOrAdd(x.Document)));

        _documentSynchronizingWithCentralEventArgsAdapterCache =
            new AdapterCache<DocumentSynchronizingWithCentralEventArgs, IDocumentSynchronizingWithCentralEventArgs>(x =>
                new DocumentSynchronizingWithCentralEventArgsAdapter(documentAdapterCache.GetOrAdd(x.Document)));

        _documentSynchronizedWithCentralEventArgsAdapterCache =
            new AdapterCache<DocumentSynchronizedWithCentralEventArgs, IDocumentSynchronizedWithCentralEventArgs>(x =>
                new DocumentSynchronizedWithCentralEventArgsAdapter(documentAdapterCache.GetOrAdd(x.Document)));
    }

    /// <inheritdoc />
    public string VersionNumber => Instance.VersionNumber;

    /// <inheritdoc />
    public event EventHandler<IDocumentOpenedEventArgs> DocumentOpened
    {
        add
        {
            // ensures the event handler is not subscribed twice.
            Instance.DocumentOpened -= InstanceOnDocumentOpened;
            // Removing an absent handler does nothing, so running remove-then-add leaves exactly
            // one handler on Revit. Example: subscribers A and B both pass through here, yet Revit
            // calls InstanceOnDocumentOpened once per event, and that call invokes A and B.
            Instance.DocumentOpened += InstanceOnDocumentOpened;
            _documentOpened += value;
        }
        remove
        {
            _documentOpened -= value;
            // The handler detaches only when the last subscriber leaves. Removing A leaves B, so
            // the Revit handler stays; removing B too makes the delegate null and detaches it.
            if (_documentOpened is null)
            {
                Instance.DocumentOpened -= InstanceOnDocumentOpened;
            }
        }
    }

    /// <inheritdoc />
    public event EventHandler<IDocumentSynchronizingWithCentralEventArgs> DocumentSynchronizingWithCentral
    {
        add
        {
            // ensures the event handler is not subscribed twice.
            Instance.DocumentSynchronizingWithCentral -= InstanceOnDocumentSynchronizingWithCentral;
            // Same single-attachment pattern as DocumentOpened.
            Instance.DocumentSynchronizingWithCentral += InstanceOnDocumentSynchronizingWithCentral;
            _documentSynchronizingWithCentral += value;
        }
        remove
        {
            _documentSynchronizingWithCentral -= value;
            // As with DocumentOpened, the Revit handler is detached only when no wrapped
            // subscriber remains.
            if (_documentSynchronizingWithCentral is null)
            {
                Instance.DocumentSynchronizingWithCentral -= InstanceOnDocumentSynchronizingWithCentral;
            }
        }
    }

    /// <inheritdoc />
    public event EventHandler<IDocumentSynchronizedWithCentralEventArgs> DocumentSynchronizedWithCentral
    {
        add
        {
            // ensures the event handler is not subscribed twice.
            Instance.DocumentSynchronizedWithCentral -= InstanceOnDocumentSynchronizedWithCentral;
            // Same single-attachment pattern as DocumentOpened.
            Instance.DocumentSynchronizedWithCentral += InstanceOnDocumentSynchronizedWithCentral;
            _documentSynchronizedWithCentral += value;
        }
        remove
        {
            _documentSynchronizedWithCentral -= value;
            // Detaches from Revit only after the last wrapped subscriber is removed.
            if (_documentSynchronizedWithCentral is null)
            {
                Instance.DocumentSynchronizedWithCentral -= InstanceOnDocumentSynchronizedWithCentral;
            }
        }
    }

    /// <inheritdoc />
    public void WriteJournalComment(string comment, bool timeStamp)
    {
        Instance.WriteJournalComment(comment, timeStamp);
    }

    /// <summary>
    /// The property pattern passes only non-null arguments whose Status is Succeeded, so opens with
    /// any other status reach no subscriber.
    /// </summary>
    private void InstanceOnDocumentOpened(object sender, DocumentOpenedEventArgs args)
    {
        // added these checks as the framework will crash if there is an exception thrown inside of the event handler. 
        if (args is not { Status: RevitAPIEventStatus.Succeeded })
        {
            return;
        }

        try
        {
            // The argument adapter comes from the cache. An exception from building adapters or
            // from a subscriber is swallowed by the empty catch; in a multicast invoke it also
            // stops the subscribers after the one that threw.
            _documentOpened?.Invoke(sender, _documentOpenedEventArgsAdapterCache.GetOrAdd(args));
        }
        catch
        {
            // Revit doesn't like exceptions and will crash.
        }
    }

    /// <summary>
    /// Unlike the opened handler, this one forwards any non-null arguments without testing a
    /// status.
    /// </summary>
    private void InstanceOnDocumentSynchronizingWithCentral(object sender,
        DocumentSynchronizingWithCentralEventArgs args)
    {
        // added these checks as the framework will crash if there is an exception thrown inside of the event handler. 
        if (args is null)
        {
            return;
        }

        try
        {
            _documentSynchronizingWithCentral?.Invoke(sender,
                _documentSynchronizingWithCentralEventArgsAdapterCache.GetOrAdd(args));
        }
        catch
        {
            // Revit doesn't like exceptions and will crash.
        }
    }

    /// <summary>
    /// Same null check and catch-all as the synchronizing handler.
    /// </summary>
    private void InstanceOnDocumentSynchronizedWithCentral(object sender,
        DocumentSynchronizedWithCentralEventArgs args)
    {
        // added these checks as the framework will crash if there is an exception thrown inside of the event handler. 
        if (args is null)
        {
            return;
        }

        try
        {
            _documentSynchronizedWithCentral?.Invoke(sender,
                _documentSynchronizedWithCentralEventArgsAdapterCache.GetOrAdd(args));
        }
        catch
        {
            // Revit doesn't like exceptions and will crash.
        }
    }
}
