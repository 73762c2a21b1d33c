// Stand-in for the cloud model storage client: CentralModelAlreadyExistsException.
using System;

namespace DataStorageClient.Exceptions
{
    public class CentralModelAlreadyExistsException : Exception
    {
        public CentralModelAlreadyExistsException() { }

        public CentralModelAlreadyExistsException(string message) : base(message) { }

        public CentralModelAlreadyExistsException(string message, Exception innerException) : base(message, innerException) { }
    }
}
