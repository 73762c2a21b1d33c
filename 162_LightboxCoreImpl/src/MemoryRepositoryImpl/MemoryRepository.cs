/*
 * Stores entities in a dictionary keyed by ChangeSet.GetCoreHash and copies them by a JSON round
 * trip on every way in and out. The public Add, Remove and Update methods record each change in
 * the project's current unit of work when one is open, then raise the matching event. InternalAdd,
 * InternalSet and InternalRemove change the dictionary only, with no record and no event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LightboxCore.Repository;
using LightboxCoreImpl.UnitOfWork;
using Newtonsoft.Json;

namespace LightboxCoreImpl.MemoryRepositoryImpl
{
    /// <summary>
    /// A project's entities of one type in memory, by core hash. Entities go in and come out as
    /// copies, so a caller's object can't change the stored one. Changes are recorded in the
    /// project's open unit of work.
    /// </summary>
    public class MemoryRepository<T> : IRepository<T>, IInternalRepoSetup<T> where T : class
    {
        /// <summary>
        /// Entries are keyed by core hash, so two entities with the same hash are one entry, and
        /// adding the second replaces the first.
        /// </summary>
        private readonly Dictionary<string, T> _entities = new Dictionary<string, T>();

        protected string ProjectId { get; }

        public event EventHandler<RepositoryModifiedEventArgs<T>> EntitiesAdded;
        public event EventHandler<RepositoryModifiedEventArgs<T>> EntitiesRemoved;
        public event EventHandler<RepositoryEntityModifiedArgs<T>> EntitiesModified;

        public MemoryRepository(string projectId)
        {
            ProjectId = projectId;
        }

        /// <summary>
        /// Copies by serializing and deserializing with Newtonsoft.Json, so only what the
        /// serializer writes survives the copy.
        /// </summary>
        protected static T Clone(T entity) => entity == null ? null : JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(entity));

        /// <summary>Gives a new entity its id before it is stored (entities with ids only).</summary>
        protected virtual void AssignId(T entity, IEnumerable<T> existing)
        {
        }

        protected IEnumerable<T> Stored => _entities.Values;

        public T Add(T entity)
        {
            if (entity == null)
                return null;
            T copy = Clone(entity);
            // The id is assigned to the copy before the hash is taken, so the key reflects the new
            // id. The caller's object keeps its own id and sees the assigned one only in the
            // returned copy.
            AssignId(copy, _entities.Values);
            string key = ChangeSet.GetCoreHash(copy);
            bool existed = _entities.TryGetValue(key, out T old);
            // An Add whose hash is already stored is recorded and reported as a modification of
            // the old entity, not as an add.
            if (existed)
                UnitOfWork.UnitOfWork.Current(ProjectId)?.GetRepoData<T>().RecordModify(key, old, Clone(copy));
            else
                UnitOfWork.UnitOfWork.Current(ProjectId)?.GetRepoData<T>().RecordAdd(key, Clone(copy));
            _entities[key] = copy;
            if (existed)
                EntitiesModified?.Invoke(this, new RepositoryEntityModifiedArgs<T>(Clone(old), Clone(copy)));
            else
                EntitiesAdded?.Invoke(this, new RepositoryModifiedEventArgs<T>(new List<T> { Clone(copy) }));
            return Clone(copy);
        }

        public void AddRange(IEnumerable<T> entities)
        {
            foreach (T entity in entities.ToList())
                Add(entity);
        }

        public bool Remove(T entity)
        {
            if (entity == null)
                return false;
            // Remove and Update find the entry by the hash of the given entity, so changing a
            // field that goes into the core hash makes them miss and return false.
            string key = ChangeSet.GetCoreHash(entity);
            if (!_entities.TryGetValue(key, out T old))
                return false;
            _entities.Remove(key);
            // The record gets the removed entity itself, while the event gets a copy.
            UnitOfWork.UnitOfWork.Current(ProjectId)?.GetRepoData<T>().RecordRemove(key, old);
            EntitiesRemoved?.Invoke(this, new RepositoryModifiedEventArgs<T>(new List<T> { Clone(old) }));
            return true;
        }

        public void RemoveRange(IEnumerable<T> entities)
        {
            foreach (T entity in entities.ToList())
                Remove(entity);
        }

        public bool Update(T entity)
        {
            if (entity == null)
                return false;
            string key = ChangeSet.GetCoreHash(entity);
            if (!_entities.TryGetValue(key, out T old))
                return false;
            T copy = Clone(entity);
            _entities[key] = copy;
            UnitOfWork.UnitOfWork.Current(ProjectId)?.GetRepoData<T>().RecordModify(key, old, Clone(copy));
            EntitiesModified?.Invoke(this, new RepositoryEntityModifiedArgs<T>(Clone(old), Clone(copy)));
            return true;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Enumeration copies every entity into a list first, so the repository can change while a
        /// caller iterates, and changes to the items don't reach the stored ones.
        /// </summary>
        public IEnumerator<T> GetEnumerator() => _entities.Values.Select(Clone).ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void InternalAdd(T entity)
        {
            if (entity != null)
                _entities[ChangeSet.GetCoreHash(entity)] = Clone(entity);
        }

        public void InternalSet(string key, T entity)
        {
            // The entity is stored under the given key without recomputing its hash.
            _entities[key] = Clone(entity);
        }

        public void InternalRemove(string key)
        {
            _entities.Remove(key);
        }
    }
}
