/*
 * Exposes the data storage service's configured values. These are the model-to-storage map
 * entries, the read and write session lifetimes, and a retry count with first and maximum retry
 * intervals for contention.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.RS.Common.ClientServer.Helper.Configuration;

namespace Autodesk.Revit.RS.Common.ClientServer.Helper.Settings
{
    /// <summary>
    /// The data storage service's settings from the application's configuration file.
    /// </summary>
    public interface IDataStorageServiceSettings
    {
        IEnumerable<ModelToStorageMapEntryElement> ModelToStorageMapEntries { get; }

        TimeSpan GetReadSessionExpireTime();

        TimeSpan GetWriteSessionExpireTime();

        uint GetRetryCountOnContention();

        uint GetFirstRetryIntervalOnContention();

        uint GetMaxRetryIntervalOnContention();
    }
}
