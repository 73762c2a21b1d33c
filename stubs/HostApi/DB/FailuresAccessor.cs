// Stand-in for the CAD host's data-model API: FailuresAccessor, the failures of a transaction being committed and what is done about them.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FailuresAccessor : APIObject
    {
        private readonly Document m_document;
        private readonly List<FailureMessageAccessor> m_messages;

        public FailuresAccessor(Document document, IEnumerable<FailureMessageAccessor> messages)
        {
            m_document = document;
            m_messages = new List<FailureMessageAccessor>(messages);
        }

        public bool RolledBack { get; private set; }

        public Document GetDocument() => m_document;

        public IList<FailureMessageAccessor> GetFailureMessages() => new List<FailureMessageAccessor>(m_messages);

        public void DeleteWarning(FailureMessageAccessor message)
        {
            if (message.GetSeverity() != FailureSeverity.Warning)
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "Only warnings can be deleted.", "message");
            m_messages.Remove(message);
        }

        public void ResolveFailure(FailureMessageAccessor message)
        {
            if (!message.HasResolutions())
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The failure has no resolution.", "message");
            // Only drops the message here; the host applies the failure's resolution to the
            // document.
            m_messages.Remove(message);
        }

        /// <summary>
        /// Only sets RolledBack; nothing in the document is undone, unlike the host.
        /// </summary>
        public void RollBackPendingTransaction() => RolledBack = true;
    }
}
