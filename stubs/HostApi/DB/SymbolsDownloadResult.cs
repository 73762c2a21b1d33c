// Stand-in for the CAD host's data-model API: SymbolsDownloadResult, a unit's symbols downloaded from the parameters service, or why it could not be.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class SymbolsDownloadResult
    {
        public SymbolsDownloadResult(IList<ForgeTypeId> symbolTypeIds)
        {
            SymbolTypeIds = symbolTypeIds;
            Status = ParameterDownloadStatus.Succeeded;
        }

        public SymbolsDownloadResult(ParameterDownloadStatus status, string message = "")
        {
            Status = status;
            Message = message ?? "";
        }

        public ParameterDownloadStatus Status { get; }

        public string Message { get; } = "";

        public IList<ForgeTypeId> SymbolTypeIds { get; }
    }
}
