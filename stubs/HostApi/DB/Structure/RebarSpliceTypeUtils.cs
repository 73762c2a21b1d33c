// Stand-in for the CAD host's data-model API: RebarSpliceTypeUtils, the settings of splice types.
namespace Autodesk.Revit.DB.Structure
{
    public static class RebarSpliceTypeUtils
    {
        /// <summary>The splice type's shift option, from its RELBAR_SPLICE_TYPE_SHIFT_SIDE parameter (none when it has none).</summary>
        public static RebarSpliceShiftOption GetShiftOption(Document document, ElementId spliceTypeId) =>
            document.GetElement(spliceTypeId)?.get_Parameter(BuiltInParameter.RELBAR_SPLICE_TYPE_SHIFT_SIDE)?.AsInteger() is int shift
                ? (RebarSpliceShiftOption)shift : RebarSpliceShiftOption.NoShift;
    }
}
