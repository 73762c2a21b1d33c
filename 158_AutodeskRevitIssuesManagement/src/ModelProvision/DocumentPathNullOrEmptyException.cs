/*
 * Exception type that ModelErrorsFactory maps to the generic Desktop Connector message; its
 * constructors only pass message and inner exception to Exception.
 */
using System;

namespace Autodesk.Revit.Issues.Management.ModelProvision
{
    [Serializable]
    public class DocumentPathNullOrEmptyException : Exception
    {
        public DocumentPathNullOrEmptyException() : this(null)
        {
        }

        public DocumentPathNullOrEmptyException(string? message) : base(message)
        {
        }

        public DocumentPathNullOrEmptyException(string? message, Exception? ex) : base(message, ex)
        {
        }
    }
}
