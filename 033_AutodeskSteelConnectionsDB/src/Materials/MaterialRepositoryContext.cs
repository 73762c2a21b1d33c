/*
 * Holds one process-wide manager that hands out the Material repository. After BuildRepository,
 * GetRepository returns that same adapter, with its material cache, until DistroyRepository clears
 * it. Without a built adapter, each call creates a fresh adapter with an empty cache. Requests for
 * any other type assert and return null.
 */
using ASRepository;
using ASRepository.Criteria;
using System.Collections.Generic;

namespace Autodesk.SteelConnectionsDB.Materials
{
    using ASDataObjects.AstorBase;
    internal class MaterialRepositoryContext : IDatabaseContextManager
    {
        #region "Singleton for context management"
        static MaterialRepositoryContext instance;
        private MaterialRepositoryAdapter _materialRepository;
        MaterialRepositoryContext()
        {
        }
        public static MaterialRepositoryContext Instance
        {
            get
            {
                // The instance is created on first access and reused after that.
                if (instance == null)
                {
                    instance = new MaterialRepositoryContext();
                }
                return instance;
            }
        }
#endregion
        public IRepositoryContext GetContext<T>(Dictionary<string, string> contextParams) where T : class
        {
            return null;
        }

        public IRepository<T> GetRepository<T>() 
            where T : class
        {
            IRepository<T> ret = null;
            if (typeof(T) == typeof(Material))
            {
                if (null != _materialRepository)
                {
                    ret = _materialRepository as IRepository<T>; 
                }
                else
                {
                    ret = new MaterialRepositoryAdapter() as IRepository<T>;
                }
            }
            else SCAssert.Assert(false, "who wants me and for what?");
            return ret;
        }

        /// <summary>
        /// Replacing the adapter also discards the previous adapter's cached materials.
        /// </summary>
        public void BuildRepository()
        {
            _materialRepository = new MaterialRepositoryAdapter();
        }

        /// <summary>
        /// After this, GetRepository returns a new adapter on each call until BuildRepository runs
        /// again.
        /// </summary>
        public void DistroyRepository()
        {
            _materialRepository = null;
        }

        public IDatabase GetDatabase()
        {
            SCAssert.Assert(false, "");
            return null;
        }
    }
}
