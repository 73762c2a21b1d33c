// Stand-in for the steel host's managed API: a write access to a drawing; Commit ends it.
using System;

namespace Autodesk.AdvanceSteel.DocumentManagement
{
    public class DocumentAccess : IDisposable
    {
        public DocumentAccess(ASDocument document, bool readOnly = false)
        {
            Document = document;
        }

        public ASDocument Document { get; }

        public void Commit()
        {
        }

        public void Dispose()
        {
        }
    }
}
