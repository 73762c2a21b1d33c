// Stand-in for the steel host's managed API: a write access to a drawing; Commit ends it.
using System;

namespace Autodesk.AdvanceSteel.DocumentManagement
{
    public class DocumentAccess : IDisposable
    {
        /// <summary>Opens the drawing for access: it becomes the current one.</summary>
        public DocumentAccess(ASDocument document, bool readOnly = false)
        {
            Document = document;
            if (document != null) DocumentManager.SetCurrentDocument(document);
        }

        /// <summary>An access that may leave the drawing's current document as it is (the third flag; not modelled).</summary>
        public DocumentAccess(ASDocument document, bool readOnly, bool keepCurrent) : this(document, readOnly)
        {
        }

        public ASDocument Document { get; }

        public void Commit()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>True once the changes made through this access were thrown away.</summary>
        public bool Discarded { get; private set; }

        public void DiscardAllChanges() => Discarded = true;
    }
}
