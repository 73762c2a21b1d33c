using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;

namespace Autodesk.SteelConnectionsDB.Materials
{
  /// <summary>
  /// The document's materials that steel objects use: the default one of each kind of object (a metal material, else
  /// the first material), kept until the material is removed from the document.
  /// </summary>
  internal class DefaultsProvider
  {
    protected readonly Document _doc;
    private readonly Dictionary<GeomObjectType, ElementId> _defaults = new Dictionary<GeomObjectType, ElementId>();

    internal DefaultsProvider(Document doc)
    {
      _doc = doc;
    }

    public IList<ElementId> GetAllRevitMaterialIds() =>
      _doc == null ? new List<ElementId>() : new FilteredElementCollector(_doc).OfClass(typeof(Material)).ToElementIds().ToList();

    public ElementId GetDefaultMaterialId(GeomObjectType type)
    {
      if (_defaults.TryGetValue(type, out ElementId id))
        return id;
      var materials = GetAllRevitMaterialIds().Select(m => _doc.GetElement(m) as Material).Where(m => m != null).ToList();
      Material metal = materials.FirstOrDefault(m =>
        (_doc.GetElement(m.StructuralAssetId) as PropertySetElement)?.GetStructuralAsset()?.StructuralAssetClass == StructuralAssetClass.Metal);
      id = (metal ?? materials.FirstOrDefault())?.Id ?? ElementId.InvalidElementId;
      if (id != ElementId.InvalidElementId)
        _defaults[type] = id;
      return id;
    }

    public void RemoveMaterialFromCache(ElementId materialId)
    {
      foreach (var type in _defaults.Where(kv => kv.Value == materialId).Select(kv => kv.Key).ToList())
        _defaults.Remove(type);
    }
  }
}
