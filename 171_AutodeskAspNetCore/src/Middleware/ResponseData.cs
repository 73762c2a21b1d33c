/*
 * Implements IResponseData as a thin pass-through to the current HttpContext response. Every
 * property reads and writes the live response, so changes take effect immediately.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;

namespace Autodesk.AspNetCore.Middleware
{
    public class ResponseData : IResponseData
    {
        private readonly HttpContext _context;

        public ResponseData(HttpContext context)
        {
            _context = context;
            // Keys compare case-insensitively, matching how HTTP header names are compared.
            RemovedHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        public int HttpResponseCode
        {
            get => _context.Response.StatusCode;
            set => _context.Response.StatusCode = value;
        }

        public string Reason
        {
            // The reason phrase lives on IHttpResponseFeature because HttpResponse itself has no
            // property for it.
            get => _context.Features.Get<IHttpResponseFeature>().ReasonPhrase;
            set => _context.Features.Get<IHttpResponseFeature>().ReasonPhrase = value;
        }

        public Stream ResponseBody => _context.Response.Body;

        public string ContentType
        {
            get => _context.Response.ContentType;
            set => _context.Response.ContentType = value;
        }

        public long? ContentLength
        {
            get => _context.Response.ContentLength;
            set 
            { 
                // A null assignment is ignored, so setting null never clears a length already on
                // the response.
                if(value != null)
                    _context.Response.ContentLength = value;
            }
        }

        public IDictionary<string, string> RemovedHeaders { get; }

        public void AddHeader(string name, string value)
        {
            // Uses Add rather than the indexer, so a header name already present is not silently
            // replaced.
            _context.Response.Headers.Add(name, value);
        }
    }
}
