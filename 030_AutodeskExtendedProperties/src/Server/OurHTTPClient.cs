/*
 * Provides process-wide HttpClient instances through a lazily created singleton. Each client
 * shares one handler chain: TelemetryHandler adds trace headers, TokenAuthHandler adds the bearer
 * token, and a SocketsHttpHandler sends the request. Clients are created under a lock on first use
 * and dropped when the base address changes, so the next call rebuilds them. HTTPClient is the
 * static entry point the rest of the code calls.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.ExtendedProperties.Server
{
  internal  sealed class TelemetryHandler : DelegatingHandler
  {
    internal TelemetryHandler()
    {
      // Sets the chain order: telemetry headers first, then authorisation, then the network.
      InnerHandler = new TokenAuthHandler();
    }
    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
      ArgumentNullException.ThrowIfNull(request, nameof(request));

      request.Headers.Add("traceparent", TraceContext.GetTraceparentHeader());
      request.Headers.Add("baggage", BaggageHeaderBuilder.GetBaggageHeader());

      return base.SendAsync(request, cancellationToken);
    }
  }
  internal  sealed class HttpClientProvider
  {
    internal HttpClient ForAECRO()
    {
      lock (m_lockable)
      {
        // The lock makes sure concurrent first calls create only one client.
        m_httpClientForAECRO ??= CreateHttpClientForAECRO();
      }
      return m_httpClientForAECRO;
    }
    internal HttpClient ForGenericUse()
    {
      lock (m_lockable)
      {
        m_httpClientForDM ??= CreateHttpClientForGenericUse();
      }
      return m_httpClientForDM;
    }
    /// <summary>
    /// Builds a new address helper but clears the clients only when the base URI really changed, so
    /// the existing connections are kept otherwise.
    /// </summary>
    internal void ReinitializeBaseAddressHelper()
    {
      Uri uriBefore = m_baseAddressHelper.BaseURI;

      m_baseAddressHelper = new BaseAddressHelper();

      Uri uriAfter = m_baseAddressHelper.BaseURI;
      if (uriBefore != uriAfter)
      {
        m_httpClientForAECRO = null;
        m_httpClientForDM    = null;
      }
    }
    private HttpClient CreateHttpClientForAECRO()
    {
      return CreateHttpClient(MakeBaseAddress("dm/"));
    }
    private HttpClient CreateHttpClientForGenericUse()
    {
      return CreateHttpClient(MakeBaseAddress());
    }
    private Uri MakeBaseAddress()
    {
      return MakeBaseAddress(null);
    }
    private Uri MakeBaseAddress(string relativeAddress)
    {
      Uri baseURI = m_baseAddressHelper.BaseURI;

      Uri baseAddress;
      if (relativeAddress == null)
      {
        baseAddress = baseURI;
      }
      else
      {
        baseAddress = new Uri(baseURI, relativeAddress);
      }

      return baseAddress;
    }
    private HttpClient CreateHttpClient(Uri baseAddress)
    {
      // The shared handler is not disposed with the client, because the other client and any
      // rebuilt clients still use it.
      HttpClient httpClient = new HttpClient(m_telemetryHandler, false);
      httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

      httpClient.BaseAddress = baseAddress;

      return httpClient;
    }

    private HttpClient              m_httpClientForAECRO;
    private HttpClient              m_httpClientForDM;
    private TelemetryHandler        m_telemetryHandler = new TelemetryHandler();
    private readonly System.Threading.Lock m_lockable = new System.Threading.Lock();
    private BaseAddressHelper       m_baseAddressHelper = new BaseAddressHelper();
  }

  internal sealed class HttpClientSingleton
  {
    internal static HttpClient ForAECRO()
    {
      return Nested.ForAECRO();
    }
    internal static HttpClient ForGenericUse()
    {
      return Nested.ForGenericUse();
    }
    internal static void ReinitializeBaseAddressHelper()
    {
      Nested.ReinitializeBaseAddressHelper();
    }
    private HttpClientSingleton() { }
    /// <summary>
    /// The empty static constructor delays initialisation until a member is first used, so the
    /// provider is created once and only when first needed.
    /// </summary>
    private static class Nested
    {
      static Nested() { }
      internal static HttpClient ForAECRO()
      {
        return GetHTTPClientImpl().ForAECRO();
      }
      internal static HttpClient ForGenericUse()
      {
        return GetHTTPClientImpl().ForGenericUse();
      }
      internal static void ReinitializeBaseAddressHelper()
      {
        GetHTTPClientImpl().ReinitializeBaseAddressHelper();
      }
      private static HttpClientProvider GetHTTPClientImpl()
      {
        return s_httpClientSingleton.m_httpClient;
      }
      private static readonly HttpClientSingleton s_httpClientSingleton = new HttpClientSingleton();
    }

    private readonly HttpClientProvider m_httpClient = new HttpClientProvider();
  }
  internal static class HTTPClient
  {
    internal static HttpClient ForAECRO()
    {
      return HttpClientSingleton.ForAECRO();
    }
    internal static HttpClient ForGenericUse()
    {
      return HttpClientSingleton.ForGenericUse();
    }
    internal static void RefreshTraceparent()
    {
      // Starts a new trace id; requests sent after this share it.
      TraceContext.RefreshTraceId();
    }
  }
}
