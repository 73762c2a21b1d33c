// Stands in for the association engine library: JobFailedException, the change index of a version could not be built.
using System;

namespace LightboxCore.Services
{
    public class JobFailedException : Exception
    {
        public enum FailureReason
        {
            Unknown,
            JobNotFound,
            InvalidVersion
        }

        public FailureReason Reason { get; }

        public JobFailedException(FailureReason reason, string message) : base(message)
        {
            Reason = reason;
        }
    }
}
