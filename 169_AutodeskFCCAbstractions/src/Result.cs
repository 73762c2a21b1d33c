/*
 * Outcome of application startup and shutdown: failure, success or cancellation.
 */
namespace Autodesk.FCC.Abstractions
{
    public enum Result
    {
        Failed,
        Succeeded,
        Cancelled
    }
}
