// Stand-in for the cloud model storage client: ServerUnauthenticatedUserException.
using System;

namespace DataStorageClient.Exceptions
{
    public class ServerUnauthenticatedUserException : Exception
    {
        public ServerUnauthenticatedUserException() { }

        public ServerUnauthenticatedUserException(string message) : base(message) { }

        public ServerUnauthenticatedUserException(string message, Exception innerException) : base(message, innerException) { }
    }
}
