/*
 * Wraps a Revit TemporaryGraphicsManager. Each call rejects null arguments, unwraps the control
 * data and ids to their Revit types, and forwards the call.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public class TemporaryGraphicsManagerAdapter(TemporaryGraphicsManager instance) : RevitAdapter<TemporaryGraphicsManager>(instance), ITemporaryGraphicsManager
{
    public int AddControl(IInCanvasControlData data, IElementId ownerViewId)
    {
        Check.IsNotNull(data);
        Check.IsNotNull(ownerViewId);

        // The int Revit returns is passed back unchanged; RemoveControl and UpdateControl take an
        // index of this kind.
        return Instance.AddControl(data.ToRevit<InCanvasControlData>(), ownerViewId.ToRevit<ElementId>());
    }

    public void RemoveControl(int index) => Instance.RemoveControl(index);

    public void UpdateControl(int index, IInCanvasControlData data)
    {
        Check.IsNotNull(data);

        Instance.UpdateControl(index, data.ToRevit<InCanvasControlData>());
    }
}
