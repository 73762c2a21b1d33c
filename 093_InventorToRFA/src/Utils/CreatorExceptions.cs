/*
 * Defines the creators' exceptions, each carrying an ErrorDefinitions.ErrorCode stored by
 * CreatorException. The subclasses either fix the code or pass on the caller's. Matrix failures
 * report ErrorUnknown and connector-link failures report ErrorCreateConnector. Family-parameter
 * and connector failures take the code from the caller. A handler for CreatorException catches
 * every one of them and can read the code.
 */
using System;

namespace InventorToRFA.Utils
{
    /// <summary>A creator's failure, with the error code it reports.</summary>
    internal class CreatorException : Exception
    {
        public CreatorException(string message, Exception innerException, ErrorDefinitions.ErrorCode errorCode) : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        public ErrorDefinitions.ErrorCode ErrorCode { get; }
    }

    internal class MatrixCreatorException : CreatorException
    {
        public MatrixCreatorException(string message, Exception innerException = null) : base(message, innerException, ErrorDefinitions.ErrorCode.ErrorUnknown) { }
    }

    internal class FamilyParameterCreatorException : CreatorException
    {
        public FamilyParameterCreatorException(string message, Exception innerException, ErrorDefinitions.ErrorCode errorCode) : base(message, innerException, errorCode) { }
    }

    internal class ConnectorCreatorException : CreatorException
    {
        /// <summary>
        /// Used for failures found before any host call, so there is no inner exception.
        /// </summary>
        public ConnectorCreatorException(string message, ErrorDefinitions.ErrorCode errorCode) : base(message, null, errorCode) { }

        public ConnectorCreatorException(string message, Exception innerException, ErrorDefinitions.ErrorCode errorCode) : base(message, innerException, errorCode) { }
    }

    internal class ConnectorLinkCreatorException : CreatorException
    {
        public ConnectorLinkCreatorException(string message, Exception innerException = null) : base(message, innerException, ErrorDefinitions.ErrorCode.ErrorCreateConnector) { }
    }

    /// <summary>
    /// Inherits ErrorCreateConnector and is caught by handlers for ConnectorLinkCreatorException.
    /// It never carries an inner exception.
    /// </summary>
    internal class ConnectorLinkConnectorMissingCreatorException : ConnectorLinkCreatorException
    {
        public ConnectorLinkConnectorMissingCreatorException(string message) : base(message) { }
    }
}
