// Stand-in for the cloud model storage client: CentralModelMissingException.
using System;

namespace DataStorageClient.Exceptions
{
    public class CentralModelMissingException : Exception
    {
        public CentralModelMissingException() { }

        public CentralModelMissingException(string message) : base(message) { }

        public CentralModelMissingException(string message, Exception innerException) : base(message, innerException) { }
    }
}
