using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers;
using Autodesk.Revit.API.Wrappers.Factories;
using RevitApi = Autodesk.Revit;

namespace Autodesk.Revit.APIUI.Wrappers.Impl
{
    /// <summary>
    /// The Revit Command Data Adapter.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ExternalCommandDataAdapter
        : RevitAdapter<RevitApi.UI.ExternalCommandData>, IExternalCommandData
    {
        /// <summary>
        /// Creates a new instance of the ExternalCommandDataAdapter that will delegate all required calls to the provided Revit instance.
        /// </summary>
        /// <param name="instance">The Revit implementation.</param>
        /// <param name="viewFactory">The viewFactory instance.</param>
        public ExternalCommandDataAdapter(RevitApi.UI.ExternalCommandData instance, IViewFactory viewFactory)
            : base(instance)
        {
            // The application adapter is built once in the constructor and returned on every
            // access.
            Application = new UIApplicationAdapter(Instance.Application, viewFactory);
        }

        /// <inheritdoc/>
        public IUIApplication Application { get; }
    }
}
