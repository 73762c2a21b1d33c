namespace LightboxCoreImpl.MemoryRepositoryImpl
{
    /// <summary>
    /// Fills and changes a memory repository without recording the change in a unit of work (loading
    /// stored data, undo and redo).
    /// </summary>
    public interface IInternalRepoSetup<T>
    {
        void InternalAdd(T entity);
        void InternalSet(string key, T entity);
        void InternalRemove(string key);
    }
}
