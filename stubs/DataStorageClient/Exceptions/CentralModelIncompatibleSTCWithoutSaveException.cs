// Stand-in for the cloud model storage client: CentralModelIncompatibleSTCWithoutSaveException.
using System;

namespace DataStorageClient.Exceptions
{
    public class CentralModelIncompatibleSTCWithoutSaveException : Exception
    {
        public CentralModelIncompatibleSTCWithoutSaveException() { }

        public CentralModelIncompatibleSTCWithoutSaveException(string message) : base(message) { }

        public CentralModelIncompatibleSTCWithoutSaveException(string message, Exception innerException) : base(message, innerException) { }
    }
}
