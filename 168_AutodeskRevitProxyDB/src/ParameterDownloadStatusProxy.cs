/*
 * Declares seven internal status values, numbered zero to six in order.
 */
namespace Autodesk.Revit.Proxy.DB
{
	internal enum ParameterDownloadStatusProxy
	{
		/// <summary>
		/// Zero, so a default-initialized status reads as Success.
		/// </summary>
		Success,
		AccessDenied,
		NotFound,
		NetworkError,
		ServerError,
		Unauthenticated,
		BadRequest
	}
}
