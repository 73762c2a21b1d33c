// Stand-in for the cloud model storage client: CentralModelAccessContentionException.
using System;

namespace DataStorageClient.Exceptions
{
    public class CentralModelAccessContentionException : Exception
    {
        public CentralModelAccessContentionException() { }

        public CentralModelAccessContentionException(string message) : base(message) { }

        public CentralModelAccessContentionException(string message, Exception innerException) : base(message, innerException) { }
    }
}
