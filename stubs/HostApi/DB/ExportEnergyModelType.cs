// Stand-in for the CAD host's data-model API: ExportEnergyModelType, which energy model a gbXML export writes.
namespace Autodesk.Revit.DB
{
    public enum ExportEnergyModelType
    {
        BuildingElement,
        SimpleMassModel
    }
}
