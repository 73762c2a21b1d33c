using Autodesk.Extensions;
using Autodesk.Revit.API.Wrappers;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using Autodesk.Revit.API.Wrappers.Factories.Impl;
using System.Diagnostics.CodeAnalysis;
using RevitApi = Autodesk.Revit.DB;

namespace Autodesk.Revit.APIUI.Wrappers.Selection.Impl
{
    /// <summary>
    /// Provides a delegating Revit wrapper around an instance of <see cref="ISelectionFilter"/> that wraps
    /// Revit parameters.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SelectionFilterAdapterIn : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        private readonly ISelectionFilter _instance;

        /// <summary>
        /// Creates a new instance of the <see cref="SelectionFilterAdapterIn"/> class.
        /// </summary>
        /// <param name="instance">The instance to delegate calls on.</param>
        public SelectionFilterAdapterIn(ISelectionFilter instance)
        {
            Check.IsNotNull(instance, nameof(instance));

            _instance = instance;
        }

        /// <inheritdoc />
        public bool AllowElement(RevitApi.Element elem)
        {
            // The host calls this once for each candidate element while the user hovers, so an
            // adapter is created on every call.
            var element = ElementAdapterFactory.CreateElement(elem);

            return _instance.AllowElement(element);
        }

        /// <inheritdoc />
        public bool AllowReference(RevitApi.Reference reference, RevitApi.XYZ position)
        {
            // Both the reference and the position are wrapped fresh, so the add-in filter never
            // sees host types.
            return _instance.AllowReference(new ReferenceAdapter(reference), new XYZAdapter(position));
        }
    }
}
