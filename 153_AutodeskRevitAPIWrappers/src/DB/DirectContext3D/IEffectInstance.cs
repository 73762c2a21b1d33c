namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D;

/// <summary>
///     Use the IDrawContext Interface to create Effect instances.
/// </summary>
public interface IEffectInstance : IRevitAdapter
{
    /// <summary>
    ///     Checks whether object has valid data.
    /// </summary>
    bool IsValid();
}
