using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>The defaults new steel objects are made with: the default beam material, by its steel key.</summary>
  internal class DefaultFilerProvider : Materials.DefaultsProvider
  {
    internal DefaultFilerProvider(Document doc) : base(doc)
    {
    }

    public ElementId DefaultMaterialId => GetDefaultMaterialId(GeomObjectType.BEAM);

    /// <summary>The steel key of the default material (its registered key, else its name).</summary>
    public string DefaultMaterial
    {
      get
      {
        ElementId id = DefaultMaterialId;
        return SteelElementProperties.GetExternalMaterial(_doc, id) ?? _doc?.GetElement(id)?.Name ?? "";
      }
    }
  }
}
