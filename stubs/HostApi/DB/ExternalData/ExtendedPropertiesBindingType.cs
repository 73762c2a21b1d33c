// Stand-in for the CAD host's data-model API: ExtendedPropertiesBindingType.
namespace Autodesk.Revit.DB.ExternalData
{
    public enum ExtendedPropertiesBindingType
    {
        Instance,
        Type
    }
}
