/*
 * Defines the exception type for native status failures, plus two subclasses that Init and DeInit
 * throw when callback registration or removal fails. Every constructor that takes a status code
 * stores it in StatusCode; the others leave it null.
 */
using System;
using System.Runtime.Serialization;

namespace Autodesk.IDSDK
{
    [Serializable]
    public class IdSdkException : Exception
    {
        /// <summary>
        /// Key under which GetObjectData stores StatusCode in the serialized data.
        /// </summary>
        private const string SerilaizationStatusCodeName = "StatusCode";

        public IdSdkException() { }

        public IdSdkException(string message) : base(message) { }

        public IdSdkException(string message, Exception innerException) : base(message, innerException) { }

        public IdSdkException(idsdk_status_code statusCode) 
        {
            StatusCode = statusCode;
        }

        public IdSdkException(idsdk_status_code statusCode, string message) : base(message)  {
            StatusCode = statusCode;
        }

        public IdSdkException(idsdk_status_code statusCode, string message, Exception inner) : base(message, inner) {
            StatusCode = statusCode;
        }

        /// <summary>
        /// Nullable, so exceptions built without a code report null rather than a real status. It
        /// is settable, so a catcher can change it after construction.
        /// </summary>
        public idsdk_status_code? StatusCode { get; set; }

        /// <summary>
        /// Adds StatusCode to the data the base class serializes; a null code is stored as null.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(SerilaizationStatusCodeName, StatusCode);
        }
    }

    /// <summary>
    /// Separate types let a catcher single out a failed registration in Init, or a failed removal
    /// in DeInit, while still catching IdSdkException for every status failure.
    /// </summary>
    [Serializable]
    public class CallbackRegistrationException : IdSdkException
    {
        public CallbackRegistrationException() { }

        public CallbackRegistrationException(string message) : base(message) { }

        public CallbackRegistrationException(string message, Exception innerException) : base(message, innerException) { }

        public CallbackRegistrationException(idsdk_status_code statusCode) : base(statusCode) { }

        public CallbackRegistrationException(idsdk_status_code statusCode, string message) : base(statusCode, message) { }

        public CallbackRegistrationException(idsdk_status_code statusCode, string message, Exception inner) : base(statusCode, message, inner) { }
    }

    [Serializable]
    public class CallbackDeregistrationException : IdSdkException
    {
        public CallbackDeregistrationException() { }

        public CallbackDeregistrationException(string message) : base(message) { }

        public CallbackDeregistrationException(string message, Exception innerException) : base(message, innerException) { }

        public CallbackDeregistrationException(idsdk_status_code statusCode) : base(statusCode) { }

        public CallbackDeregistrationException(idsdk_status_code statusCode, string message) : base(statusCode, message) { }

        public CallbackDeregistrationException(idsdk_status_code statusCode, string message, Exception inner) : base(statusCode, message, inner) { }
    }
}
