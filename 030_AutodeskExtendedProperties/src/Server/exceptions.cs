/*
 * Defines an internal abort exception and a check that treats HTTP failures, cancellations,
 * internal aborts and ExecutionTerminatedException as expected exceptions.
 */
namespace Autodesk.ExtendedProperties.Server;

internal sealed class InternalAbortException : Exception {}

internal static class ExpectedExceptions
{
    internal static bool IsExpected(Exception e)
	{
		return e is HttpRequestException or OperationCanceledException or InternalAbortException or ExecutionTerminatedException;
	}
}
