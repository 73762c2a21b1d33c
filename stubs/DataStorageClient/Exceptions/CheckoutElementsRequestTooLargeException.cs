// Stand-in for the cloud model storage client: CheckoutElementsRequestTooLargeException.
using System;

namespace DataStorageClient.Exceptions
{
    public class CheckoutElementsRequestTooLargeException : Exception
    {
        public CheckoutElementsRequestTooLargeException() { }

        public CheckoutElementsRequestTooLargeException(string message) : base(message) { }

        public CheckoutElementsRequestTooLargeException(string message, Exception innerException) : base(message, innerException) { }
    }
}
