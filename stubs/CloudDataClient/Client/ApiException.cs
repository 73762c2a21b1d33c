// Stands in for the cloud data-management API client: ApiException, a request that failed.
using System;

namespace Autodesk.Forge.Client
{
    public class ApiException : Exception
    {
        public int ErrorCode { get; }

        public ApiException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }
    }
}
