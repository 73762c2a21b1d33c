/*
 * Turns a failed HTTP response into a FluentRestException and uses the title and detail of a JSON
 * error body when it has them. The body is read once as text; with no content, or when neither
 * field has text, the exception is built from the response alone.
 */
namespace Autodesk.C4R.Versioning.Client
{
    using System.Diagnostics.CodeAnalysis;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Entities;
    using Http.Fluent.Implementation;
    using Newtonsoft.Json;

    public class VersioningExceptionMarshaller : IExceptionMarshaller
    {
        public async Task<FluentRestException> GetException(HttpResponseMessage http)
        {
            // With no content there is nothing to read, so a plain exception built from the
            // response alone is returned.
            if (http.Content == null)
            {
                return await Task.FromResult(new FluentRestException(http));
            }

            string responseText = await http.Content.ReadAsStringAsync()
                .ConfigureAwait(false);

            // A body that is not JSON, or an empty body, yields null and falls through.
            ErrorResponse resp;
            try
            {
                resp = JsonConvert.DeserializeObject<ErrorResponse>(responseText);
            }
            catch (JsonException)
            {
                resp = null;
            }

            // One field with visible text is enough, so {"title":" ","detail":"Not found"} passes
            // and both values are handed on as received.
            if (resp != null && (!string.IsNullOrWhiteSpace(resp.Title)
                                 || !string.IsNullOrWhiteSpace(resp.Detail)))
            {
                return await Task.FromResult(new FluentRestException(http, resp.Title, resp.Detail));
            }

            return await Task.FromResult(new FluentRestException(http));
        }
    }
}
