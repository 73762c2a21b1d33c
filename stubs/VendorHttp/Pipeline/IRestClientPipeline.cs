// Stand-in for the vendor HTTP framework: IRestClientPipeline, a built pipeline that sends requests.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http;

namespace Autodesk.Http.Pipeline
{
    public interface IRestClientPipeline : IDisposable
    {
        RestClientOptions Options { get; }

        /// <summary>Retry events of the pipeline's retry stages.</summary>
        Autodesk.Http.Retry.PipelineRetriers Retriers { get; }

        /// <summary>Circuit-breaker events of the pipeline's circuit stages.</summary>
        Autodesk.Http.CircuitBreaker.PipelineCircuits Circuits { get; }

        /// <summary>Sends the request (URI relative to the options' host, or absolute) through every stage; the context holds the last response.</summary>
        Task<IRestClientContext> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken);
    }
}
