// Stand-in for the cloud model storage client: CentralModelDataAccessTokenExpiredException.
using System;

namespace DataStorageClient.Exceptions
{
    public class CentralModelDataAccessTokenExpiredException : Exception
    {
        public CentralModelDataAccessTokenExpiredException() { }

        public CentralModelDataAccessTokenExpiredException(string message) : base(message) { }

        public CentralModelDataAccessTokenExpiredException(string message, Exception innerException) : base(message, innerException) { }
    }
}
