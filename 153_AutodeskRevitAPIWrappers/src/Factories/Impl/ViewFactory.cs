using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.DB.Impl;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.API.Wrappers.Factories.Impl;

/// <summary>
///     Produces concrete instances of ViewBase adapters.
/// </summary>
[ExcludeFromCodeCoverage]
public class ViewFactory : IViewFactory
{
    #region IViewFactory members

    /// <summary>
    ///     Gets a concrete instance of an <see cref="IView" /> implementation.
    /// </summary>
    /// <param name="element">
    ///     <see cref="View" />
    /// </param>
    /// <returns>The newly instantiated element.</returns>
    public IView Create(View element)
    {
        if (element == null)
        {
            throw new ArgumentNullException(nameof(element));
        }

        // factory pattern
        if (element is ViewSheet sheet)
        {
            return new ViewSheetAdapter(sheet);
        }

        if (element is ViewPlan plan)
        {
            return new ViewPlanAdapter(plan);
        }

        if (element is ViewDrafting draft)
        {
            return new ViewDraftingAdapter(draft);
        }

        if (element is ViewSection section)
        {
            return new ViewSectionAdapter(section);
        }

        if (element is View3D view3D)
        {
            return new View3DAdapter(view3D);
        }


        // Any View that is not one of the types above gets the general ViewAdapter.
        return element switch
        {
            not null => new ViewAdapter(element),
            _ => throw new ArgumentException("Underlying element must be an instance of View", nameof(element))
        };
    }

    #endregion
}
