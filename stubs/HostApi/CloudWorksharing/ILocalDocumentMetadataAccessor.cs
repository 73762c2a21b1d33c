// Stand-in for the host's cloud worksharing model-data layer: ILocalDocumentMetadataAccessor, what the host knows of a cloud model's local copy.
using System;

namespace Autodesk.Revit.CloudWorksharing.ModelData
{
    public interface ILocalDocumentMetadataAccessor
    {
        Guid LatestEpisodeGuid { get; }
        int LatestVersionNumber { get; }
        string LatestVersionUrn { get; }
        string Region { get; }
        Guid ProjectGuid { get; }
        Guid CentralModelGuid { get; }
        Guid LocalModelGuid { get; }
        string ProjectId { get; }
        string HubId { get; }
        string ModelUrn { get; }
        string Title { get; }
    }
}
