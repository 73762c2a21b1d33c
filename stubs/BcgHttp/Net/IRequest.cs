// Stand-in for the older server clients' HTTP base library: IRequest, a request before it is signed.
namespace Autodesk.Bcg.Net.Http
{
    public interface IRequest
    {
        string UnsignedUri { get; }

        /// <summary>The HTTP method, which the signature covers.</summary>
        string Action { get; }

        RequestMetadata Metadata { get; }
    }
}
