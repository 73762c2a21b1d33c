// Stand-in for the CAD host's data-model API: Application, the session with its open documents and events.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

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

        internal void RaiseDocumentSynchronizingWithCentral(Document document) =>
            DocumentSynchronizingWithCentral?.Invoke(this, new DocumentSynchronizingWithCentralEventArgs(document));

        internal void RaiseDocumentSynchronizedWithCentral(Document document) =>
            DocumentSynchronizedWithCentral?.Invoke(this, new DocumentSynchronizedWithCentralEventArgs(document));
    }
}
