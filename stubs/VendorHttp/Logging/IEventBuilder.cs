// Stand-in for the vendor logging library: IEventBuilder, the log event of one request.
using System.Collections.Generic;
using Autodesk.Http;

namespace Autodesk.Logging
{
    public interface IEventBuilder
    {
        Dictionary<string, object> BuildEvent(IRestClientContext clientContext);

        Dictionary<string, object> BuildEvent(IRestClientContext clientContext, long durationInMilliseconds);
    }
}
