// Stand-in for the older versioning server's client: ModelVersionPublishResult, a model version's publish state.
using System;
using Autodesk.Bcg;

namespace Autodesk.RevitServer.Versioning.Client.ObjectModel
{
    public class ModelVersionPublishResult : RestServiceResponse
    {
        public Guid ModelGuid { get; set; }

        public int Version { get; set; }

        public DateTime PublishedDate { get; set; }
    }
}
