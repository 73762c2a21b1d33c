/*
 * Wraps a native Revit document behind the IDocument abstraction, forwarding property reads and
 * cloud id queries to it on every call. Its five document events are bridged on demand: the first
 * handler added to an event attaches a private forwarding method to the matching Revit event, and
 * removing the last handler detaches it. When Revit raises the event, the forwarding method builds
 * an abstraction event-args object that carries this adapter and invokes the stored delegate
 * chain. Dispose detaches all five forwarding methods from the native document.
 */
using System;

using Autodesk.FCC.Abstractions;
using Autodesk.Revit.DB.Events;

namespace Autodesk.FCC.RevitAdapter
{
    /// <summary>
    /// Revit-native wrapper for generic <see cref="IDocument"/>.
    /// </summary>
    public class DocumentAdapter : IDocument, IEquatable<DocumentAdapter>
    {
        /// <summary>
        /// Wrapped document, set once in the constructor and never null, so every member can use it
        /// without a check.
        /// </summary>
        private readonly Autodesk.Revit.DB.Document _document;

        #region Event backing fields

        /// <summary>
        /// Delegate chains of the abstraction subscribers, one per event; a field turns null again
        /// once its last handler is removed, and that is the signal to detach from the native
        /// event.
        /// </summary>
        private EventHandler<IDocumentClosingEventArgs>? _documentClosing;
        private EventHandler<IDocumentSavedEventArgs>? _documentSaved;
        private EventHandler<IDocumentSavedAsEventArgs>? _documentSavedAs;
        private EventHandler<IDocumentSavingEventArgs>? _documentSaving;
        private EventHandler<IDocumentSavingAsEventArgs>? _documentSavingAs;

        #endregion

        #region Constructor

        public DocumentAdapter(Autodesk.Revit.DB.Document document)
        {
            // A null document throws here rather than on some later member access.
            _document = document ?? throw new ArgumentNullException(nameof(document));
        }

        #endregion

        #region Event registration (subscribe/unsubscribe to Revit events on demand)

        public event EventHandler<IDocumentClosingEventArgs>? DocumentClosing
        {
            add
            {
                // Removing before adding keeps at most one OnDocumentClosing subscription on the
                // native event, however many handlers are added here. Without it each add would
                // attach another copy, and every handler would run once per copy. Example: after
                // two handlers are added, the native event calls OnDocumentClosing once, and that
                // call invokes both.
                _document.DocumentClosing -= OnDocumentClosing;
                _document.DocumentClosing += OnDocumentClosing;
                _documentClosing += value;
            }
            remove
            {
                _documentClosing -= value;
                // Detach from Revit only when the chain is empty. Example: add two handlers and
                // remove one, and the native subscription stays for the remaining handler.
                if (_documentClosing == null)
                    _document.DocumentClosing -= OnDocumentClosing;
            }
        }

        public event EventHandler<IDocumentSavedEventArgs>? DocumentSaved
        {
            add
            {
                // Same remove-then-add guard as DocumentClosing, so OnDocumentSaved is attached at
                // most once.
                _document.DocumentSaved -= OnDocumentSaved;
                _document.DocumentSaved += OnDocumentSaved;
                _documentSaved += value;
            }
            remove
            {
                _documentSaved -= value;
                if (_documentSaved == null)
                    _document.DocumentSaved -= OnDocumentSaved;
            }
        }

        public event EventHandler<IDocumentSavedAsEventArgs>? DocumentSavedAs
        {
            add
            {
                _document.DocumentSavedAs -= OnDocumentSavedAs;
                _document.DocumentSavedAs += OnDocumentSavedAs;
                _documentSavedAs += value;
            }
            remove
            {
                _documentSavedAs -= value;
                if (_documentSavedAs == null)
                    _document.DocumentSavedAs -= OnDocumentSavedAs;
            }
        }

        public event EventHandler<IDocumentSavingEventArgs>? DocumentSaving
        {
            add
            {
                _document.DocumentSaving -= OnDocumentSaving;
                _document.DocumentSaving += OnDocumentSaving;
                _documentSaving += value;
            }
            remove
            {
                _documentSaving -= value;
                if (_documentSaving == null)
                    _document.DocumentSaving -= OnDocumentSaving;
            }
        }

        public event EventHandler<IDocumentSavingAsEventArgs>? DocumentSavingAs
        {
            add
            {
                _document.DocumentSavingAs -= OnDocumentSavingAs;
                _document.DocumentSavingAs += OnDocumentSavingAs;
                _documentSavingAs += value;
            }
            remove
            {
                _documentSavingAs -= value;
                if (_documentSavingAs == null)
                    _document.DocumentSavingAs -= OnDocumentSavingAs;
            }
        }

        #endregion

        #region IDocument members

        public Autodesk.Revit.DB.Document NativeDocument => _document;

        /// <summary>
        /// SiteLocation and Application build a new wrapper on every read, so two reads return
        /// distinct objects over the same native values.
        /// </summary>
        public ISiteLocation SiteLocation => new SiteLocationAdapter(_document.SiteLocation);

        public IApplication Application => new ApplicationAdapter(_document.Application);

        public bool IsValidObject => _document.IsValidObject;

        public bool IsDetached => _document.IsDetached;

        public bool IsLinked => _document.IsLinked;

        public bool IsModelInCloud => _document.IsModelInCloud;

        public bool IsWorkshared => _document.IsWorkshared;

        public string PathName => _document.PathName;

        public string Title => _document.Title;

        public bool IsFamilyDocument => _document.IsFamilyDocument;

        public override bool Equals(object? obj)
        {
            if (obj is DocumentAdapter other)
            {
                return _document.GetHashCode() == other._document.GetHashCode();
            }
            return false;
        }

        public bool Equals(DocumentAdapter? other)
        {
            if (other is null)
                return false;
            return _document.GetHashCode() == other._document.GetHashCode();
        }

        public override int GetHashCode()
        {
            // The hash comes from the wrapped document, so wrappers made separately around the
            // same native document hash alike.
            return _document.GetHashCode();
        }

        public string GetCloudModelUrn() => _document.GetCloudModelUrn();

        public string GetHubId() => _document.GetHubId();

        public string GetProjectId() => _document.GetProjectId();

        /// <summary>
        /// Adding a handler after Dispose goes through the event's add accessor and attaches the
        /// forwarding method again.
        /// </summary>
        public void Dispose()
        {
            _document.DocumentClosing -= OnDocumentClosing;
            _document.DocumentSaved -= OnDocumentSaved;
            _document.DocumentSavedAs -= OnDocumentSavedAs;
            _document.DocumentSaving -= OnDocumentSaving;
            _document.DocumentSavingAs -= OnDocumentSavingAs;
        }
        #endregion

        #region Private event handler methods

        private void OnDocumentClosing(object? sender, Autodesk.Revit.DB.Events.DocumentClosingEventArgs e)
        {
            // The native event args are not passed on. The abstraction args carry this adapter as
            // the document, and the original sender is kept. The null-conditional call does
            // nothing when no handler remains.
            _documentClosing?.Invoke(sender, new DocumentClosingEventArgsAdapter(this));
        }

        private void OnDocumentSaved(object? sender, Autodesk.Revit.DB.Events.DocumentSavedEventArgs e)
        {
            _documentSaved?.Invoke(sender, new DocumentSavedEventArgsAdapter(this));
        }

        private void OnDocumentSavedAs(object? sender, Autodesk.Revit.DB.Events.DocumentSavedAsEventArgs e)
        {
            _documentSavedAs?.Invoke(sender, new DocumentSavedAsEventArgsAdapter(this));
        }

        private void OnDocumentSaving(object? sender, Autodesk.Revit.DB.Events.DocumentSavingEventArgs e)
        {
            _documentSaving?.Invoke(sender, new DocumentSavingEventArgsAdapter(this));
        }

        private void OnDocumentSavingAs(object? sender, Autodesk.Revit.DB.Events.DocumentSavingAsEventArgs e)
        {
            _documentSavingAs?.Invoke(sender, new DocumentSavingAsEventArgsAdapter(this));
        }

        #endregion
    }
}
