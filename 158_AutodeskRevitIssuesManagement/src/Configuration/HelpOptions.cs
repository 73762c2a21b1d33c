using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;

namespace Autodesk.Revit.Issues.Management.Configuration
{
    [ExcludeFromCodeCoverage]
    public class HelpOptions
    {
        /// <summary>
        /// A help link template with a {HID} placeholder for the help topic
        /// </summary>
        public string HelpLinkTemplate { get; set; }
    }
}
