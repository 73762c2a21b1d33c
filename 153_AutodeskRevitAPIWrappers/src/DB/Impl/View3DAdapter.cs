/*
 * Wraps a host 3D view, turning host values into wrappers on the way out and unwrapping wrapper
 * arguments on the way in. DisplayStyle crosses between the host and wrapper enums through To,
 * while ViewTemplateId and the orientation travel as adapters.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <inheritdoc cref="IView3D" />
[ExcludeFromCodeCoverage]
public class View3DAdapter(View3D instance) : ViewAdapterBase<View3D>(instance), IView3D
{
    /// <inheritdoc />
    public DB.DisplayStyle DisplayStyle
    {
        get => Instance.DisplayStyle.To<DB.DisplayStyle>();
        set => Instance.DisplayStyle = value.To<Autodesk.Revit.DB.DisplayStyle>();
    }

    /// <inheritdoc />
    public bool IsPerspective => Instance.IsPerspective;

    /// <inheritdoc />
    public bool IsLocked => Instance.IsLocked;

    /// <inheritdoc />
    public IElementId ViewTemplateId
    {
        // Each read builds a fresh ElementIdAdapter, so two reads give two distinct objects over
        // the host id.
        get => new ElementIdAdapter(Instance.ViewTemplateId);
        set
        {
            Check.IsNotNull(value);
            Instance.ViewTemplateId = value.ToRevit<ElementId>();
        }
    }

    /// <inheritdoc />
    public bool CanToggleBetweenPerspectiveAndIsometric() => Instance.CanToggleBetweenPerspectiveAndIsometric();

    /// <inheritdoc />
    public IViewOrientation3D GetOrientation() => new ViewOrientation3DAdapter(Instance.GetOrientation());

    /// <inheritdoc />
    public void SetOrientation(IViewOrientation3D newViewOrientation3D)
    {
        // The argument is checked before ToRevit unwraps it into the host ViewOrientation3D that
        // the wrapped view takes.
        Check.IsNotNull(newViewOrientation3D);
        Instance.SetOrientation(newViewOrientation3D.ToRevit<ViewOrientation3D>());
    }

    /// <inheritdoc />
    public void ToggleToIsometric() => Instance.ToggleToIsometric();

    /// <inheritdoc />
    public void ToggleToPerspective() => Instance.ToggleToPerspective();
}
