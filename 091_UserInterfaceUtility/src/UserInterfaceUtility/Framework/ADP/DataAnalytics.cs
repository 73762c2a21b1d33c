using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using UserInterfaceUtility.Framework.Debugging;

namespace UserInterfaceUtility.Framework.ADP
{
    /// <summary>
    /// The base class for all implementing analytical data collectors, which collects analytical data in an singleton way.
    /// </summary>
    /// <typeparam name="T">The actual type of the DataAnalytics class</typeparam>
    public abstract class DataAnalytics<T>
    {
        /// <summary>
        /// Created lazily on first access through the public parameterless constructor of T; Lazy
        /// makes the creation thread-safe.
        /// </summary>
        private static readonly Lazy<T> instance = new Lazy<T>(() => (T)System.Activator.CreateInstance(typeof(T)));

        /// <summary>
        /// The static singleton instance.
        /// </summary>
        public static T Instance { get { return instance.Value; } }

        /// <summary>
        /// The required <paramref name="ControlledApplication"/>. It provides API to send ADP datasets.
        /// </summary>
        protected ControlledApplication Application { get; private set; }

        ///<summary>
        ///The add-in ID. It's only for debugging purposes which links the analytical datasets with corresponding add-in in the journal file 
        ///</summary>
        private AddInId addInId;

        /// <summary>
        /// The ComponentName of the dataset. Suggest to use the namespace of the derived class.
        /// </summary>
        protected abstract string ComponentName { get; }

        /// <summary>
        /// The ComponentType of the dataset. Suggest to use the assembly name of the derived class.
        /// </summary>
        protected abstract string ComponentType { get; }

        /// <summary>
        /// Set the two required properties hence the DataAnalytics object can function properly.
        /// </summary>
        /// <param name="application">a <paramref name="UIApplication"/> object</param>
        public void SetApplication(UIControlledApplication application)
        {
            // Both values are required; collectData silently does nothing until this has been
            // called.
            addInId = application.ActiveAddInId;
            Application = application.ControlledApplication;
        }

        /// <summary>
        /// Collect the analytical data and send them to the ADP manager
        /// </summary>
        /// <param name="dataset">a dataset contains the data entries to be collected</param>
        /// <param name="duration">Optional, Indicates the time the group of scope pertains to. Currently used only for past commands having executed, there it holds the relevant execution time.</param>
        protected void collectData(IDictionary<string, string> dataset, long duration = 0)
        {
            // This check could also be applied in LogCommandExec instead, while some child class may call this function directly.
            if (Application == null || addInId == null || dataset == null)
            {
                // Nothing is sent or logged when setup is incomplete or no dataset is given.
                return;
            }

            try
            {
                // Duration is only meaningful for command timings and defaults to 0.
                var adpData = new Core(null) { Duration = duration, Scope = Core.ScopeEnum.Component, Type = Core.TypeEnum.UsageData };
                var component = adpData.Facet<Component>();
                component.ComponentName = ComponentName; // identitfy the class name
                component.ComponentType = ComponentType; // identify the assembly name
                foreach (var data in dataset)
                {
                    // Keys that repeat within a dataset cannot occur, since they come from a
                    // dictionary.
                    component.SetComponentAttribute(data.Key, data.Value);
                }
                Application.SendAdpData(addInId, adpData);
            }
            catch (InvalidObjectException)
            {
                // The client machine could be offline. See RVTMOS-240 
            }
            catch (Exception ex)
            {
                // Other failures are written to the journal instead of being thrown to the caller.
                Application.WriteJournalComment($"Collect ADP analytical data failed: {ex.Message}", true);
            }
        }

        /// <summary>
        /// Collect the analytical data and send them to the ADP manager
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="value">Value</param>
        /// <param name="duration">Optional, Indicates the time the group of scope pertains to. Currently used only for past commands having executed, there it holds the relevant execution time.</param>
        protected void collectData(string key, string value, long duration = 0)
        {
            // Wraps a single key and value so both overloads share the same checks and sending.
            Dictionary<string, string> dataset = new Dictionary<string, string> { { key, value } };
            collectData(dataset, duration);
        }
    }
}
