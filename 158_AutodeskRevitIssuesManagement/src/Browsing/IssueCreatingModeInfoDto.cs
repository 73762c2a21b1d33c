/*
 * Immutable pair of placement and view name for issue creating mode. The constructor rejects null,
 * empty or whitespace values with an ArgumentException whose message is the parameter name.
 */
using System;

namespace Autodesk.Revit.Issues.Management.Browsing
{
    public class IssueCreatingModeInfoDto
    {
        public IssueCreatingModeInfoDto(string placement, string viewName)
        {
            if (string.IsNullOrWhiteSpace(placement))
            {
                throw new ArgumentException(nameof(placement));
            }

            if (string.IsNullOrWhiteSpace(viewName))
            {
                throw new ArgumentException(nameof(viewName));
            }

            Placement = placement;
            ViewName = viewName;
        }

        public string Placement { get; }
        public string ViewName { get; }
    }
}
