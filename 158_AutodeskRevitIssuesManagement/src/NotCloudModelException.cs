/*
 * Exception for a cloud-only operation attempted on a non-cloud model; its four constructors
 * mirror the standard Exception ones.
 */
namespace Autodesk.Revit.Issues.Management;

[Serializable]
public class NotCloudModelException : Exception
{
    public NotCloudModelException() : base(DefaultMessage)
    {
    }

    public NotCloudModelException(string message) : base(message)
    {
    }

    public NotCloudModelException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public NotCloudModelException(Exception innerException) : base(DefaultMessage, innerException)
    {
    }

    /// <summary>
    /// Fallback text used by the two constructors that take no message argument.
    /// </summary>
    private const string DefaultMessage = "Attempted a cloud operation on a non-cloud model.";
}
