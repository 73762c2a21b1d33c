// Stand-in for the CAD host's data-model API: ExternalDataTypeServerFailureResolutionExecutingEventArgs, the host resolving a failure of an external-data server.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class ExternalDataTypeServerFailureResolutionExecutingEventArgs : EventArgs
    {
        public ExternalDataTypeServerFailureResolutionExecutingEventArgs(Document document) => Document = document;

        public Document Document { get; }
    }
}
