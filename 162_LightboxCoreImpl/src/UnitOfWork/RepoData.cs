/*
 * Keeps, for each core-hash key, the net effect of a run of adds, removes and modifies on one
 * entity type. Each Record method folds the new event into whichever map already holds the key, so
 * a key stays in at most one map. ChangeSet applies the data by removing the EntsRemoved keys and
 * then setting the EntsAdded values and the New side of EntsModified. Copy(true) builds the
 * inverse that undo applies.
 */
using System.Collections.Generic;

namespace LightboxCoreImpl.UnitOfWork
{
    /// <summary>
    /// Entities of one type added, removed and modified in a change set, by their core hash. A key is
    /// in at most one of the three maps.
    /// </summary>
    public class RepoData<T>
    {
        public Dictionary<string, T> EntsAdded { get; } = new Dictionary<string, T>();
        public Dictionary<string, T> EntsRemoved { get; } = new Dictionary<string, T>();
        public Dictionary<string, OldNew<T>> EntsModified { get; } = new Dictionary<string, OldNew<T>>();

        public bool Any()
        {
            return EntsAdded.Count > 0 || EntsRemoved.Count > 0 || EntsModified.Count > 0;
        }

        /// <summary>
        /// A key removed earlier in the same set and added again becomes a modification from the
        /// removed entity to the new one. An add after a modify only replaces New.
        /// </summary>
        internal void RecordAdd(string key, T entity)
        {
            if (EntsRemoved.TryGetValue(key, out T removed))
            {
                EntsRemoved.Remove(key);
                EntsModified[key] = new OldNew<T> { Old = removed, New = entity };
            }
            else if (EntsModified.TryGetValue(key, out OldNew<T> mod))
                mod.New = entity;
            else
                EntsAdded[key] = entity;
        }

        internal void RecordRemove(string key, T entity)
        {
            // A key added within this set simply vanishes, because the net effect is no change.
            if (EntsAdded.Remove(key))
                return;
            if (EntsModified.TryGetValue(key, out OldNew<T> mod))
            {
                EntsModified.Remove(key);
                // mod.Old is stored instead of entity, so undo restores the state from before the
                // set, not the state after its first modification.
                EntsRemoved[key] = mod.Old;
            }
            else
                EntsRemoved[key] = entity;
        }

        /// <summary>
        /// A key added in this set stays an add with the newer value. Repeated modifications keep
        /// the earliest Old: A→B and then B→C records Old A, New C.
        /// </summary>
        internal void RecordModify(string key, T oldEntity, T newEntity)
        {
            if (EntsAdded.ContainsKey(key))
                EntsAdded[key] = newEntity;
            else if (EntsModified.TryGetValue(key, out OldNew<T> mod))
                mod.New = newEntity;
            else
                EntsModified[key] = new OldNew<T> { Old = oldEntity, New = newEntity };
        }

        /// <summary>
        /// With inverse true, adds and removals trade maps and each pair swaps Old and New. In both
        /// modes every OldNew pair is a new object, so changing a copy's pairs leaves this set's
        /// pairs as they were.
        /// </summary>
        internal RepoData<T> Copy(bool inverse)
        {
            var copy = new RepoData<T>();
            foreach (var p in EntsAdded)
                (inverse ? copy.EntsRemoved : copy.EntsAdded)[p.Key] = p.Value;
            foreach (var p in EntsRemoved)
                (inverse ? copy.EntsAdded : copy.EntsRemoved)[p.Key] = p.Value;
            foreach (var p in EntsModified)
                copy.EntsModified[p.Key] = inverse ? new OldNew<T> { Old = p.Value.New, New = p.Value.Old } : new OldNew<T> { Old = p.Value.Old, New = p.Value.New };
            return copy;
        }
    }
}
