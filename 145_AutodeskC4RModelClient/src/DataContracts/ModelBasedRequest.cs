/*
 * Base request scoped to one project and model. The two Guids are marked MarshalIgnore, and each
 * remaining property is tagged with a named header that describes the client's local copy: its
 * version, client model Guid, latest episode Guid and machine name.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;
using System;

namespace Autodesk.C4R.Model.Client.DataContracts
{
    public class ModelBasedRequest : RestRequest
    {
        [MarshalIgnore]
        public Guid ProjectGuid { get; set; }

        [MarshalIgnore]
        public Guid ModelGuid { get; set; }

        [MarshalHeader(HeaderName = "x-ads-rvt-localModelVersion")]
        public int LocalModelVersion { get; set; }

        [MarshalHeader(HeaderName = "x-ads-rvt-clientModelGuid")]
        public Guid ClientModelGuid { get; set; }

        [MarshalHeader(HeaderName = "x-ads-rvt-localLatestEpisodeGuid")]
        public Guid LatestEpisodeGuid { get; set; }

        [MarshalHeader(HeaderName = "x-ads-rvt-localMachineName")]
        public string LocalMachineName { get; set; }
    }
}
