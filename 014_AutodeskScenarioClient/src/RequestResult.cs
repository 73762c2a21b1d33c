/*
 * Wraps a call's outcome as a status, a message that defaults to empty, and a typed result.
 */
namespace Autodesk.ScenarioClient
{
    public class RequestResult<ResultType> where ResultType : class
    {
        public RequestStatus Status { get; set; }
        public string Message { get; set; } = string.Empty;
        public ResultType Result { get; set; }
    }
}
