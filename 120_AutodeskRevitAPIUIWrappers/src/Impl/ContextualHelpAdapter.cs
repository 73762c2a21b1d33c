using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers;
using RevitApi = Autodesk.Revit;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary>
    /// The interface for the ContextualHelp adapter.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ContextualHelpAdapter : RevitAdapter<RevitApi.UI.ContextualHelp>, IContextualHelp
    {
        /// <summary>
        /// Creates a new instance of the ContextualHelpAdapter that will delegate all required calls to the provided Revit instance.
        /// </summary>
        /// <param name="instance">The Revit implementation.</param>
        public ContextualHelpAdapter(RevitApi.UI.ContextualHelp instance)
            : base(instance)
        {
        }

        /// <inheritdoc/>
        public void Launch()
        {
            // This opens whatever help target the host object holds, and it is a plain
            // pass-through with no checks.
            Instance.Launch();
        }
    }
}
