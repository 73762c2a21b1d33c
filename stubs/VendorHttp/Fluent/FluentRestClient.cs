// Stands in for the vendor HTTP framework's fluent REST client implementation (Autodesk.Http.Fluent.Implementation).
using System;
using Autodesk.Http.Pipeline;
using Newtonsoft.Json;

namespace Autodesk.Http.Fluent.Implementation
{
    /// <summary>
    /// Fluent client over one pipeline: requests it builds are sent relative to the options' host.
    /// </summary>
    public class FluentRestClient : IFluentRestClient
    {
        internal FluentRestClient(IRestClientPipelineBuilder builder, RestClientOptions options)
        {
            Pipeline = builder.Build(options);
        }

        internal IRestClientPipeline Pipeline { get; }

        internal JsonSerializerSettings JsonSettings { get; } = new JsonSerializerSettings();

        public FluentRequest BuildRequest(string name) => new FluentRequest(this, name);

        public FluentRequest BuildRequest(Enum name) => new FluentRequest(this, name.ToString());

        public void Dispose() => Pipeline.Dispose();
    }
}
