/*
 * Declares three exception types that derive directly from Exception, each forwarding the usual
 * parameterless, message and message-plus-inner constructors to the base class so callers can
 * catch each case separately.
 */
using System;

namespace LightboxCoreImpl
{
    /// <summary>
    /// Adds no fields, so only the type itself distinguishes it from a plain Exception.
    /// </summary>
    public class NucleusJobFailedException : Exception
    {
        public NucleusJobFailedException()
        {
        }

        public NucleusJobFailedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The cause is handed to base, so it is exposed as InnerException.
        /// </summary>
        public NucleusJobFailedException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    public class NucleusJobProcessingException : Exception
    {
        public NucleusJobProcessingException()
        {
        }

        public NucleusJobProcessingException(string message)
            : base(message)
        {
        }

        public NucleusJobProcessingException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Deriving from Exception rather than a sibling means none of the three types catches another.
    /// </summary>
    public class NucleusInternalServerErrorException : Exception
    {
        public NucleusInternalServerErrorException()
        {
        }

        public NucleusInternalServerErrorException(string message)
            : base(message)
        {
        }

        public NucleusInternalServerErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
