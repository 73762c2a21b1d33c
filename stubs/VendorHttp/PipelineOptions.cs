// Stand-in for the vendor HTTP framework: PipelineOptions, changes applied to a client's pipeline when it is built.
using System;
using System.Collections.Generic;
using Autodesk.Http.Pipeline;

namespace Autodesk.Http
{
    public class PipelineOptions
    {
        /// <summary>Each modifier gets the pipeline builder and the service provider (null for bare clients).</summary>
        public List<Action<IRestClientPipelineBuilder, IServiceProvider>> PipelineModifiers { get; } = new List<Action<IRestClientPipelineBuilder, IServiceProvider>>();

        public void ApplyTo(IRestClientPipelineBuilder builder, IServiceProvider serviceProvider)
        {
            foreach (var modifier in PipelineModifiers)
                modifier(builder, serviceProvider);
        }
    }
}
