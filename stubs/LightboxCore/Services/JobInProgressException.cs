// Stands in for the association engine library: JobInProgressException, the change index of a version is still being built.
using System;

namespace LightboxCore.Services
{
    public class JobInProgressException : Exception
    {
        public JobInProgressException(string message) : base(message)
        {
        }
    }
}
