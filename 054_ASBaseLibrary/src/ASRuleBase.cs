/*
 * Abstract base for joint rules implementing IRule. It holds the joint, the list of joint
 * properties, ODBC tables for templates and defaults, a static dialog list shared by all rules,
 * and a RuleStatus. The four-argument constructor sets the tables, prompt and version, then calls
 * SupplyProperties so a subclass can register its properties. Query and CreateObjects map column
 * ordinals and then load defaults. InField and OutField persist versioned properties in list
 * order. GetUserPages passes the dialogs to the host and FreeUserPages releases them, and a
 * template lookup requested through CheckTemplateTable is deferred until the next OutField.
 */
using System;
using AstSTEELAUTOMATIONLib;
using System.Data;




namespace ASBaseLibrary
{
    public abstract class ASRuleBase : IRule        
    {
        public const long LICENCE_REQUIRED = 1;
        public const long NO_LICENCE_REQUIRED = 0;
        public const bool JOINT_LICENCE_REQUIRED = true;
        public const bool NO_JOINT_LICENCE_REQUIRED = false;

        private AstSTEELAUTOMATIONLib.Joint m_ThisJoint;
        protected AstSTEELAUTOMATIONLib.Joint ThisJoint
        {
            get{ return m_ThisJoint; }
        }

        private int m_Version;
        private JointPropertyList m_JointProperties;
        private string m_TemplateTableName;
        private DSCODBCCOMLib.OdbcTable m_TemplateTable;
        private string m_DefaultsTableName;
        private DSCODBCCOMLib.OdbcTable m_DefaultsTable;
        /// <summary>
        /// Only the first non-empty assignment takes effect. For example, null then "T1" sets the
        /// name and opens the table, and a later "T2" is ignored. If SetCurrent throws, the
        /// exception is discarded and the name and table object stay assigned.
        /// </summary>
        protected string TemplateTableName
        {
            set
            {
                try
                {
                    if ((m_TemplateTableName ?? "") == "" & (value ?? "") != "")
                    {
                        m_TemplateTableName = value;
                        m_TemplateTable = new DSCODBCCOMLib.OdbcTable();
                        m_TemplateTable.SetCurrent(GeneralHelpers.AddAstorRulesDSNToTableName(m_TemplateTableName));
                    }
                }
                catch (Exception e)
                {
                }
            }
            get { return m_TemplateTableName; }
        }
        protected DSCODBCCOMLib.OdbcTable TemplateTable
        {
            get { return m_TemplateTable; }
        }
        protected string DefaultsTableName
        {
            set
            {
                try
                {
                    // Unlike the template setter, a failure here clears m_DefaultsTable, and
                    // GetColumnsForProperties checks for that before it reads default columns.
                    if ((DefaultsTableName ?? "") == "" & (value ?? "") != "")
                    {
                        m_DefaultsTableName = value;
                        m_DefaultsTable = new DSCODBCCOMLib.OdbcTable();
                        m_DefaultsTable.SetCurrent(GeneralHelpers.AddAstorRulesDSNToTableName(DefaultsTableName));
                    }
                }
                catch (Exception e)
                {
                    m_DefaultsTable = null;
                }
            }
            get { return m_DefaultsTableName; }
        }
        protected DSCODBCCOMLib.OdbcTable DefaultsTable
        {
            get { return m_DefaultsTable; }
        }

        /// <summary>
        /// Static, so every rule instance shares one list through Dialogs; FreeUserPages replaces
        /// it with an empty list for all of them.
        /// </summary>
        private static DialogList m_DialogList = new DialogList();
        protected DialogList Dialogs
        {
            get { return m_DialogList; }
        }

        protected int Version
        {
            set { m_Version = value; }
            get { return m_Version; }
        }

        private int m_ApplicationPrompt;
        public int ApplicationPrompt
        {
            get { return m_ApplicationPrompt; }
            // Setting the prompt id also looks up its string, so ApplicationTitle always matches
            // the last prompt assigned.
            set
            {
                m_ApplicationPrompt = value;
                m_ApplicationTitle = GeneralHelpers.DatabaseUtilities.GetUPSString(m_ApplicationPrompt);
            }
        }

        private string m_ApplicationTitle;
        public string ApplicationTitle
        {
            get { return m_ApplicationTitle; }
        }

        public JointPropertyList JointProperties
        {
            get { return m_JointProperties; }
        }

        /// <summary>
        /// Delegates to the property list's indexer with whatever key is given.
        /// </summary>
        public JointProperty this[System.Object vntIndexKey]
        {
            get { return m_JointProperties[vntIndexKey]; }
        }

        private RuleStatus m_Status;

        protected RuleStatus Status
        {
            get { return m_Status; }
        }

        /// <summary>
        /// Called from the Joint setter only when the joint is non-null, before the construction
        /// helpers are initialised with it.
        /// </summary>
        protected virtual void GotValidJoint()
        {
        }

        /// <summary>
        /// Called last in the four-argument constructor, after the table names, prompt and version
        /// are set; the parameterless constructor never calls it.
        /// </summary>
        protected virtual void SupplyProperties()
        {
        }

        /// <summary>
        /// Column ordinals are mapped before the defaults are loaded, so they are current when
        /// GetDefaults runs. The defaults table may be null if its setter failed.
        /// </summary>
        public virtual void Query(AstSTEELAUTOMATIONLib.AstUI pAstUI)
        {
            Status.SetIsFirstRun(true);
            GetColumnsForProperties();
            JointProperties.GetDefaults(m_DefaultsTable);
        }

        /// <summary>
        /// Uses the same column mapping as Query, but loads only the non-persistent defaults and
        /// leaves the first-run flag alone.
        /// </summary>
        public virtual void CreateObjects()
        {
            GetColumnsForProperties();
            JointProperties.GetNonPersistentDefaults(m_DefaultsTable);
        }

        /// <summary>
        /// Joint must be set first, because each host page is created from it. Reading page.Handle
        /// creates the form's window if it does not exist yet; ASPropertyPageBase adds WS_CHILD to
        /// that window so the host can embed it. The title passed is the page's numeric DialogTitle
        /// id.
        /// </summary>
        public virtual void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            AstSTEELAUTOMATIONLib.RulePage newPage;
            ASPropertyPageBase page;

            foreach (ASPropertyPageBase page_loopVariable in m_DialogList)
            {
                page = page_loopVariable;
                page.CurrentRule = this;
                page.SetControlResourceStrings();
                newPage = m_ThisJoint.CreateRulePage();
                newPage.hWnd = page.Handle.ToInt32();
                newPage.title = page.DialogTitle;
                pagesRet.Add(newPage);
            }
            pPropSheetData.SheetPrompt = ApplicationPrompt;
            pPropSheetData.FirstPageBitmapIndex = m_DialogList.FirstPageBitmap;
            pPropSheetData.ResizeOption = m_DialogList.ResizeOption;
            // Marked after every page is added; the flag is static in RuleStatus, so all rules see
            // it.
            Status.SetAreDialogsDisplayed(true);
        }

        /// <summary>
        /// Detaches, closes and disposes each page, then drops the shared list. Pages must be added
        /// again before the next GetUserPages call will show any.
        /// </summary>
        public virtual void FreeUserPages()
        {
            foreach (ASPropertyPageBase page in m_DialogList)
            {
                page.CurrentRule = null;
                page.Close();
                page.Dispose();
            }
            m_DialogList = new DialogList();
            Status.SetAreDialogsDisplayed(false);
        }

        public virtual void GetExportData(AstSTEELAUTOMATIONLib.IRuleExportFiler pExportFiler)
        {
        }

        public string GetTableName()
        {
            // Returns the template name with the rules DSN prefix, the same form the template
            // setter passes to SetCurrent.
            return GeneralHelpers.AddAstorRulesDSNToTableName(m_TemplateTableName);
        }

        public AstSTEELAUTOMATIONLib.Joint Joint
        {
            get
            {
                Joint aJoint ;
    
                aJoint = m_ThisJoint;
                return aJoint;
            }
            // Assigning null only clears the joint; the hook and helper initialisation run only
            // for a non-null joint.
            set
            {                
                m_ThisJoint = value;
                if (m_ThisJoint != null)
                {
                    GotValidJoint();
                    ConstructionHelpers.Initialise(m_ThisJoint);
                    CreateASObjects.Initialise(m_ThisJoint);
                }
            }
        }

        /// <summary>
        /// Leaves the tables, prompt and version unset and registers no properties.
        /// </summary>
        public ASRuleBase() : base()
        {
            m_JointProperties = new JointPropertyList();
            m_Status = new RuleStatus();
        }

        public ASRuleBase(int ApplicationPrompt, int Version, string TemplateTableName, string DefaultsTableName)
        {
            m_JointProperties = new JointPropertyList();
            m_Status = new RuleStatus();
            // The tables are set before SupplyProperties runs, so a subclass sees them when it
            // adds properties.
            this.TemplateTableName = TemplateTableName;
            this.DefaultsTableName = DefaultsTableName;
            this.ApplicationPrompt = ApplicationPrompt;
            this.Version = Version;
            SupplyProperties();
        }

        /// <summary>
        /// Set by CheckTemplateTable, consumed and cleared by OutField, and cleared by InField.
        /// </summary>
        private bool m_TemplateTableCheckToBeDone = false;

        public virtual void InField(AstSTEELAUTOMATIONLib.IFiler pFiler)
        {
            int LocalVersion;

            m_TemplateTableCheckToBeDone = false;
            LocalVersion = pFiler.readVersion();
            // Data saved by a newer rule cannot be read. Older data first gets every property
            // reset to its defaults, so properties added after that version keep a default value.
            if (LocalVersion > m_Version)
            {
                throw new Exception("Saved Joint is newer than the current Rule");
            }
            if (LocalVersion < m_Version)
            {
                GetColumnsForProperties();
                JointProperties.GetDefaults(m_DefaultsTable);
            }
            JointProperty property;

            foreach (JointProperty property_loopVariable in m_JointProperties)
            {
                property = property_loopVariable;
                // Only properties no newer than the saved version are read. For example, with
                // saved version 2 and current version 3, a version-3 property keeps its default
                // while version-1 and version-2 properties are read, in the same list order
                // OutField writes them.
                if (property.Persistent == ePersistency.kSaveWithJoint && property.Version <= LocalVersion)
                {
                    property.ReadFromFiler(pFiler);
                }
            }
        }

        public virtual void OutField(AstSTEELAUTOMATIONLib.IFiler pFiler)
        {
            // The deferred template lookup runs before writing, so any values it copies are saved
            // with the joint.
            if (m_TemplateTableCheckToBeDone)
            {
                CheckTemplateTableFunction();
                m_TemplateTableCheckToBeDone = false;
            }
            // Writes the current version and every kSaveWithJoint property whatever its own
            // version, which is what InField's version check expects when it reads.
            pFiler.writeVersion(m_Version);
            JointProperty property;

            foreach (JointProperty property_loopVariable in m_JointProperties)
            {
                property = property_loopVariable;
                if (property.Persistent == ePersistency.kSaveWithJoint)
                {
                    property.WriteToFiler(pFiler);
                }
            }
        }

        public virtual void InvalidFeature(int reserved)
        {
        }

        public virtual bool GetFeatureName(ref string FeatureName)
        {
            bool functionReturnValue = false;
            return functionReturnValue;
        }

        public virtual bool ConvertFromHRL(AstSTEELAUTOMATIONLib.HRLConvertFiler filer, string OldHRLRuleName)
        {
            bool functionReturnValue = false;
            return functionReturnValue;
        }

        /// <summary>
        /// Sets each property's TemplateColumn and DefaultsColumn to the ordinal of the column
        /// named like the property, or -1 if there is none. A property keeps its old ordinal when
        /// its flag is off or that table's columns could not be read.
        /// </summary>
        private void GetColumnsForProperties()
        {
            bool GetFromTemplate;
            DataColumnCollection TemplateColumns = null;
            bool GetFromDefaults;
            DataColumnCollection DefaultColumns = null;
            try
            {
                GetFromTemplate = false;
                if (TemplateTableName != null || (TemplateTableName ?? "") != "")
                {
                    TemplateColumns = RulesDbAccess.GetColumns(TemplateTableName);
                    GetFromTemplate = (TemplateColumns != null);
                }
                GetFromDefaults = false;
                // A non-null DefaultsTable means the setter succeeded, so DefaultsTableName is
                // non-empty here.
                if (DefaultsTable != null && DefaultsTableName.Length > 0)
                {
                    DefaultColumns = RulesDbAccess.GetColumns(DefaultsTableName);
                    GetFromDefaults = (DefaultColumns != null);
                }
                foreach (JointProperty property in JointProperties)
                {
                    if (property.GetFromTemplate & GetFromTemplate)
                    {
                        property.TemplateColumn = GetNamedColumnIndex(property.PropertyName, TemplateColumns);
                    }
                    if (property.GetFromDefaults & GetFromDefaults)
                    {
                        property.DefaultsColumn = GetNamedColumnIndex(property.PropertyName, DefaultColumns);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return;
        }

        /// <summary>
        /// Linear search using ordinal, case-sensitive name equality; the first match wins. For
        /// example, columns "Thickness","Width" and name "Width" give 1, and "width" gives -1. It
        /// is only called when the collection is non-null.
        /// </summary>
        private int GetNamedColumnIndex(string ColumnName, DataColumnCollection Columns)
        {
            try
            {
                foreach (DataColumn aColumn in Columns)
                {
                    if (aColumn.ColumnName == ColumnName)
                    {
                        return aColumn.Ordinal;
                    }
                }
                return -1;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Only sets a flag; the lookup itself happens in the next OutField.
        /// </summary>
        protected void CheckTemplateTable()
        {
            m_TemplateTableCheckToBeDone = true;
        }

        /// <summary>
        /// Finds a template row matching the primary property's value (and the secondary's, if set)
        /// and copies its columns into the unmatched properties. Without a template table it only
        /// shows the defaults message. With a table but no primary match property, it does nothing
        /// and shows no message. Errors are shown in a message box and not rethrown.
        /// </summary>
        private void CheckTemplateTableFunction()
        {
            try
            {
                bool takeDefaults = true;
                if (m_TemplateTable != null)
                {
                    takeDefaults = false;
                    if (m_JointProperties.PrimaryMatch != null)
                    {
                        JointProperty aProperty;
                        {
                            var withBlock = m_JointProperties.PrimaryMatch;
                            m_TemplateTable.AddSearchCriteria(withBlock.TemplateColumn, withBlock.Value);
                        }
                        if (m_JointProperties.SecondaryMatch != null)
                        {
                            {
                                var withBlock = m_JointProperties.SecondaryMatch;
                                m_TemplateTable.AddSearchCriteria(withBlock.TemplateColumn, withBlock.Value);
                            }
                        }
                        // A search result of zero or less counts as no row found.
                        if (Convert.ToDouble(m_TemplateTable.Search()) <= 0)
                        {
                            // When a secondary criterion was used, the primary criterion is added
                            // again and the search repeated, and that result decides whether
                            // defaults are taken. With no secondary, a failed search means
                            // defaults.
                            if (m_JointProperties.SecondaryMatch != null)
                            {
                                {
                                    var withBlock1 = m_JointProperties.PrimaryMatch;
                                    m_TemplateTable.AddSearchCriteria(withBlock1.TemplateColumn, withBlock1.Value);
                                }
                                takeDefaults = Convert.ToDouble(m_TemplateTable.Search()) <= 0;
                            }
                            else
                            {
                                takeDefaults = true;
                            }
                        }
                        if (!takeDefaults)
                        {
                            foreach (JointProperty aProperty_loopVariable in m_JointProperties)
                            {
                                aProperty = aProperty_loopVariable;
                                // Only properties that have a template column and are not
                                // themselves match keys are overwritten. Value must be non-null,
                                // because its runtime type picks the conversion.
                                if (aProperty.TemplateColumn > -1 & aProperty.UsedForTemplateMatching == eTemplateMatching.kNotMatched)
                                {
                                    if (aProperty.Value.GetType().IsEnum)
                                    {
                                        // Enums are parsed from the column's text ignoring case,
                                        // so text "left" would give a member named Left; other
                                        // types go through Convert.ChangeType to the current
                                        // value's type.
                                        aProperty.Value = Convert.ChangeType(Enum.Parse(aProperty.Value.GetType(), Convert.ToString(m_TemplateTable.GetAt(aProperty.TemplateColumn)), true), aProperty.Value.GetType());
                                    }
                                    else
                                    {
                                        aProperty.Value = Convert.ChangeType(m_TemplateTable.GetAt(aProperty.TemplateColumn), aProperty.Value.GetType());
                                    }
                                }
                            }
                        }
                    }
                }
                if (takeDefaults)
                {
                    System.Windows.Forms.MessageBox.Show("Template values not found. Take defaults of connection.", "Attention", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, null, System.Windows.Forms.MessageBoxButtons.OK);
            }
        }
    }
}
