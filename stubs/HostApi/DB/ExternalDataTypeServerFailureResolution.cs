// Stand-in for the CAD host's data-model API: ExternalDataTypeServerFailureResolution, a failure resolved by an external-data server (the host raises ExternalDataTypeServerFailureResolutionExecuting when it runs).
using System;

namespace Autodesk.Revit.DB
{
    public class ExternalDataTypeServerFailureResolution : FailureResolution
    {
        private ExternalDataTypeServerFailureResolution(Guid serverId) => ServerId = serverId;

        public Guid ServerId { get; }

        public static ExternalDataTypeServerFailureResolution Create(Guid serverId) => new ExternalDataTypeServerFailureResolution(serverId);
    }
}
