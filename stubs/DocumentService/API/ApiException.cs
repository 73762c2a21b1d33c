// Stand-in for the document-management service's client API: base of its errors.
using System;

namespace Autodesk.DesktopConnector.API
{
    public class ApiException : Exception
    {
        public ApiException(string message) : base(message) { }
    }
}
