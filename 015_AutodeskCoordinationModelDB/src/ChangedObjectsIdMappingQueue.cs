/*
 * Carries object id mappings for one data source, for a current and a previous version, between
 * threads through a FIFO queue guarded by a lock. Producers call Enqueue and consumers poll
 * Dequeue, which returns false instead of blocking when the queue is empty.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.CoordinationModelDB
{
    public struct ChangedObjectsIdMapping
    {
        /// <summary>
        /// The dictionaries are stored by reference and not copied, so later changes by the caller
        /// show through every queued copy of the struct.
        /// </summary>
        public ChangedObjectsIdMapping(string datasrc, Dictionary<string, UInt64> idMapCurVer, string prevVer, Dictionary<string, UInt64> idMapPrevVer)
        {
            DataSource = datasrc;
            PrevVersion = prevVer;
            IdMapCurVer = idMapCurVer;
            IdMapPrevVer = idMapPrevVer;
        }

        public string DataSource { get; private set; }

        public string PrevVersion { get; private set; }

        public Dictionary<string, UInt64> IdMapCurVer { get; private set; }

        public Dictionary<string, UInt64> IdMapPrevVer { get; private set; }

    }

    public class ChangedObjectsIdMappingQueue
    {
        private readonly object _dataLock = new object();
        Queue<ChangedObjectsIdMapping> _queue = new Queue<ChangedObjectsIdMapping>();

        public void Enqueue(ChangedObjectsIdMapping chObjIdMap)
        {
            lock (_dataLock)
            {
                _queue.Enqueue(chObjIdMap);
            }
        }

        public bool Dequeue(out ChangedObjectsIdMapping chObjIdMap)
        {
            bool retVal = false;
            lock (_dataLock)
            {
                // On an empty queue TryDequeue returns false and sets the out value to default,
                // leaving all four properties null.
                retVal = _queue.TryDequeue(out chObjIdMap);
            }
            return retVal;
        }
    }
}
