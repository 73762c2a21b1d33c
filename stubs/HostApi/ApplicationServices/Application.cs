// Stand-in for the CAD host's data-model API: Application, the session with its open documents and events.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Services;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application : APIObject
    {
        public string VersionNumber => "2027";

        public DocumentSet Documents { get; } = new DocumentSet();

        /// <summary>The comments written to the session's journal.</summary>
        public IList<string> Journal { get; } = new List<string>();

        public event EventHandler<DocumentOpenedEventArgs> DocumentOpened;
        public event EventHandler<DocumentSynchronizingWithCentralEventArgs> DocumentSynchronizingWithCentral;
        public event EventHandler<DocumentSynchronizedWithCentralEventArgs> DocumentSynchronizedWithCentral;
        public event EventHandler<ExtendedApiToConfigureEventArgs> ExtendedApiToConfigure;
        public event EventHandler<ApplicationInitializedEventArgs> ApplicationInitialized;
        public event EventHandler<DocumentClosingEventArgs> DocumentClosing;
        public event EventHandler<DocumentClosedEventArgs> DocumentClosed;

        private readonly Dictionary<Type, Lazy<object>> m_services = new Dictionary<Type, Lazy<object>>();

        /// <summary>The in-house debug warnings posted in this session.</summary>
        public static IList<string> DebugWarnings { get; } = new List<string>();

        public static void PostInHouseDbgWarn(string message, string owner, string date) => DebugWarnings.Add(message);

        /// <summary>Registers a service; it is created once, when first looked up.</summary>
        public void AddInternalExtendedApiService<TInterface, TImplementation>() where TImplementation : TInterface, new() =>
            m_services[typeof(TInterface)] = new Lazy<object>(() => new TImplementation());

        public TInterface GetInternalExtendedApiService<TInterface>() =>
            m_services.TryGetValue(typeof(TInterface), out Lazy<object> service) ? (TInterface)service.Value
                : throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), $"No service {typeof(TInterface).Name} is registered.");

        /// <summary>The host's start-up after the applications' OnStartup: services are configured, then the session is ready.</summary>
        public void Initialize()
        {
            ExtendedApiToConfigure?.Invoke(this, new ExtendedApiToConfigureEventArgs());
            ApplicationInitialized?.Invoke(this, new ApplicationInitializedEventArgs());
        }

        public void WriteJournalComment(string comment, bool timeStamp) =>
            Journal.Add(timeStamp ? $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {comment}" : comment);

        /// <summary>Opens a model file (the stand-in's JSON model) and raises DocumentOpened.</summary>
        public Document OpenDocumentFile(string fileName)
        {
            Document document;
            try
            {
                document = ModelFile.Read(this, fileName);
            }
            catch
            {
                DocumentOpened?.Invoke(this, new DocumentOpenedEventArgs(null, RevitAPIEventStatus.Failed));
                throw;
            }

            Documents.Items.Add(document);
            DocumentOpened?.Invoke(this, new DocumentOpenedEventArgs(document, RevitAPIEventStatus.Succeeded));
            return document;
        }

        internal void RaiseDocumentClosing(Document document) => DocumentClosing?.Invoke(this, new DocumentClosingEventArgs(document));

        internal void RaiseDocumentClosed() => DocumentClosed?.Invoke(this, new DocumentClosedEventArgs());

        internal void RaiseDocumentSynchronizingWithCentral(Document document) =>
            DocumentSynchronizingWithCentral?.Invoke(this, new DocumentSynchronizingWithCentralEventArgs(document));

        internal void RaiseDocumentSynchronizedWithCentral(Document document) =>
            DocumentSynchronizedWithCentral?.Invoke(this, new DocumentSynchronizedWithCentralEventArgs(document));
    }
}
