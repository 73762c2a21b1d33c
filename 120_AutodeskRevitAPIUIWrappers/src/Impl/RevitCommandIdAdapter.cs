using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers;
using RevitApi = Autodesk.Revit;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary>
    /// The interface for the RevitCommandId adapter.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RevitCommandIdAdapter : RevitAdapter<RevitApi.UI.RevitCommandId>, IRevitCommandId
    {
        /// <summary>
        /// Creates a new instance of the RevitCommandIdAdapter that will delegate all required calls to the provided Revit instance.
        /// </summary>
        /// <param name="instance">The Revit implementation.</param>
        public RevitCommandIdAdapter(RevitApi.UI.RevitCommandId instance)
            : base(instance)
        {
        }
    }
}
