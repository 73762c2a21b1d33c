/*
 * Pins the exception's Message format. It is the status name alone when no text is given, and
 * "name: text" when text is given. Null text gives a trailing ": ", and a code with no enum name,
 * such as 599, gives its number.
 */
using System.Net;
using Autodesk.RevitServer.Storage;
using Xunit;

namespace RevitServerStorage.Tests
{
    public class HttpRequestStatusExceptionTests
    {
        [Fact]
        public void MessageIsTheStatusNameThenTheText()
        {
            Assert.Equal("NotFound", new HttpRequestStatusException(HttpStatusCode.NotFound).Message);
            Assert.Equal("NotFound: file missing", new HttpRequestStatusException(HttpStatusCode.NotFound, "file missing").Message);
            Assert.Equal("NotFound: ", new HttpRequestStatusException(HttpStatusCode.NotFound, null).Message);
            Assert.Equal("599", new HttpRequestStatusException((HttpStatusCode)599).Message);
        }
    }
}
