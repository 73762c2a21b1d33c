// Stand-in for the vendor logging library: IContextBuilder, the logging scope of one request.
using System.Collections.Generic;
using Autodesk.Http;

namespace Autodesk.Logging
{
    public interface IContextBuilder
    {
        Dictionary<string, object> BuildContext(IRestClientContext clientContext);
    }
}
