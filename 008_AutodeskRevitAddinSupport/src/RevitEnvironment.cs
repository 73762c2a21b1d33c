/*
 * Lists the two environments the add-in can target, staging and production.
 */
namespace Autodesk.Revit.Addin.Support
{
    public enum RevitEnvironment
    {
        Staging,

        Production
    }
}
