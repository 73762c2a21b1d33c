// Stands in for the vendor HTTP framework's fluent request builder (the chain after IFluentRestClient.BuildRequest).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http.Fluent.Implementation;
using Newtonsoft.Json;

namespace Autodesk.Http.Fluent
{
    /// <summary>
    /// One request under construction: method, path fragments, query items, body, headers and the
    /// exception raised when the answer is not a success. Each call adds to this same builder.
    /// </summary>
    public class FluentRequest
    {
        private readonly FluentRestClient _client;
        private readonly List<string> _path = new List<string>();
        private readonly List<KeyValuePair<string, string>> _query = new List<KeyValuePair<string, string>>();
        private readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();
        private HttpMethod _method = HttpMethod.Get;
        private HttpContent _content;
        private Func<HttpResponseMessage, Task<Exception>> _onFailure;

        internal FluentRequest(FluentRestClient client, string name)
        {
            _client = client;
            Name = name;
        }

        public string Name { get; }

        public FluentRequest GET => Method(HttpMethod.Get);

        public FluentRequest PUT => Method(HttpMethod.Put);

        public FluentRequest POST => Method(HttpMethod.Post);

        public FluentRequest DELETE => Method(HttpMethod.Delete);

        public FluentRequest AddPathFragment(string fragment)
        {
            _path.Add(fragment);
            return this;
        }

        public FluentRequest QueryItem(string name, string value)
        {
            _query.Add(new KeyValuePair<string, string>(name, value));
            return this;
        }

        public FluentRequest SendingNoBody
        {
            get
            {
                _content = null;
                return this;
            }
        }

        public FluentRequest SendingJsonBody(object body)
        {
            _content = new StringContent(JsonConvert.SerializeObject(body, _client.JsonSettings), Encoding.UTF8, "application/json");
            return this;
        }

        public FluentRequest WithHeader(string name, string value)
        {
            _headers.Add(new KeyValuePair<string, string>(name, value));
            return this;
        }

        public FluentRequest WithHeaders(IEnumerable<KeyValuePair<string, string>> headers)
        {
            if (headers != null)
                _headers.AddRange(headers);
            return this;
        }

        public FluentRequest MaybeWithHeader(bool condition, string name, string value)
        {
            return condition ? WithHeader(name, value) : this;
        }

        public FluentRequest WithExceptionOnFailure(Func<HttpResponseMessage, Exception> exceptionFactory)
        {
            _onFailure = response => Task.FromResult(exceptionFactory(response));
            return this;
        }

        public FluentRequest WithExceptionOnFailure(IExceptionMarshaller marshaller)
        {
            _onFailure = async response => await marshaller.GetException(response).ConfigureAwait(false);
            return this;
        }

        /// <summary>
        /// Sends the request; a response that is not a success becomes the configured exception
        /// (a FluentRestException when none was configured).
        /// </summary>
        internal async Task<HttpResponseMessage> SendAsync(CancellationToken ct)
        {
            string relative = string.Join("/", _path.Select(Uri.EscapeDataString));
            if (_query.Count > 0)
                relative += "?" + string.Join("&", _query.Select(q => Uri.EscapeDataString(q.Key) + "=" + Uri.EscapeDataString(q.Value ?? "")));

            var message = new HttpRequestMessage(_method, relative) { Content = _content };
            foreach (var header in _headers)
            {
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            IRestClientContext context = await _client.Pipeline.SendAsync(message, ct).ConfigureAwait(false);
            HttpResponseMessage response = context.ResponseContext.HttpResponse;
            if (!response.IsSuccessStatusCode)
            {
                Exception failure = _onFailure != null
                    ? await _onFailure(response).ConfigureAwait(false)
                    : new FluentRestException(response);
                throw failure;
            }
            return response;
        }

        internal JsonSerializerSettings JsonSettings => _client.JsonSettings;

        private FluentRequest Method(HttpMethod method)
        {
            _method = method;
            return this;
        }
    }
}
