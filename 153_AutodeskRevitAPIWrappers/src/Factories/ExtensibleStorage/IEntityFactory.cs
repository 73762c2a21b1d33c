/*
 * Creates an extensible storage entity from a given schema wrapper.
 */
using Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage;

namespace Autodesk.Revit.API.Wrappers.Factories.ExtensibleStorage
{
    public interface IEntityFactory
    {
        IEntity Create(ISchema schema);
    }
}
