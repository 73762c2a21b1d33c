namespace LightboxCoreImpl.UnitOfWork
{
    /// <summary>
    /// An entity before and after a modification.
    /// </summary>
    public class OldNew<T>
    {
        public T Old { get; set; }
        public T New { get; set; }
    }
}
