/*
 * Empty base for typed property values.
 */
namespace Autodesk.ExtendedProperties.Model
{
    public abstract class IPropertyValue
    {
    }
}
