/*
 * Exposes a configuration section holding the default storage path, an optional list of
 * model-to-storage mappings, read and write session expiry times, and retry settings for metadata
 * contention. Each property reads its value through the ConfigurationSection indexer, keyed by the
 * same text as its ConfigurationProperty attribute, so the two strings must stay identical. The
 * two expiry getters fall back to a nine-hour default when the stored value cannot be parsed or is
 * zero. The retry settings rely on the attribute DefaultValue instead. Reading DefaultStoragePath
 * throws when it is empty, so a blank setting shows up on first use rather than when the file
 * loads.
 */
using System;
using System.Configuration;

namespace Autodesk.Revit.RS.Common.ClientServer.Helper.Configuration
{
    internal class DataStorageServiceConfiguration : ConfigurationSection
    {
        #region Public Properties

        [ConfigurationProperty("DefaultStoragePath", IsRequired = true)]
        public string DefaultStoragePath
        {
            get
            {
                // IsRequired only makes the attribute's presence mandatory at load time; an
                // attribute that is present but empty still loads and is rejected here, with a
                // plain Exception, on every read.
                var value = (String)this["DefaultStoragePath"];
                if (string.IsNullOrEmpty(value))
                    throw new Exception("DefaultStoragePath can not be empty");
                else
                    return value;
            }

            set
            {
                this["DefaultStoragePath"] = value;
            }
        }

        [ConfigurationProperty("ModelToStorageMapEntries", IsRequired = false)]
        public ModelToStorageMapEntriesCollection ModelToStorageMapEntries 
        {
            get
            {
                // No setter is offered; callers change the mappings only through the returned
                // collection object.
                return (ModelToStorageMapEntriesCollection)this["ModelToStorageMapEntries"];
            }
        }

        /// <summary>
        /// ReadSessionExpireTime returns how long a read session will expire.
        /// </summary>
        [ConfigurationProperty("ReadSessionExpireTime", IsRequired = false)]
        public TimeSpan ReadSessionExpireTime
        {
            get
            {
                // TryParse takes the standard TimeSpan text, so "02:30:00" yields two and a half
                // hours. A parse failure and a zero span such as "00:00:00" both give the
                // nine-hour default. A negative span has nonzero ticks and is returned as is.
                var entryTime = default(TimeSpan);
                if (
                    !TimeSpan.TryParse(this["ReadSessionExpireTime"].ToString(), out entryTime)
                        || (entryTime.Ticks == 0)
                )
                    return DefaultReadSessionExpireTime;
                else
                    return entryTime;
            }
        }


        /// <summary>
        /// WriteSessionExpireTime returns how long a write session will expire.
        /// </summary>
        [ConfigurationProperty("WriteSessionExpireTime", IsRequired = false)]
        public TimeSpan WriteSessionExpireTime
        {
            get
            {
                // Same rule as the read session expiry: unparsable or zero text gives
                // DefaultWriteSessionExpireTime, and any other span, negative included, is
                // returned unchanged.
                var entryTime = default(TimeSpan);
                if (
                    !TimeSpan.TryParse(this["WriteSessionExpireTime"].ToString(), out entryTime)
                        || (entryTime.Ticks == 0)
                )
                    return DefaultWriteSessionExpireTime;
                else
                    return entryTime;
            }
        }

        /// <summary>
        /// RetryCountOnContention returns retry count on metadata accessing contention.
        /// </summary>
        [ConfigurationProperty("RetryCountOnContention", IsRequired = false, DefaultValue = (uint)0)]
        public uint RetryCountOnContention
        {
            get
            {
                // The unboxing cast needs the stored value to be a uint; when the attribute is
                // absent the DefaultValue of (uint)0 is returned.
                return (uint)this["RetryCountOnContention"];
            }
        }

        /// <summary>
        /// FirstRetryIntervalOnContention returns minimum retry interval in milliseconds on metadata accessing contention.
        /// </summary>
        [ConfigurationProperty("FirstRetryIntervalOnContention", IsRequired = false, DefaultValue = (uint)100)]
        public uint FirstRetryIntervalOnContention
        {
            get
            {
                // When the attribute is absent this returns 100, the DefaultValue written as a
                // uint so that the unboxing cast matches.
                return (uint)this["FirstRetryIntervalOnContention"];
            }
        }

        /// <summary>
        /// MaxRetryIntervalOnContention returns maximum retry interval in milliseconds on metadata accessing contention.
        /// </summary>
        [ConfigurationProperty("MaxRetryIntervalOnContention", IsRequired = false, DefaultValue = (uint)6400)]
        public uint MaxRetryIntervalOnContention
        {
            get
            {
                // When the attribute is absent this returns 6400; nothing here relates this value
                // to FirstRetryIntervalOnContention.
                return (uint)this["MaxRetryIntervalOnContention"];
            }
        }
        #endregion Public Properties

        #region Private Properties
        /// <summary>
        /// Fallback for ReadSessionExpireTime when the configured span is unparsable or zero: nine
        /// hours, zero minutes, zero seconds.
        /// </summary>
        private static TimeSpan DefaultReadSessionExpireTime = new TimeSpan(9, 0, 0);
        /// <summary>
        /// Fallback for WriteSessionExpireTime under the same conditions, also nine hours.
        /// </summary>
        private static TimeSpan DefaultWriteSessionExpireTime = new TimeSpan(9, 0, 0);
        private static TimeSpan DefaultTransactionExpireTime = new TimeSpan(1, 0, 0);
        #endregion Private Properties
    }
}
