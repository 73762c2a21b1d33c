// Stand-in for the cloud model storage client: UnauthenticatedClientUserException.
using System;

namespace DataStorageClient.Exceptions
{
    public class UnauthenticatedClientUserException : Exception
    {
        public UnauthenticatedClientUserException() { }

        public UnauthenticatedClientUserException(string message) : base(message) { }

        public UnauthenticatedClientUserException(string message, Exception innerException) : base(message, innerException) { }
    }
}
