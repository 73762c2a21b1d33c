// Stands in for the vendor HTTP framework's reflection REST client factory implementation (Autodesk.Http.Reflection).
using System;
using Autodesk.Http.Pipeline;

namespace Autodesk.Http.Reflection
{
    public class ReflectedRestClientFactory : IReflectedRestClientFactory
    {
        public IReflectedRestClient Create(IRestClientPipelineBuilder builder, RestClientOptions options,
            Func<ReflectedJsonRequestMarshaller> requestMarshaller, Func<ReflectedJsonResponseMarshaller> responseMarshaller)
        {
            return new ReflectedRestClient(builder.Build(options), requestMarshaller, responseMarshaller);
        }
    }
}
