// Stands in for the association engine library: RepositoryEntityModifiedArgs, an entity of a repository changed (old and new value).
using System;

namespace LightboxCore.Repository
{
    public class RepositoryEntityModifiedArgs<T> : EventArgs
    {
        public RepositoryEntityModifiedArgs(T oldEntity, T newEntity)
        {
            OldEntity = oldEntity;
            NewEntity = newEntity;
        }

        public T OldEntity { get; }
        public T NewEntity { get; }
    }
}
