using System;

namespace Autodesk.AECDM.SchemaServiceClient
{
    /// <summary>
    /// Exception thrown when there's an issue with the Schema Service client.
    /// </summary>
    public class SchemaServiceClientException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaServiceClientException"/> class.
        /// </summary>
        public SchemaServiceClientException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaServiceClientException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public SchemaServiceClientException(string message) : base(message)
        {
        }
    }
}
