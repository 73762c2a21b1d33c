/*
 * Builds GET and POST request messages that carry the location's region in the x-ads-region
 * header. The messages are returned undisposed, so disposing them is left to the caller.
 */
using System.Net.Http.Headers;

namespace Autodesk.ExtendedProperties.Server;

internal sealed class HttpRequestFactory
{
    private LocationData m_locationData;

    public HttpRequestFactory(LocationData m_locationData)
    {
        this.m_locationData = m_locationData;
    }

    #pragma warning disable CA2000 // Dispose objects before losing scope. Not something we handle

    internal HttpRequestMessage Post(Uri uri, HttpContent content)
    {
        return WithRegionHeader(new(HttpMethod.Post, uri) 
            { 
                Content = content 
            }
        );
    }

    internal HttpRequestMessage Get(Uri uri)
    {
        return WithRegionHeader(new(HttpMethod.Get, uri)
            );
    }

    #pragma warning restore CA2000 // Dispose objects before losing scope

    private HttpRequestMessage WithRegionHeader(HttpRequestMessage req)
    {
        // Adds the region value as given, skipping header-format validation.
        req.Headers.TryAddWithoutValidation("x-ads-region", m_locationData.Region);
        return req;
    }
}
