// Stand-in for the CAD host's data-model API: UnitConversionOptions.
namespace Autodesk.Revit.DB.Geolocation.Services
{
    public class UnitConversionOptions
    {
    }
}
