namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.DirectContext3D.VertexPositionNormalColored" />
/// </summary>
public interface IVertexPositionNormalColored : IRevitAdapter
{
}
