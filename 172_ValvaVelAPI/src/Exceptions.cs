using System;

namespace ValvaVel.API
{
    /// <summary>A failed service operation, with the service's own message where it gave one.</summary>
    public class ApiException : Exception
    {
        public ApiException(string message) : base(message) { }

        public ApiException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>The product is not installed on this machine.</summary>
    public class ValvaVelNotInstalledException : ApiException
    {
        public ValvaVelNotInstalledException() : base("The desktop sync product is not installed.") { }
    }

    /// <summary>The product is installed but its service is not running.</summary>
    public class ValvaVelNotRunningException : ApiException
    {
        public ValvaVelNotRunningException() : base("The desktop sync product is not running.") { }
    }

    /// <summary>The running product must be updated before it serves calls.</summary>
    public class ValvaVelForcedUpdateException : ApiException
    {
        public ValvaVelForcedUpdateException() : base("The desktop sync product must be updated.") { }
    }

    /// <summary>The product needs a newer version of this API than the caller has.</summary>
    public class ValvaVelApiRequiresUpdateException : ApiException
    {
        public ValvaVelApiRequiresUpdateException() : base("This API is older than the installed desktop sync product supports.") { }
    }

    /// <summary>This API needs a newer version of the product than the one installed.</summary>
    public class ValvaVelRequiresUpdateException : ApiException
    {
        public ValvaVelRequiresUpdateException() : base("The installed desktop sync product is older than this API supports.") { }
    }
}
