// Stand-in for the cloud model storage client: CentralModelException.
using System;

namespace DataStorageClient.Exceptions
{
    public class CentralModelException : Exception
    {
        public CentralModelException() { }

        public CentralModelException(string message) : base(message) { }

        public CentralModelException(string message, Exception innerException) : base(message, innerException) { }
    }
}
