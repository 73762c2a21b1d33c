/*
 * Wraps ConsolidatedUriFormatProvider: path variables pass through unchanged, while each string
 * the base provider returns for a query variable is URL-encoded with WebUtility.UrlEncode into a
 * new set. GetAllProjectsAsync selects this provider for its query values.
 */
using System.Collections.Generic;
using System.Net;
using Autodesk.Http.Reflection;

namespace Autodesk.Management.Client
{
    public class EncodedConsolidatedUriFormatProvider : IReflectedUriFormatProvider 
    {
        private readonly ConsolidatedUriFormatProvider _baseProvider  = new ConsolidatedUriFormatProvider();
        public string FormatPathVariable(object value)
        {
           return _baseProvider.FormatPathVariable(value);
        }

        public HashSet<string> FormatQueryVariable(object value)
        {
            var results = _baseProvider.FormatQueryVariable(value);
            var encodedResults = new HashSet<string>();
            foreach (var result in results)
            {
                encodedResults.Add(WebUtility.UrlEncode(result));
            }

            return encodedResults;
        }
    }
}
