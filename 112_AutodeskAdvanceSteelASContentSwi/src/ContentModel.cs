/*
 * Reads and stores the settings of the content switch window. These are the contents listed as
 * subkeys under the machine registry's content key, the selected content ID, and whether the
 * window is hidden at startup. InitContentManagerData fills the collection and fields directly, so
 * it raises no change notifications and has to run before the window binds to the model. After
 * that, the bound properties raise PropertyChanged, and selecting a different content also sets
 * the process environment variable ContentChanged. WriteSettingsInRegistry saves both settings to
 * the current user's hive. Every registry path is built from a product root that is read by
 * reflection from the host application, and that root is empty if the lookup fails.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Microsoft.Win32;
using System.Reflection;
using System.Resources;

namespace Autodesk.AdvanceSteel.ASContentSwitch
{
    // Content descriptor class
    public class ContentClass
    {
        public string ContentID { get; set; }
        /// <summary>
        /// Localized title looked up by ContentID in the resources, or the ContentID itself when no
        /// resource matches.
        /// </summary>
        public string ContentName { get; set; }
    }

    //
    // Model for ContentSwitch window
    // Manages the settings for the window and stores them using DataBinding within the window
    //
    public class ContentModel : INotifyPropertyChanged
    {
        // Constants needed to access registry for the content switch
        private enum RegistryTarget
        {
            /// <summary>
            /// Chooses the hive in getRegistryKeyValue: kMachine reads LocalMachine and any other
            /// value reads CurrentUser.
            /// </summary>
            kMachine = 0,
            kUser = 1
        }
        /// <summary>
        /// These are names of HostApplicationServices properties read by reflection, not registry
        /// paths; the values of those properties are the product root key paths.
        /// </summary>
        private const string MACHINE_PRODUCT_ROOT = "MachineRegistryProductRootKey";
        private const string USER_PRODUCT_ROOT = "UserRegistryProductRootKey";

        /// <summary>
        /// Relative to the product root; it holds one subkey per content plus the Current and
        /// DoNotShowOnStartup values.
        /// </summary>
        private const string CONTENT_KEY = "ProductSpecific\\Content";
        /// <summary>
        /// Also used as the name of the static property that returns the active
        /// HostApplicationServices instance in getRegistryProductWithLocaleRoot.
        /// </summary>
        private const string CURRENT_CONTENT_KEY = "Current";
        private const string DO_NOT_SHOW_ON_STARTUP = "DoNotShowOnStartup";

        // Resource manager used for the title of content displayed in the content switch window
        public static ResourceManager m_ResManager = new ResourceManager("Autodesk.AdvanceSteel.ASContentSwitch.MainResources", System.Reflection.Assembly.GetExecutingAssembly());

        // Collection of configured contents (manufacturers)
        ObservableCollection<ContentClass> m_contentCollection;
        public ObservableCollection<ContentClass> ContentCollection
        {
            // Returns the live collection, so entries added later by InitContentManagerData reach
            // bound controls through the collection's own notifications.
            get { return this.m_contentCollection; }
        }

        // Content model constructor - Initialize the collection of available contents
        public ContentModel()
        {
            this.m_contentCollection = new ObservableCollection<ContentClass>();
            
            // Initialize local data with defaults for not showing it up and no selected content
            this.m_bDontShowOnStartUp = true;
            // These defaults stay in effect when the registry holds no values: window hidden at
            // startup and no content selected.
            this.m_strCurrentContent = string.Empty;

            // Resource manager to ignore case
            ContentModel.m_ResManager.IgnoreCase = true;
        }

        #region Property changes

        // Make sure the form is updated after settings changes
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Callers pass the name explicitly; if it were omitted, the CallerMemberName default would
        /// supply the calling member's name.
        /// </summary>
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] String propertyName = "")
        {
            // Copying the delegate first keeps the null check and the call on the same handler
            // list even if a subscriber detaches in between.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        // Model for ContentSwitch - DontShowOnStartUp property CheckBox bind at startup
        private bool m_bDontShowOnStartUp;
        public bool DoNotShowOnStartUp
        {
            get { return m_bDontShowOnStartUp; }
            set
            {
                // Assigning the value already held does nothing, so no notification is raised.
                if (value != m_bDontShowOnStartUp)
                {
                    m_bDontShowOnStartUp = value;
                    NotifyPropertyChanged("DoNotShowOnStartUp");
                }
            }
        }

        // Model for ContentSwitch - Current Content property  
        private string m_strCurrentContent;
        public string CurrentContent
        {
            get { return this.m_strCurrentContent; }
            set
            {
                // Equal strings skip everything, so rebinding the same selection never marks the
                // content as changed.
                if (value != this.m_strCurrentContent)
                {
                    this.m_strCurrentContent = value;
                    NotifyPropertyChanged("CurrentContent");

                    // Signal to the rest of A S that the content has changed, environment variable is reset during the application close
                    System.Environment.SetEnvironmentVariable("ContentChanged", "true");
                }
            }
        }

        #endregion

        #region Registry actions

        // Retrieve contents and settings from registry
        public void InitContentManagerData()
        {
            //retrieve available contents
            string strMachineContentRootKey = getRegistryProductWithLocaleRoot(MACHINE_PRODUCT_ROOT) + "\\" + CONTENT_KEY;
            // If the product root came back empty, the path reduces to \ProductSpecific\Content.
            try
            {
                // A missing key leaves the collection empty; any exception, including one from the
                // resource lookup, is swallowed and keeps the entries already added.
                RegistryKey machineRootKey = Registry.LocalMachine.OpenSubKey(strMachineContentRootKey);
                if (machineRootKey != null)
                {
                    string[] contentModels = machineRootKey.GetSubKeyNames();
                    // The names are already copied into the array, so the key can be closed before
                    // the loop.
                    machineRootKey.Close();

                    for (int i = 0; i < contentModels.Length; i++)
                    {
                        if (!String.IsNullOrEmpty(contentModels[i]))
                        {
                            // IgnoreCase was set in the constructor, so a subkey named ABC also
                            // matches a resource named abc.
                            string tmpContentName = m_ResManager.GetString(contentModels[i]);
                            if (string.IsNullOrEmpty(tmpContentName))
                            {
                                tmpContentName = contentModels[i];
                            }
                            this.m_contentCollection.Add(new ContentClass()
                            {
                                ContentID = contentModels[i],
                                ContentName = tmpContentName
                            });
                        }
                    }
                }
            }
            catch (Exception)
            { }

            //retrieve current content and settings - user value first, machine value as fallback
            string strCurrentContentRootKey = getRegistryProductWithLocaleRoot(MACHINE_PRODUCT_ROOT) + "\\" + CONTENT_KEY;
            // The same machine-root path is looked up in both hives, while WriteSettingsInRegistry
            // writes under the user root.
            try
            {
                // Null means either the key or the value is absent in the current user hive.
                object currentContent = getRegistryKeyValue(strCurrentContentRootKey, CURRENT_CONTENT_KEY, RegistryTarget.kUser);
                if (currentContent == null)
                {
                    currentContent = getRegistryKeyValue(strCurrentContentRootKey, CURRENT_CONTENT_KEY, RegistryTarget.kMachine);
                    // Set whenever the user has no stored choice, even if the machine hive has
                    // none either.
                    System.Environment.SetEnvironmentVariable("ContentChanged", "true");
                }
                if (currentContent != null)
                {
                    // A value that is not a string throws here, and the outer catch then skips the
                    // DoNotShowOnStartup read as well.
                    this.m_strCurrentContent = (String)currentContent;
                }
                else if (this.m_contentCollection.Count > 0)
                {
                    // Example: subkeys A and B with no Current value in either hive select A,
                    // following the order GetSubKeyNames returned.
                    this.m_strCurrentContent = this.m_contentCollection[0].ContentID;
                }

                object doNotShow = getRegistryKeyValue(strCurrentContentRootKey, DO_NOT_SHOW_ON_STARTUP, RegistryTarget.kUser);
                if (doNotShow == null)
                {
                    doNotShow = getRegistryKeyValue(strCurrentContentRootKey, DO_NOT_SHOW_ON_STARTUP, RegistryTarget.kMachine);
                }
                if (doNotShow != null)
                {
                    // Only an integer 1 means hidden; 0 or any other integer shows the window, and
                    // a non-integer value throws and keeps the earlier value.
                    this.m_bDontShowOnStartUp = ((int)doNotShow == 1);
                }
            }
            catch (Exception)
            { }
        }

        // Write settings in registry
        public void WriteSettingsInRegistry()
        {
            //store current content
            string strCurrentContentRootKey = getRegistryProductWithLocaleRoot(USER_PRODUCT_ROOT);
            // Opened writable; if the user product root does not exist, nothing is created or
            // written.
            RegistryKey currentRootKey = Registry.CurrentUser.OpenSubKey(strCurrentContentRootKey, true); //writable
            try
            {
                if (currentRootKey != null)
                {
                    // CreateSubKey opens the content key if it exists or creates it otherwise.
                    RegistryKey contentKey = currentRootKey.CreateSubKey(CONTENT_KEY);
                    if (contentKey != null)
                    {
                        //CURRENT_CONTENT_KEY already modified from UI - no more actions needed
                        contentKey.SetValue(DO_NOT_SHOW_ON_STARTUP, (m_bDontShowOnStartUp ? 1 : 0));
                        contentKey.SetValue(CURRENT_CONTENT_KEY, this.m_strCurrentContent);
                        contentKey.Close();
                    }
                    currentRootKey.Close();
                }
            }
            catch (Exception)
            { }
            finally
            {
                // Closes the root key on the exception path as well.
                if (null != currentRootKey)
                {
                    currentRootKey.Close();
                    currentRootKey = null;
                }
            }
        }

        // Retrieve the registry root value from DatabaseServices
        private string getRegistryProductWithLocaleRoot(string property)
        {
            // Stays empty when any reflection step fails, because every exception is swallowed.
            string strProductRoot = "";
            try
            {
                // Loads the AutoCAD managed database assembly at run time by name.
                System.Reflection.Assembly assemb = System.Reflection.Assembly.Load("acdbmgd");
                if (null != assemb)
                {
                    System.Type typeServices = assemb.GetType("Autodesk.AutoCAD.DatabaseServices.HostApplicationServices");
                    if (null != typeServices)
                    {
                        // Reads the static Current property to get the active services instance;
                        // if that property is not found, the null dereference is caught and the
                        // empty root is returned.
                        object appServices = typeServices.GetProperty(CURRENT_CONTENT_KEY).GetValue(null, null);
                        System.Reflection.PropertyInfo rootProperty = typeServices.GetProperty(property);
                        if (rootProperty != null)
                        {
                            // Reads the property named by the caller, for example
                            // MachineRegistryProductRootKey, from that instance.
                            strProductRoot = (string)rootProperty.GetValue(appServices, null);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return strProductRoot;
        }

        // Retrieve a registry key value
        private object getRegistryKeyValue(string keyPath, string keyName, RegistryTarget targetReg)
        {
            object objValue = null;
            RegistryKey hiveRegistryKey = null;
            if (targetReg == RegistryTarget.kMachine)
            {
                // Opened read-only; OpenSubKey returns null for a missing key, which makes this
                // method return null.
                hiveRegistryKey = Registry.LocalMachine.OpenSubKey(keyPath);
            }
            else
            {
                hiveRegistryKey = Registry.CurrentUser.OpenSubKey(keyPath);
            }
            try
            {
                if (hiveRegistryKey != null)
                {
                    // GetValue returns null when the named value is absent, and callers then fall
                    // back to the other hive.
                    objValue = hiveRegistryKey.GetValue(keyName);
                    hiveRegistryKey.Close();
                }
            }
            catch (Exception)
            { }
            finally
            {
                // Ensures the key is closed even if GetValue throws.
                if (null != hiveRegistryKey)
                {
                    hiveRegistryKey.Close();
                    hiveRegistryKey = null;
                }
            }

            return objValue;
        }
        #endregion
    }
}
