// Stand-in for the vendor HTTP framework: PipelineOptions, changes applied to a client's pipeline when it is built.
using System;
using System.Collections.Generic;
using Autodesk.Http.Pipeline;

namespace Autodesk.Http
{
    public class PipelineOptions
    {
        public UriFragment Host { get; set; }

        /// <summary>Each modifier gets the pipeline builder and the service provider (null for bare clients).</summary>
        public List<Action<IRestClientPipelineBuilder, IServiceProvider>> PipelineModifiers { get; } = new List<Action<IRestClientPipelineBuilder, IServiceProvider>>();

        /// <summary>Run on the pipeline once it is built, with the service provider (null for bare clients).</summary>
        public List<Action<IRestClientPipeline, IServiceProvider>> PipelinePostBuildConfigurator { get; } = new List<Action<IRestClientPipeline, IServiceProvider>>();

        /// <summary>Run on the pipeline before it is disposed.</summary>
        public List<Action<IRestClientPipeline>> PipelineTeardownConfigurator { get; } = new List<Action<IRestClientPipeline>>();

        /// <summary>How long a pooled connection is kept; null: the handler's default.</summary>
        public TimeSpan? PooledConnectionLifetime { get; set; }

        /// <summary>Sent as the User-Agent of each request.</summary>
        public UserAgentInfo UserAgent { get; set; }

        public void ApplyTo(IRestClientPipelineBuilder builder, IServiceProvider serviceProvider)
        {
            foreach (var modifier in PipelineModifiers)
                modifier(builder, serviceProvider);
        }
    }
}
