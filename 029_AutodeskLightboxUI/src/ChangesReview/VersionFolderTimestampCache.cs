/*
 * Records a start and an end timestamp for each version folder in two dictionaries. Every read and
 * write takes one shared lock, and a folder with no recorded value reads as
 * DateTimeOffset.MaxValue.
 */
using System;
using System.Collections.Concurrent;

namespace Autodesk.LightboxUI.ChangesReview
{
    internal class VersionFolderTimestampCache
    {
        public void SetStart(string folder, DateTimeOffset dt)
        {
            lock (_dataLock)
            {
                _mapVersionFolder2StartTimestamp[folder] = dt;
            }
        }

        public void SetEnd(string folder, DateTimeOffset dt)
        {
            lock (_dataLock)
            {
                _mapVersionFolder2EndTimestamp[folder] = dt;
            }
        }

        public DateTimeOffset GetStart(string folder)
        {
            DateTimeOffset retVal = DateTimeOffset.MaxValue;
            lock (_dataLock)
            {
                // TryGetValue writes default into retVal on a miss, so MaxValue must be set again.
                // A folder never started reads as the latest possible time.
                if( !_mapVersionFolder2StartTimestamp.TryGetValue(folder, out retVal) )
                {
                    retVal = DateTimeOffset.MaxValue;
                }
            }

            return retVal;
        }

        public DateTimeOffset GetEnd(string folder)
        {
            DateTimeOffset retVal = DateTimeOffset.MaxValue;
            lock (_dataLock)
            {
                // Same miss handling as GetStart: an unrecorded end reads as MaxValue.
                if( !_mapVersionFolder2EndTimestamp.TryGetValue(folder, out retVal) )
                {
                    retVal = DateTimeOffset.MaxValue;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Removing a folder that is not present does nothing; a null folder makes the dictionary
        /// throw.
        /// </summary>
        public void RemoveData(string folder)
        {
            lock (_dataLock)
            {
                _mapVersionFolder2StartTimestamp.Remove(folder);
                _mapVersionFolder2EndTimestamp.Remove(folder);
            }
        }

        public void RemoveAllData()
        {
            lock (_dataLock)
            {
                _mapVersionFolder2StartTimestamp.Clear();
                _mapVersionFolder2EndTimestamp.Clear();
            }
        }

        /// <summary>
        /// One lock guards both maps, so RemoveData and RemoveAllData clear start and end together
        /// and no reader sees one cleared without the other.
        /// </summary>
        private readonly object _dataLock = new object();
        private System.Collections.Generic.Dictionary<string, DateTimeOffset> _mapVersionFolder2StartTimestamp = new System.Collections.Generic.Dictionary<string, DateTimeOffset>();
        private System.Collections.Generic.Dictionary<string, DateTimeOffset> _mapVersionFolder2EndTimestamp = new System.Collections.Generic.Dictionary<string, DateTimeOffset>();
    }
}
