/*
 * Builds help links from a configured template. The constructor requires options with a non-blank
 * template and keeps that template, and GetHelpLink fills its {HID} placeholder with a topic id.
 */
using System;
using Microsoft.Extensions.Options;

namespace Autodesk.Revit.Issues.Management.Configuration
{
    public class HelpLinkProvider : IHelpLinkProvider
    {
        private const string HidSubstitution = "{HID}";

        private readonly string _template;
        public HelpLinkProvider(IOptions<HelpOptions> options)
        {
            Autodesk.Extensions.Check.IsNotNull(options, nameof(options));
            Autodesk.Extensions.Check.IsNotNull(options.Value, nameof(options.Value));
            Autodesk.Extensions.Check.IsNotNullOrWhitespace(options.Value.HelpLinkTemplate, nameof(options.Value.HelpLinkTemplate));

            _template = options.Value.HelpLinkTemplate;
        }

        public string GetHelpLink(string hidValue = null)
        {
            // A null or blank hidValue falls back to Constants.IssueAddinHID, and Replace fills
            // every {HID}. For example, template "help?id={HID}" with "abc" gives "help?id=abc".
            var hid = string.IsNullOrWhiteSpace(hidValue) ? Constants.IssueAddinHID : hidValue;
            return _template.Replace(HidSubstitution, hid);
        }
    }
}
