/*
 * Creates dialog browser controls. It holds the template provider and logger factory, so callers
 * supply only the host objects and the address.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.Issues.Management.Browsing.WV2;
using Microsoft.Extensions.Logging;

namespace Autodesk.Revit.Issues.Management.Browsing
{
    [ExcludeFromCodeCoverage]
    public class DialogWebBrowserControlFactory : IDialogWebBrowserControlFactory
    {
        private readonly ITemplateProvider _templateProvider;
        private readonly ILoggerFactory _loggerFactory;

        public DialogWebBrowserControlFactory(ITemplateProvider templateProvider, ILoggerFactory loggerFactory)
        {
            _templateProvider = templateProvider;
            _loggerFactory = loggerFactory;
        }

        /// <summary>
        /// Every call builds a new control with its own typed logger. Nothing is cached or reused
        /// between calls.
        /// </summary>
        public IWebBrowserControl Create(IDictionary<string, object> hostObjects, string address)
        {
            return new DialogWebBrowserControl(_templateProvider, _loggerFactory.CreateLogger<DialogWebBrowserControl>(), hostObjects, address);
        }
    }
}
