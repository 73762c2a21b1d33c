using System;

namespace LightboxCoreImpl
{
    /// <summary>
    /// A data-management answer that could not be read.
    /// </summary>
    public class DeserializationException : Exception
    {
        public DeserializationException(string message, Exception inner = null)
            : base(message, inner)
        {
        }
    }
}
