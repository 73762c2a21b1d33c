using System;

namespace Autodesk.Revit.CloudWorksharing.Shared
{
    /// <summary>
    /// Writes cloud worksharing status and failures to the session's journal.
    /// </summary>
    public interface ICloudWorksharingJournalLogger
    {
        void JournalCollaborationStatus(string callersName, string message);

        void JournalCollaborationException(string callersName, string message, Exception e);
    }
}
