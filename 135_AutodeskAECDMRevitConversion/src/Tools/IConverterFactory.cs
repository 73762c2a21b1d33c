using Autodesk.AECDM.RevitConversion;

namespace Autodesk.AECDM.Revit.Conversion.Tools
{
    /// <summary>
    /// Creates the converter registered for a component type id.
    /// </summary>
    public interface IConverterFactory
    {
        IConverter CreateConverter(string forgeTypeId, AECDMContext context);
    }
}
