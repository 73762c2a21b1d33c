/*
 * Captures a cloud document's identifiers into read-only properties once, at construction,
 * together with the latest version number and episode GUID that the caller supplies. Later changes
 * to the document do not show up in the properties.
 */
namespace Autodesk.Revit.AECDMTransmitter
{
    using System;
    using Autodesk.Revit.CloudWorksharing.ModelData;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.ExtensibleStorage;

    internal class LocalAecdmMetadataAccessor : ILocalDocumentMetadataAccessor
    {
        public LocalAecdmMetadataAccessor(Document doc, int latestVersion, Guid latestEpisodeGuid)
        {
            ProjectGuid = doc.GetCloudModelPath().GetProjectGUID();
            // Central and local GUIDs are both assigned from the same cloud model GUID, so the two
            // properties always hold equal values.
            CentralModelGuid = LocalModelGuid = doc.GetCloudModelPath().GetModelGUID();
            Region = doc.GetCloudModelPath().Region;
            HubId = doc.GetHubId();
            ModelUrn = doc.GetCloudModelUrn();
            Title = doc.Title;
            ProjectId = doc.GetProjectId();
            LatestEpisodeGuid = latestEpisodeGuid;
            // These two values come from the caller, not from the document; nothing here checks
            // them against the document's own history.
            LatestVersionNumber = latestVersion;
        }

        /// <inheritdoc/>
        public Guid LatestEpisodeGuid { get; }


        /// <inheritdoc/>
        public int LatestVersionNumber { get; }

        /// <inheritdoc/>
        public string LatestVersionUrn => string.Empty;

        /// <inheritdoc/>
        public string Region { get; }

        /// <inheritdoc/>
        public Guid ProjectGuid { get; }

        /// <inheritdoc/>
        public Guid CentralModelGuid { get; }


        /// <inheritdoc/>
        public Guid LocalModelGuid { get; }

        /// <inheritdoc/>
        public string ProjectId { get; }

        /// <inheritdoc/>
        public string HubId { get; }

        /// <inheritdoc/>
        public string ModelUrn { get; }

        /// <inheritdoc/>
        public string Title { get; }
    }
}
