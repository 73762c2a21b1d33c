/*
 * Contract for turning an HTTP status code into an exception instance.
 */
using System;

namespace Autodesk.Revit.ApplicationExtensions
{
    public interface IHttpStatusCodeToExceptionMapper
    {
        Exception Map(System.Net.HttpStatusCode statusCode);
    }
}
