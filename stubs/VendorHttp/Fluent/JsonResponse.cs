// Stands in for the vendor HTTP framework's fluent-client typed response (Autodesk.Http.Fluent.JsonResponse<T>).
namespace Autodesk.Http.Fluent
{
    /// <summary>
    /// The answer to a fluent request: its status and its body read as T.
    /// </summary>
    public class JsonResponse<T> : EmptyResponse
    {
        public T Body { get; set; }
    }
}
