/*
 * Wraps a Revit Material. Color is wrapped anew on every read, and Transparency hides an inherited
 * member of the same name.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public class MaterialAdapter(Material instance) : ElementAdapterBase<Material>(instance), IMaterial
{
    public IColor Color => new ColorAdapter(Instance.Color);

    public new int Transparency => Instance.Transparency;
}
