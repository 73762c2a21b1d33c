/*
 * Three levels (public, vendor and application), valued 0 to 2, that ISchemaBuilder takes for read
 * and write access.
 */
namespace Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage
{
    public enum AccessLevel
    {
        Public = 0,

        Vendor = 1,

        Application = 2,
    }
}
