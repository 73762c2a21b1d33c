// Stand-in for the vendor HTTP framework: IClientFactoryPattern<T>, builds a client on given options and pipeline.
using Autodesk.Http;
using Autodesk.Http.Pipeline;

namespace Autodesk.Http.DevPortal
{
    public interface IClientFactoryPattern<out T>
    {
        T CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder);
    }
}
