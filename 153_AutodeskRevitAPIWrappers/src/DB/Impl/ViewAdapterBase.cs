/*
 * Wraps a host View behind interface types: each getter wraps the host value in a new adapter, and
 * each setter unwraps the given adapter back to the host type. Phase access goes through the
 * view's VIEW_PHASE built-in parameter, which is looked up again on every call. Callers can check
 * HasParameterViewPhase first, because the phase getter and setter throw InvalidOperationException
 * when the view lacks that parameter.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <summary>
/// The view members shared by every view adapter. The view phase is the view's built-in "Phase"
/// parameter; a view without that parameter has no phase.
/// </summary>
[ExcludeFromCodeCoverage]
public class ViewAdapterBase<TRevit>(TRevit instance) : ElementAdapterBase<TRevit>(instance), IView
    where TRevit : View
{
    /// <inheritdoc />
    public IBoundingBoxXYZ CropBox
    {
        // Every read builds a fresh wrapper, so two reads of CropBox never return the same adapter
        // object.
        get => new BoundingBoxXYZAdapter(Instance.CropBox);
        set
        {
            Check.IsNotNull(value);
            Instance.CropBox = value.ToRevit<BoundingBoxXYZ>();
        }
    }

    /// <inheritdoc />
    public IXYZ Origin => new XYZAdapter(Instance.Origin);

    /// <inheritdoc />
    public IBoundingBoxUV Outline => new BoundingBoxUVAdapter(Instance.Outline);

    /// <inheritdoc />
    public IXYZ RightDirection => new XYZAdapter(Instance.RightDirection);

    /// <inheritdoc />
    public int Scale
    {
        get => Instance.Scale;
        set => Instance.Scale = value;
    }

    /// <inheritdoc />
    public IXYZ UpDirection => new XYZAdapter(Instance.UpDirection);

    /// <inheritdoc />
    public IXYZ ViewDirection => new XYZAdapter(Instance.ViewDirection);

    /// <inheritdoc />
    public bool HasParameterViewPhase() => PhaseParameter is not null;

    /// <inheritdoc />
    public IElementId GetParameterViewPhase()
    {
        var parameter = PhaseParameter ?? throw new InvalidOperationException("The view has no phase parameter.");
        return new ElementIdAdapter(parameter.AsElementId());
    }

    /// <inheritdoc />
    public void SetParameterViewPhase(IElementId phaseId)
    {
        Check.IsNotNull(phaseId);
        var parameter = PhaseParameter ?? throw new InvalidOperationException("The view has no phase parameter.");
        // The id adapter is unwrapped to the host ElementId before it is written to the parameter.
        parameter.Set(phaseId.ToRevit<ElementId>());
    }

    /// <summary>
    /// This is a computed property, not a cached field, so each use queries the wrapped view again.
    /// </summary>
    private Parameter? PhaseParameter => Instance.get_Parameter(BuiltInParameter.VIEW_PHASE);
}
