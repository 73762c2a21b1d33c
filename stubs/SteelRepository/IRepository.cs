// Stand-in for the steel host's database repository library: a typed repository of one table.
using System;

namespace ASRepository
{
    public interface IRepository<T> : IDisposable where T : class
    {
        /// <summary>The first row that meets the criterion, or null.</summary>
        T Select(Criteria.ISingleSelectCriteria<T> criterion);
    }
}
