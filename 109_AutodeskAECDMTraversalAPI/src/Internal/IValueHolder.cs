/*
 * Wraps one value behind a covariant read-only interface, which PrimitiveSingle casts to read the
 * value as a requested type.
 */
namespace Autodesk.AECDM.TraversalAPI.Internal
{
    internal interface IValueHolder<out T>
    {
        T Get();
    }

    internal class ValueHolder<T> : IValueHolder<T>
    {
        private T _value;
        public ValueHolder(T value) 
        {
            _value = value;
        }
        public T Get()
        {
            return _value;
        }
    }
}
