/*
 * Wraps a type identifier string and compares two identifiers with NameEquals.
 */
namespace Autodesk.Revit.API.Wrappers.DB.Impl
{
    public interface IForgeTypeId : IRevitAdapter
    {
        string TypeId
        {
            get;
        }
        bool NameEquals(IForgeTypeId other);
    }
}
