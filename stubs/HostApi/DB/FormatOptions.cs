// Stand-in for the CAD host's data-model API: FormatOptions, how values of a spec are shown.
namespace Autodesk.Revit.DB
{
    public class FormatOptions : APIObject
    {
        private readonly ForgeTypeId m_unitTypeId;

        public FormatOptions(ForgeTypeId unitTypeId) => m_unitTypeId = unitTypeId;

        public ForgeTypeId GetUnitTypeId() => m_unitTypeId;
    }
}
