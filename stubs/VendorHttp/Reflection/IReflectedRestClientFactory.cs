// Stands in for the vendor HTTP framework's reflection REST client factory (Autodesk.Http.Reflection.IReflectedRestClientFactory).
using System;
using Autodesk.Http.Pipeline;

namespace Autodesk.Http.Reflection
{
    public interface IReflectedRestClientFactory
    {
        IReflectedRestClient Create(IRestClientPipelineBuilder builder, RestClientOptions options,
            Func<ReflectedJsonRequestMarshaller> requestMarshaller, Func<ReflectedJsonResponseMarshaller> responseMarshaller);
    }
}
