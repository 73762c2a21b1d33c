/*
 * Exception type for an expired URL, carrying only a message.
 */
namespace Autodesk.AECDM.DataTransmitter;

public class ExpiredUrlException : Exception
{
    public ExpiredUrlException(string message) : base(message) { }
}
