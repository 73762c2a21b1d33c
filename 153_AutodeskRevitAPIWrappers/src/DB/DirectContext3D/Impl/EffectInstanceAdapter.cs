using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D.Impl;

/// <inheritdoc cref="IEffectInstance" />
[ExcludeFromCodeCoverage]
public class EffectInstanceAdapter(EffectInstance instance) : RevitAdapter<EffectInstance>(instance), IEffectInstance
{
    /// <inheritdoc />
    public bool IsValid() => Instance.IsValid();
}
