// Stand-in for the cloud model storage client: CentralModelDataAccessTokenInvalidException.
using System;

namespace DataStorageClient.Exceptions
{
    public class CentralModelDataAccessTokenInvalidException : Exception
    {
        public CentralModelDataAccessTokenInvalidException() { }

        public CentralModelDataAccessTokenInvalidException(string message) : base(message) { }

        public CentralModelDataAccessTokenInvalidException(string message, Exception innerException) : base(message, innerException) { }
    }
}
