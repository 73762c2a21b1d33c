using System;

namespace Autodesk.AECDM.DataTransmitter.Writer
{
    /// <summary>
    /// AEC Data Service exceptions to be thrown by the SDK.
    /// </summary>
    public class DataTransmitterWriterException : Exception
    {
        /// <summary> Constructor </summary>
        public DataTransmitterWriterException() { }

        /// <summary> Constructor </summary>
        /// <param name="message">message string</param>
        public DataTransmitterWriterException(string message) : base(message) { }

        /// <summary> constructor </summary>
        /// <param name="message">message string</param>
        /// <param name="innerException">inner exception that triggered the DataTransmitterWriterException</param>
        public DataTransmitterWriterException(string message, Exception innerException) : base(message, innerException) { }
    }
}
