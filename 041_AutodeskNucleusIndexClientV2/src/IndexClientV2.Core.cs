namespace Autodesk.Nucleus.Index.Client.V2
{
    using System = global::System;

    // The constructor and the shared helpers that every operation of the generated client uses.
    public partial class IndexClientV2
    {
        /// <summary>
        /// The operations build relative paths, so the client's BaseAddress names the service.
        /// </summary>
        public IndexClientV2(System.Net.Http.HttpClient httpClient)
        {
            _httpClient = httpClient;
            _settings = new System.Lazy<Newtonsoft.Json.JsonSerializerSettings>(() => new Newtonsoft.Json.JsonSerializerSettings());
        }

        /// <summary>
        /// Path, query and header values: null gives an empty string, anything else its text in
        /// the given culture.
        /// </summary>
        private string ConvertToString(object value, System.Globalization.CultureInfo cultureInfo)
        {
            return value == null ? "" : System.Convert.ToString(value, cultureInfo);
        }

        /// <summary>
        /// Reads the body as text and parses it as T; a body that does not parse throws an
        /// IndexException that keeps the status, the text and the headers.
        /// </summary>
        protected virtual async System.Threading.Tasks.Task<ObjectResponseResult<T>> ReadObjectResponseAsync<T>(System.Net.Http.HttpResponseMessage response, System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IEnumerable<string>> headers)
        {
            if (response == null || response.Content == null)
                return new ObjectResponseResult<T>(default(T), string.Empty);

            var responseText = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            try
            {
                return new ObjectResponseResult<T>(Newtonsoft.Json.JsonConvert.DeserializeObject<T>(responseText, _settings.Value), responseText);
            }
            catch (Newtonsoft.Json.JsonException exception)
            {
                throw new IndexException("Could not deserialize the response body string as " + typeof(T).FullName + ".", (int)response.StatusCode, responseText, headers, exception);
            }
        }

        protected struct ObjectResponseResult<T>
        {
            public ObjectResponseResult(T responseObject, string responseText)
            {
                Object = responseObject;
                Text = responseText;
            }

            public T Object { get; }

            public string Text { get; }
        }
    }
}
