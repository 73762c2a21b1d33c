/*
 * An exception that carries a geolocation error code, plus an optional message and description
 * that both default to empty strings.
 */
using System;

namespace Autodesk.Revit.DB.Geolocation.Services.Exceptions
{
    internal class GeolocationException : Exception
    {
        public GeolocationError ErrorCode { get; }
        public string ErrorDescription { get; }
        public string ErrorMessage { get; }

        public GeolocationException(GeolocationError errorCode, string message = "", string description = "")
        {
            ErrorCode = errorCode;
            // The message is kept only in this property, because the base Exception is constructed
            // without arguments.
            ErrorMessage = message;
            ErrorDescription = description;
        }
    }
}
