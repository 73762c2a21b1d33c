/*
 * Maps an HTTP status code to the exception that describes the failure, each exception built with
 * a new FunctionId and an empty message.
 */
using System;
using System.Net;
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.ApplicationExtensions
{
  /// <summary>
  /// Fake IHttpStatusCodeToExceptionMapper implementation.  Does the mapping a bit simpler than the true case.
  /// </summary>
  internal class HttpStatusCodeToExceptionMapper : IHttpStatusCodeToExceptionMapper
  {
    /// <inheritdoc/>
    public Exception Map(HttpStatusCode statusCode)
    {
      switch (statusCode)
      {
        case HttpStatusCode.Unauthorized:
          return new UnauthenticatedException(new FunctionId(), string.Empty);
        case HttpStatusCode.Forbidden:
          return new CentralModelAccessDeniedException(new FunctionId(), string.Empty);
        case HttpStatusCode.NotFound:
          return new CentralModelMissingException(new FunctionId(), string.Empty);
        // Every code not listed above, such as 500 or even 200, yields the general central-model
        // exception.
        default:
          return new CentralModelException(new FunctionId(), string.Empty);
      }
    }
  }
}
