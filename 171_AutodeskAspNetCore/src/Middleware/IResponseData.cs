/*
 * Abstraction over the outgoing HTTP response that exception writers use to set status, reason,
 * content type and length, headers and body.
 */
using System.Collections.Generic;
using System.IO;

namespace Autodesk.AspNetCore.Middleware
{
    public interface IResponseData
    {
        string Reason { get; set; }
        int HttpResponseCode { get; set; }
        Stream ResponseBody { get; }
        string ContentType { get; set; }
        long? ContentLength { get; set; }
        IDictionary<string, string> RemovedHeaders { get; }
        void AddHeader(string name, string value);
    }
}
