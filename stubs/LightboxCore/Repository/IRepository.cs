// Stands in for the association engine library: IRepository, a project's store of one kind of entity.
using System.Collections.Generic;

namespace LightboxCore.Repository
{
    public interface IRepository<T> : IEnumerable<T>
    {
        T Add(T entity);
        bool Remove(T entity);
        void RemoveRange(IEnumerable<T> entities);
        bool Update(T entity);
    }
}
