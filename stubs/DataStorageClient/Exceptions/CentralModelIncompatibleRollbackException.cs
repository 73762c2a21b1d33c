// Stand-in for the cloud model storage client: CentralModelIncompatibleRollbackException.
using System;

namespace DataStorageClient.Exceptions
{
    public class CentralModelIncompatibleRollbackException : Exception
    {
        public CentralModelIncompatibleRollbackException() { }

        public CentralModelIncompatibleRollbackException(string message) : base(message) { }

        public CentralModelIncompatibleRollbackException(string message, Exception innerException) : base(message, innerException) { }
    }
}
