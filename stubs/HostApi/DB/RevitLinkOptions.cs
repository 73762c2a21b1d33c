// Stand-in for the CAD host's data-model API: RevitLinkOptions, how a link is made (relative or absolute path).
namespace Autodesk.Revit.DB
{
    public class RevitLinkOptions : APIObject
    {
        public RevitLinkOptions(bool relative) => IsRelative = relative;

        public bool IsRelative { get; set; }
    }
}
