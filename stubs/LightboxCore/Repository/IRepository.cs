// Stands in for the association engine library: IRepository, a project's store of one kind of entity, with events for its changes.
using System;
using System.Collections.Generic;

namespace LightboxCore.Repository
{
    public interface IRepository<T> : IEnumerable<T>, IDisposable
    {
        event EventHandler<RepositoryModifiedEventArgs<T>> EntitiesAdded;
        event EventHandler<RepositoryModifiedEventArgs<T>> EntitiesRemoved;
        event EventHandler<RepositoryEntityModifiedArgs<T>> EntitiesModified;

        T Add(T entity);
        void AddRange(IEnumerable<T> entities);
        bool Remove(T entity);
        void RemoveRange(IEnumerable<T> entities);
        bool Update(T entity);
    }
}
