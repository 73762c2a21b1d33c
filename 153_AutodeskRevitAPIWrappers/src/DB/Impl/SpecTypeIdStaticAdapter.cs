/*
 * Exposes Revit's static SpecTypeId.Length through an instance interface, wrapping it anew per
 * read.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public class SpecTypeIdStaticAdapter : ISpecTypeIdStatic
{
    public IForgeTypeId Length => new ForgeTypeIdAdapter(SpecTypeId.Length);
}
