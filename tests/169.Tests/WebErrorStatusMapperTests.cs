/*
 * Checks how a browser load error maps to an error page type string, and which errors show an
 * error page at all.
 */
using Autodesk.FCC.Abstractions;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Xunit;

namespace FCCAbstractions.Tests
{
    public class WebErrorStatusMapperTests
    {
        /// <summary>
        /// For ConnectionUnavailable the code decides the outcome: 11 gives UserOffline and 7 gives
        /// ServiceDown. A host resolution error gives ServiceDown and a certificate error gives
        /// UnknownError.
        /// </summary>
        [Theory]
        [InlineData(WebErrorCategory.ConnectionUnavailable, 11, ConnectionErrorType.UserOffline)]
        [InlineData(WebErrorCategory.ConnectionUnavailable, 7, ConnectionErrorType.ServiceDown)]
        [InlineData(WebErrorCategory.HostResolutionError, 0, ConnectionErrorType.ServiceDown)]
        [InlineData(WebErrorCategory.CertificateError, 0, ConnectionErrorType.UnknownError)]
        public void BrowserLoadErrorsMapToTheErrorPagesTypes(WebErrorCategory category, int code, string expected)
        {
            Assert.Equal(expected, WebErrorStatusMapper.ToConnectionErrorType(new WebErrorStatus(category, code)));
        }

        [Fact]
        public void CancelledLoadsShowNoErrorPage()
        {
            // A cancelled load shows no error page, while an interrupted connection still does.
            Assert.False(WebErrorStatusMapper.ShouldShowErrorPage(new WebErrorStatus(WebErrorCategory.OperationCanceled, 0)));
            Assert.True(WebErrorStatusMapper.ShouldShowErrorPage(new WebErrorStatus(WebErrorCategory.ConnectionInterrupted, 0)));
        }
    }
}
