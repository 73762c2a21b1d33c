// Stand-in for the CAD host's data-model API: BindingsDownloadResult, the parameter's bindings downloaded from the parameters service, or why it could not be.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class BindingsDownloadResult
    {
        public BindingsDownloadResult(ParameterDownloadOptions options)
        {
            Options = options;
            Status = ParameterDownloadStatus.Succeeded;
        }

        public BindingsDownloadResult(ParameterDownloadStatus status, string message = "")
        {
            Status = status;
            Message = message ?? "";
        }

        public ParameterDownloadStatus Status { get; }

        public string Message { get; } = "";

        public ParameterDownloadOptions Options { get; }
    }
}
