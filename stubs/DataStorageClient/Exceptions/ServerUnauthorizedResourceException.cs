// Stand-in for the cloud model storage client: ServerUnauthorizedResourceException.
using System;

namespace DataStorageClient.Exceptions
{
    public class ServerUnauthorizedResourceException : Exception
    {
        public ServerUnauthorizedResourceException() { }

        public ServerUnauthorizedResourceException(string message) : base(message) { }

        public ServerUnauthorizedResourceException(string message, Exception innerException) : base(message, innerException) { }
    }
}
