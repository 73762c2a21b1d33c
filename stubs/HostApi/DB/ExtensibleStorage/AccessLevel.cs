// Stand-in for the CAD host's extensible storage: AccessLevel.
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum AccessLevel
    {
        Public,
        Vendor,
        Application
    }
}
