/*
 * Exposes the data storage service settings read from the application configuration file: session
 * expiry times, contention retry values and model-to-storage map entries. Every public member
 * reads through the private ServiceConfig property, which loads the section on first use and
 * reuses it after that.
 */
using System;
using System.Configuration;
using System.Linq;
using Autodesk.Revit.RS.Common.ClientServer.Helper.Configuration;

namespace Autodesk.Revit.RS.Common.ClientServer.Helper.Settings
{
   public class DataStorageServiceSettings : IDataStorageServiceSettings
    {
        /// <summary>
        /// Data storage service configuration
        /// </summary>
        private DataStorageServiceConfiguration m_serviceConfig = null;
        private DataStorageServiceConfiguration ServiceConfig
        {
            get
            {
                // After the first successful load, the cached section is returned, so later edits
                // to the config file are not seen by this instance.
                if (null == m_serviceConfig)
                {
                    const string sectionName = "DataStorageServiceConfiguration";
                    // RefreshSection makes the next GetSection reread the section from disk.
                    ConfigurationManager.RefreshSection(sectionName);
                    m_serviceConfig = (DataStorageServiceConfiguration)ConfigurationManager.GetSection(sectionName);
                    // A missing section leaves the field null, so every getter throws here and the
                    // next access tries the load again.
                    if (m_serviceConfig == null)
                    {
                        throw new ConfigurationErrorsException(sectionName + " section not found in application config file");
                    }
                }
                return m_serviceConfig;
            }
        }

        public System.Collections.Generic.IEnumerable<ModelToStorageMapEntryElement> ModelToStorageMapEntries
        {
            get
            {
                // Cast is needed because the configuration collection is not generic. It is lazy,
                // so elements are cast as the caller enumerates them.
                return ServiceConfig.ModelToStorageMapEntries.Cast<ModelToStorageMapEntryElement>();
            }
        }

        public TimeSpan GetReadSessionExpireTime()
        {
            return ServiceConfig.ReadSessionExpireTime;
        }

        public TimeSpan GetWriteSessionExpireTime()
        {
            return ServiceConfig.WriteSessionExpireTime;
        }

        public uint GetRetryCountOnContention()
        {
            return ServiceConfig.RetryCountOnContention;
        }

        public uint GetFirstRetryIntervalOnContention()
        {
            return ServiceConfig.FirstRetryIntervalOnContention;
        }

        public uint GetMaxRetryIntervalOnContention()
        {
            return ServiceConfig.MaxRetryIntervalOnContention;
        }
    }
}
