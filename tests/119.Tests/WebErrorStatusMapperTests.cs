/*
 * Checks the static mapper that turns a web error status (category, code and optional source) into
 * a connection error name, and decides whether a failed load shows the error page.
 */
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Xunit;

namespace ScenarioMicroApps.Tests
{
    public class WebErrorStatusMapperTests
    {
        /// <summary>
        /// Code and source both matter here: a server-side reset reads as offline with code 11 but
        /// as service down with 12, while a client-side reset with 12 stays offline.
        /// </summary>
        [Theory]
        [InlineData(WebErrorCategory.ConnectionReset, BrowserSource.ServerIssue, 11, "UserOffline")]
        [InlineData(WebErrorCategory.ConnectionReset, BrowserSource.ServerIssue, 12, "ServiceDown")]
        [InlineData(WebErrorCategory.ConnectionReset, BrowserSource.Client, 12, "UserOffline")]
        [InlineData(WebErrorCategory.ServerUnreachable, BrowserSource.Unknown, 0, "ServiceDown")]
        [InlineData(WebErrorCategory.ConnectionUnavailable, BrowserSource.Unknown, 11, "UnknownError")]
        public void ErrorTypeFollowsCategorySourceAndCode(WebErrorCategory category, BrowserSource source, int code, string expected)
        {
            Assert.Equal(expected, WebErrorStatusMapper.ToConnectionErrorType(new WebErrorStatus(category, code, source)));
        }

        [Fact]
        public void OnlyCancelledLoadsSkipTheErrorPage()
        {
            Assert.False(WebErrorStatusMapper.ShouldShowErrorPage(new WebErrorStatus(WebErrorCategory.OperationCanceled, 0)));
            Assert.True(WebErrorStatusMapper.ShouldShowErrorPage(new WebErrorStatus(WebErrorCategory.Request, 0)));
        }
    }
}
