using Autodesk.Revit.DB;

namespace DynamoRevitExtensionsTeltaLia.RvtExt
{
    /// <summary>Shortcuts to a host element's data.</summary>
    public static class ElementRvtExt
    {
        /// <summary>The element's structural material: its own, else its type's; invalid when neither has one.</summary>
        public static ElementId GetMaterialId(this Element element)
        {
            var parameter = element?.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM)
                ?? element?.Document?.GetElement(element.GetTypeId())?.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM);
            return parameter?.AsElementId() ?? ElementId.InvalidElementId;
        }
    }
}
