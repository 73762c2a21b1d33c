// Stand-in for the CAD host's data-model API: SchemaDownloadResult, the parameter's schema text downloaded from the parameters service, or why it could not be.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class SchemaDownloadResult
    {
        public SchemaDownloadResult(string schema)
        {
            Schema = schema;
            Status = ParameterDownloadStatus.Succeeded;
        }

        public SchemaDownloadResult(ParameterDownloadStatus status, string message = "")
        {
            Status = status;
            Message = message ?? "";
        }

        public ParameterDownloadStatus Status { get; }

        public string Message { get; } = "";

        public string Schema { get; }
    }
}
