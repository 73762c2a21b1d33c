using System;
using System.Collections.Generic;
using System.Linq;
using LightboxCore.Model;
using LightboxCoreImpl.MemoryRepositoryImpl;

namespace LightboxCoreImpl.UnitOfWork
{
    /// <summary>
    /// The changes made to a project's repositories in one unit of work, by entity type. It can be
    /// reverted in memory (undo), applied again (redo) and inverted.
    /// </summary>
    public class ChangeSet
    {
        private interface IRepoChanges
        {
            bool Any();
            IRepoChanges Copy(bool inverse);
            void Apply(string projectId, bool undo);
        }

        private class RepoChanges<T> : IRepoChanges
        {
            public RepoData<T> Data = new RepoData<T>();

            public bool Any() => Data.Any();

            public IRepoChanges Copy(bool inverse) => new RepoChanges<T> { Data = Data.Copy(inverse) };

            public void Apply(string projectId, bool undo)
            {
                var repo = LightboxCore.Engine.GetRepository<T>(projectId) as IInternalRepoSetup<T>;
                if (repo == null)
                    return;
                var data = undo ? Data.Copy(true) : Data;
                foreach (var p in data.EntsRemoved)
                    repo.InternalRemove(p.Key);
                foreach (var p in data.EntsAdded)
                    repo.InternalSet(p.Key, p.Value);
                foreach (var p in data.EntsModified)
                    repo.InternalSet(p.Key, p.Value.New);
            }
        }

        private readonly Dictionary<Type, IRepoChanges> _changes = new Dictionary<Type, IRepoChanges>();

        public string ProjectId { get; }

        public ChangeSet(string projectId)
        {
            ProjectId = projectId;
        }

        public ChangeSet(ChangeSet other) : this(other, false)
        {
        }

        private ChangeSet(ChangeSet other, bool inverse)
        {
            ProjectId = other.ProjectId;
            foreach (var p in other._changes)
                _changes[p.Key] = p.Value.Copy(inverse);
        }

        public RepoData<T> GetRepoData<T>()
        {
            if (!_changes.TryGetValue(typeof(T), out IRepoChanges changes))
                _changes[typeof(T)] = changes = new RepoChanges<T>();
            return ((RepoChanges<T>)changes).Data;
        }

        public bool Any() => _changes.Values.Any(c => c.Any());

        /// <summary>Adds become removals and the other way round; modifications swap old and new.</summary>
        public ChangeSet GetInverse() => new ChangeSet(this, true);

        /// <summary>Applies the changes to the project's repositories in memory (redo).</summary>
        public void ApplyChanges()
        {
            foreach (var c in _changes.Values)
                c.Apply(ProjectId, false);
        }

        /// <summary>Reverts the changes in the project's repositories in memory (undo).</summary>
        public void UndoChanges()
        {
            foreach (var c in _changes.Values)
                c.Apply(ProjectId, true);
        }

        /// <summary>
        /// The key an entity is stored under: its id for references, groups and rule sets, its ends
        /// for associations, its reference and element for changes.
        /// </summary>
        public static string GetCoreHash(object entity)
        {
            switch (entity)
            {
                case Association a: return $"A|{a.LocalId}|{a.ReferenceId}|{a.ExternalId}";
                case Reference r: return "R|" + r.Id;
                case ElementsGroup g: return "G|" + g.Id;
                case RulesSet s: return "S|" + s.Id;
                case ChangeInfo c: return $"C|{c.ReferenceId}|{c.ExternalId}";
                default: return entity?.GetHashCode().ToString();
            }
        }
    }
}
