namespace FreeFormRebar;
using System;

/// <summary>
/// Thrown when user input points wouldn't be valid trim boundaries end points(with extend user option)
/// </summary>
public class InvalidTrimExtendFaceException : Exception
{
    /// <summary>
    /// Standard exception constructors so callers can throw with or without a message or inner
    /// cause.
    /// </summary>
    public InvalidTrimExtendFaceException()
    {
    }

    public InvalidTrimExtendFaceException(string message)
        : base(message)
    {
    }

    public InvalidTrimExtendFaceException(string message, Exception inner)
        : base(message, inner)
    {
    }
}
