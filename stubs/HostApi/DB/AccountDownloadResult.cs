// Stand-in for the CAD host's data-model API: AccountDownloadResult, the owning account's name downloaded from the parameters service, or why it could not be.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class AccountDownloadResult
    {
        public AccountDownloadResult(string accountName)
        {
            AccountName = accountName;
            Status = ParameterDownloadStatus.Succeeded;
        }

        public AccountDownloadResult(ParameterDownloadStatus status, string message = "")
        {
            Status = status;
            Message = message ?? "";
        }

        public ParameterDownloadStatus Status { get; }

        public string Message { get; } = "";

        public string AccountName { get; }
    }
}
