// Stands in for the cloud data-management API client: ApiResponse, the status code and data of an answer.
namespace Autodesk.Forge.Client
{
    public class ApiResponse<T>
    {
        public int StatusCode { get; }
        public T Data { get; }

        public ApiResponse(int statusCode, T data)
        {
            StatusCode = statusCode;
            Data = data;
        }
    }
}
