/*
 * Empty base for object filter kinds.
 */
namespace Autodesk.ExtendedProperties.Model
{
    public abstract class IObjectFilter
    {
    }
}
