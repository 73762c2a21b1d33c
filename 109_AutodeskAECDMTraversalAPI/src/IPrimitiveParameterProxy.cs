/*
 * Lets a caller supply a parameter in a requested type and report whether it is empty.
 */
namespace Autodesk.AECDM.TraversalAPI
{
    public interface IPrimitiveParameterProxy
    {
        T AsValue<T>();
    }

    public interface INullableParameter
    {
        bool HasValue();
    }
}
