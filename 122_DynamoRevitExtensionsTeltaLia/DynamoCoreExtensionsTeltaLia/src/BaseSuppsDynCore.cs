namespace DynamoCoreExtensionsTeltaLia
{
    /// <summary>The base of the helper wrappers: the wrapped item.</summary>
    public abstract class BaseSuppsDynCore<T>
    {
        protected BaseSuppsDynCore(T item)
        {
            Item = item;
        }

        public T Item { get; }
    }
}
