// Stand-in for the CAD host's data-model API: NumberingParameterType, where a numbering parameter's value comes from.
namespace Autodesk.Revit.DB
{
    public enum NumberingParameterType
    {
        Native,
        Analytical,
        FromRoom,
        ToRoom,
        Room,
        MemberForces,
        Physical,
        StructuralSection,
        StructuralMaterial,
        Custom,
        CustomParameter
    }
}
