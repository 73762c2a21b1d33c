/*
 * Renders the browser error page for a target address into a file and checks its texts, its retry
 * script and that disposing removes the file.
 */
using System.IO;
using Autodesk.Revit.WebUI;
using Xunit;

namespace WebUI.Tests
{
    public class ErrorPageTests
    {
        [Fact]
        public void ErrorPageRetriesTheTargetAndShowsTheTexts()
        {
            // The apostrophe checks that the address is escaped inside the page's single-quoted
            // script strings.
            using var page = new WebUIBrowserErrorPage("https://example.com/it's");

            string path = page.GetErrorPageUrl();
            string html = File.ReadAllText(path);

            Assert.Contains("<div class='overlay-title'>Error Connecting to Autodesk Cloud Services</div>", html);
            Assert.Contains("<div class='line1'>Autodesk core services may be temporarily unavailable due to maintenance. Please try again later.</div>", html);
            Assert.Contains("<div class='line2'>If this problem persists, please contact your IT administrator.</div>", html);
            Assert.Contains("button.textContent = 'Connecting...';", html);
            Assert.Contains("onclick='refreshPage();'>Refresh</button>", html);
            // On the page the quote appears as \', written \\' in this C# literal.
            Assert.Contains("fetch('https://example.com/it\\'s', {", html);
            Assert.Contains("window.location.href = 'https://example.com/it\\'s';", html);
            // The error image is not in the tree, so the page has none.
            Assert.DoesNotContain("<img", html);
            // Disposed here so the file's deletion can be checked before the test ends.
            page.Dispose();
            Assert.False(File.Exists(path));
        }
    }
}
