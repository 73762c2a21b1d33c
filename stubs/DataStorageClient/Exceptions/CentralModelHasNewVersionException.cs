// Stand-in for the cloud model storage client: CentralModelHasNewVersionException.
using System;

namespace DataStorageClient.Exceptions
{
    public class CentralModelHasNewVersionException : Exception
    {
        public CentralModelHasNewVersionException() { }

        public CentralModelHasNewVersionException(string message) : base(message) { }

        public CentralModelHasNewVersionException(string message, Exception innerException) : base(message, innerException) { }
    }
}
