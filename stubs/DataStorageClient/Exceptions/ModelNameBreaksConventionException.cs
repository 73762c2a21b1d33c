// Stand-in for the cloud model storage client: ModelNameBreaksConventionException.
using System;

namespace DataStorageClient.Exceptions
{
    public class ModelNameBreaksConventionException : Exception
    {
        public ModelNameBreaksConventionException() { }

        public ModelNameBreaksConventionException(string message) : base(message) { }

        public ModelNameBreaksConventionException(string message, Exception innerException) : base(message, innerException) { }
    }
}
