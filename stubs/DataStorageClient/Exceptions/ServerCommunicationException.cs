// Stand-in for the cloud model storage client: ServerCommunicationException.
using System;

namespace DataStorageClient.Exceptions
{
    public class ServerCommunicationException : Exception
    {
        public ServerCommunicationException() { }

        public ServerCommunicationException(string message) : base(message) { }

        public ServerCommunicationException(string message, Exception innerException) : base(message, innerException) { }
    }
}
