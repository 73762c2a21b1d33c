/*
 * Sends requests to one worker's player API at BaseUrl. Health checks and graph runs both go
 * through SendAsync. SendAsync writes any body as UTF-8 JSON, reads the answer as text, and turns
 * a status outside 2xx into ApiException carrying both the status and that text.
 */
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;

namespace GenerativeDesignServer.Dynamo;

/// <summary>Client of a worker's player API (GET health, POST graph/run under BaseUrl).</summary>
public class Client(HttpClient httpClient)
{
    public string BaseUrl { get; set; } = "";

    public Task GetHealthAsync(CancellationToken cancellationToken) =>
        SendAsync<object>(HttpMethod.Get, "health", null, cancellationToken);

    public Task<GraphResult> PostGraphRunAsync(RunGraph body, CancellationToken cancellationToken) =>
        SendAsync<GraphResult>(HttpMethod.Post, "graph/run", body, cancellationToken);

    /// <summary>An answer outside 2xx throws ApiException with its status and body.</summary>
    private async Task<T> SendAsync<T>(HttpMethod method, string path, object? body, CancellationToken cancellationToken)
    {
        using var request = new HttpRequestMessage(method, BaseUrl.TrimEnd('/') + "/" + path);
        if (body != null)
        {
            request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        }
        using var response = await httpClient.SendAsync(request, cancellationToken);
        // The body is read before the status check so a failed answer can still pass it on in the
        // exception.
        var text = await response.Content.ReadAsStringAsync(cancellationToken);
        if (!response.IsSuccessStatusCode)
        {
            throw new ApiException($"{method} {path} answered {(int)response.StatusCode}", (int)response.StatusCode, text);
        }
        return JsonConvert.DeserializeObject<T>(text)!;
    }
}

/// <summary>
/// The message joins the summary and the raw body, for example "POST graph/run answered 500: "
/// followed by the worker's text.
/// </summary>
public class ApiException(string message, int statusCode, string response) : Exception(message + ": " + response)
{
    public int StatusCode { get; } = statusCode;

    public string Response { get; } = response;
}
