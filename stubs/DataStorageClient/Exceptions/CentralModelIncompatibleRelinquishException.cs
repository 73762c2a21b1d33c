// Stand-in for the cloud model storage client: CentralModelIncompatibleRelinquishException.
using System;

namespace DataStorageClient.Exceptions
{
    public class CentralModelIncompatibleRelinquishException : Exception
    {
        public CentralModelIncompatibleRelinquishException() { }

        public CentralModelIncompatibleRelinquishException(string message) : base(message) { }

        public CentralModelIncompatibleRelinquishException(string message, Exception innerException) : base(message, innerException) { }
    }
}
