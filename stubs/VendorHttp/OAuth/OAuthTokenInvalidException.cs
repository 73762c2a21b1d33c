// Stand-in for the vendor HTTP framework: OAuthTokenInvalidException, the service rejected the token.
using System;

namespace Autodesk.Http.OAuth
{
    public class OAuthTokenInvalidException : Exception
    {
        public OAuthTokenInvalidException(string message) : base(message)
        {
        }
    }
}
