/*
 * Builds and runs a WPF panel that shows the building structures of the current drawing as a tree.
 * For the active structure it also shows levels, model views, groups and queries as four more
 * trees. Construction reads the check-out state of each panel and fills the structure tree first.
 * It then fills the four dependent trees, which look up their roots by the structure tree's active
 * item name, and finally sets enablement through EnableDisableControls. Most operations wrap their
 * database calls in LocalTransactionManager begin/end pairs, rebuild or refresh the affected WPF
 * tree and call EnableDisableControls again. They also ask the shared work planes control held in
 * Utils to update when one exists. Five cached check-out flags, one per panel, decide which
 * create, remove and check-out actions are enabled; the property getters and the panel check-out
 * methods refresh them from the database.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Autodesk.AdvanceSteel.BuildingStructure;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.DotNetRoots.Utility;
using Autodesk.AdvanceSteel.DotNetRoots.RTFError;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace Autodesk.AdvanceSteel.ProjectExplorer
{
    /// <summary>
    /// Interaction logic for structurescontrol.xaml
    /// </summary>
    public partial class StructuresControl : UserControl
    {
        /// <summary>
        /// The constructor runs in a fixed order: localized texts, check-out flags, tree back
        /// references, structure tree, dependent trees, expander menus, then enablement.
        /// parentHandle is the window that later receives the posted join/separate and focus
        /// messages. isSingle only counts on the first construction, as the next block shows.
        /// </summary>
        public StructuresControl(IntPtr parentHandle, bool isSingle, bool isCollapsed)
        {
            InitializeComponent();
            parentControlBarHandle = parentHandle;

            // Utils.singleChanged is static, so only the first control ever constructed takes
            // isSingle from its caller and records it. Every later construction reads
            // Utils.isSingle instead, which miAddRemove_Click or SetIsSingle may have changed
            // since. Example: the first control is built with true and the user picks Join, which
            // flips Utils.isSingle to false; a control built afterwards with true still gets
            // false.
            if (!Utils.singleChanged)
            {
                //correction for the first open of the static panel
                Utils.isSingle = isSingle;
                Utils.singleChanged = true;

                single = isSingle;
            }
            else
                single = Utils.isSingle;

            // In single mode the work planes tab button starts hidden; ShowWorkPlanesButton can
            // bring it back later.
            if (single)
            {
                HideWorkPlanesButton();
            }

            // Fallback height used by CopyLevelAbove and CopyLevelBelow when the reference level's
            // plane heights cannot be calculated.
            defaultLevelHeight = AstorSettings.Instance.GetDefaultDouble("C0_LevelHeight");
            // Stored in a static field, so all instances share the last value read; CreateFolder
            // starts its unique-name search from it.
            defaultFolderName = Utils.ReadPrompt(Strings.StringNewFolder, "New folder");

            // Create the ContextMenu for GUI elements
            this.ContextMenuOpening += new ContextMenuEventHandler(this.StructuresControl_ContextMenuOpening);
            // One menu instance is shared by both tab buttons.
            // StructuresControl_ContextMenuOpening replaces it whenever a context menu opens, so
            // the Join/Separate label follows the current single flag.
            ContextMenu cm = CreateContextMenu();

            buttonWorkPlanes.ContextMenu = cm;
            buttonStructures.ContextMenu = cm;


            // Check-out state is read from the database, so the reads sit inside a
            // BeginSafeCode/EndSafeCode pair like the other database reads in this class.
            LocalTransactionManager.BeginSafeCode();

            // Without a database connection every panel is treated as checked out, which makes all
            // editing actions available. The lock buttons are hidden because there is nothing to
            // check out.
            if (!ProjectExplorerInquirer.IsDwgConnectedToDatabase())
            {
                structuresPanelIsCheckedOut = true;
                modelViewsPanelIsCheckedOut = true;
                levelsPanelIsCheckedOut = true;
                groupsPanelIsCheckedOut = true;
                queriesPanelIsCheckedOut = true;

                btnStructuresCheckInOut.Visibility = Visibility.Hidden;
                btnModelViewsCheckInOut.Visibility = Visibility.Hidden;
                btnLevelsCheckInOut.Visibility = Visibility.Hidden;
                btnGroupsLockedUnlocked.Visibility = Visibility.Hidden;
                btnQueriesLockedUnlocked.Visibility = Visibility.Hidden;
            }
            else
            {
                // The structures panel is queried with an empty structure name. The other four
                // panels are per structure and use the active structure's name.
                structuresPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut("", TreeViewItemType.kStructure);
                modelViewsPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kModelView);
                levelsPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kLevel);
                groupsPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kGroups);
                queriesPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kQuery);
            }

            LocalTransactionManager.EndSafeCode();

            // Must run before CreateStructuresTree. It sets the static defaultStructureName, which
            // GetNextAvailableStructureName uses when the drawing has no structure yet.
            InitializeGUI();

            // Each tree gets its back reference to this control before it is filled.
            treeViewStructure.StructuresControlParent = this;
            treeViewLevel.StructuresControlParent = this;
            treeViewGroups.StructuresControlParent = this;
            treeViewQueries.StructuresControlParent = this;
            treeViewModel.StructuresControlParent = this;

            // The structure tree is built first because the four methods after it load their roots
            // by treeViewStructure.ActiveItemName, which CreateStructuresTree sets.
            CreateStructuresTree();
            CreateModelViewsTree();
            CreateLevelsTree();
            CreateGroupsTree();
            CreateQueriesTree();
            // Must come before EnableDisableControls, which enables and disables the items of
            // these expander menus by position; with no menus those steps are skipped.
            CreateContextMenusForExpanders();

            // Runs only once the trees are filled, because several of its rules depend on item
            // counts. For example, the remove-structure button needs more than one structure.
            EnableDisableControls();

            // Set style for expandered panels
            if (treeViewLevel.Items.Count > 0 || treeViewModel.Items.Count > 0)
                expanderModel.IsExpanded = true;
            // Like the model expander above, the queries and groups expanders start open only when
            // their tree has at least one item.
            if (treeViewQueries.Items.Count > 0)
                expanderQueries.IsExpanded = true;
            if (treeViewGroups.Items.Count > 0)
                expanderGroups.IsExpanded = true;
        }

        #region PROPERTIES
        /// <summary>
        /// Each checked-out getter re-reads the state from the database and overwrites the cached
        /// field before returning it, so reading a property has a side effect on the field. The
        /// setters change only the cache and do not touch the database.
        /// </summary>
        public bool IsStructuresPanelCheckOut
        {
            get
            {
                LocalTransactionManager.BeginSafeCode();
                structuresPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut("", TreeViewItemType.kStructure);
                LocalTransactionManager.EndSafeCode();
                return structuresPanelIsCheckedOut;
            }
            set
            {
                structuresPanelIsCheckedOut = value;
            }
        }

        /// <summary>
        /// Same re-read-and-cache pattern, for the levels panel of the active structure.
        /// </summary>
        public bool IsLevelsPanelCheckedOut
        {
            get
            {
                LocalTransactionManager.BeginSafeCode();
                levelsPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kLevel);
                LocalTransactionManager.EndSafeCode();
                return levelsPanelIsCheckedOut;
            }
            set
            {
                levelsPanelIsCheckedOut = value;
            }
        }

        /// <summary>
        /// Same pattern for groups. The check uses TreeViewItemType.kGroups, while the tree and
        /// command calls in this class use TreeViewType.kGroup.
        /// </summary>
        public bool IsGroupsPanelCheckedOut
        {
            get
            {
                LocalTransactionManager.BeginSafeCode();
                groupsPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kGroups);
                LocalTransactionManager.EndSafeCode();
                return groupsPanelIsCheckedOut;
            }
            set
            {
                groupsPanelIsCheckedOut = value;
            }
        }

        /// <summary>
        /// Same pattern for the model views panel of the active structure.
        /// </summary>
        public bool IsModelViewsPanelCheckedOut
        {
            get
            {
                LocalTransactionManager.BeginSafeCode();
                modelViewsPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kModelView);
                LocalTransactionManager.EndSafeCode();
                return modelViewsPanelIsCheckedOut;
            }
            set
            {
                modelViewsPanelIsCheckedOut = value;
            }
        }

        /// <summary>
        /// Same pattern for the queries panel of the active structure.
        /// </summary>
        public bool IsQueriesPanelCheckedOut
        {
            get
            {
                LocalTransactionManager.BeginSafeCode();
                queriesPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kQuery);
                LocalTransactionManager.EndSafeCode();
                return queriesPanelIsCheckedOut;
            }
            set
            {
                queriesPanelIsCheckedOut = value;
            }
        }
        #endregion


        #region COMMON
        /// <summary>
        /// Sets tooltips and captions from Utils.ReadPrompt; each call pairs a Strings key with a
        /// literal English text.
        /// </summary>
        private void InitializeGUI()
        {
            btnStructure.ToolTip = Utils.ReadPrompt(Strings.StringStructure, "Structure");
            btnAddStructure.ToolTip = Utils.ReadPrompt(Strings.StringAddStructure, "Add structure");
            btnRemoveStructure.ToolTip = Utils.ReadPrompt(Strings.StringRemoveStructure, "Remove structure");
            btnCreateLevel.ToolTip = Utils.ReadPrompt(Strings.StringCreateLevel, "Create level");
            btnShowAll.ToolTip = Utils.ReadPrompt(Strings.StringShowAll, "Show all elements");
            btnCreateNewQuery.ToolTip = Utils.ReadPrompt(Strings.StringCreateNewQuery, "Create new query");
            btnCreateNewGroup.ToolTip = Utils.ReadPrompt(Strings.StringCreateNewGroup, "Create new group");
            btnCreateNewModelView.ToolTip = Utils.ReadPrompt(Strings.StringCreateNewModelView, "Create new model view");

            // The structure button's prompt doubles as the base of generated structure names, e.g.
            // "Structure 1". Being static, it is shared with the static
            // GetNextAvailableStructureName.
            defaultStructureName = Utils.ReadPrompt(Strings.StringStructure, "Structure");

            tbExpanderModelViews.Text = Utils.ReadPrompt(Strings.StringModelViews, "Model views");
            tbExpanderQueries.Text = Utils.ReadPrompt(Strings.StringQueries, "Queries");
            tbExpanderGroups.Text = Utils.ReadPrompt(Strings.StringGroups, "Groups");
            buttonStructuresText.Text = Utils.ReadPrompt(Strings.StringStructures, "Structures");
            buttonWorkPlanesText.Text = Utils.ReadPrompt(Strings.StringWorkPlanes, "Work Planes");
        }

        /// <summary>
        /// Shows the lock button of one panel when the drawing is connected to a database and hides
        /// it otherwise, the same rule the constructor applies. Tree types without a lock button
        /// here, such as kWorkPlane, reach the default branch and change nothing.
        /// </summary>
        public void UpdateLock(TreeViewType tvt)
        {
            switch (tvt)
            {
                case TreeViewType.kGroup: {
                    if (!ProjectExplorerInquirer.IsDwgConnectedToDatabase())
                        btnGroupsLockedUnlocked.Visibility = Visibility.Hidden;
                    else
                        btnGroupsLockedUnlocked.Visibility = Visibility.Visible;
                    break;
                }
                case TreeViewType.kLevel: {
                    if (!ProjectExplorerInquirer.IsDwgConnectedToDatabase())
                        btnLevelsCheckInOut.Visibility = Visibility.Hidden;
                    else
                        btnLevelsCheckInOut.Visibility = Visibility.Visible;
                    break;
                }
                case TreeViewType.kModelView: {
                    if (!ProjectExplorerInquirer.IsDwgConnectedToDatabase())
                        btnModelViewsCheckInOut.Visibility = Visibility.Hidden;
                    else
                        btnModelViewsCheckInOut.Visibility = Visibility.Visible;
                    break;
                }
                case TreeViewType.kQuery: {
                    if (!ProjectExplorerInquirer.IsDwgConnectedToDatabase())
                        btnQueriesLockedUnlocked.Visibility = Visibility.Hidden;
                    else
                        btnQueriesLockedUnlocked.Visibility = Visibility.Visible;
                    break;
                }
                case TreeViewType.kStructure: {
                    if (!ProjectExplorerInquirer.IsDwgConnectedToDatabase())
                        btnStructuresCheckInOut.Visibility = Visibility.Hidden;
                    else
                        btnStructuresCheckInOut.Visibility = Visibility.Visible;
                    break;
                }
                default:
                    break;
            }
        }

        /// <summary>
        /// Recomputes the enablement and styles of the panel from the check-out flags, the
        /// structure count and whether the model layout is active. The five property reads at the
        /// top refresh the cached flags from the database, and the later blocks read those
        /// refreshed fields. The order of blocks matters: the layout block near the end overrides
        /// the create buttons' IsEnabled values set by the panel blocks.
        /// </summary>
        public void EnableDisableControls()
        {
            LocalTransactionManager.BeginSafeCode();

            // Each property read opens and closes its own BeginSafeCode/EndSafeCode pair nested
            // inside this method's pair.
            if (IsStructuresPanelCheckOut)
                StructuresLockButtonSetUnlockedStyle();
            else
                StructuresLockButtonSetLockedStyle();
            if (IsLevelsPanelCheckedOut)
                LevelsLockButtonSetUnlockedStyle();
            else
                LevelsLockButtonSetLockedStyle();
            // The model views lock button is styled inline rather than through a helper, using the
            // same style keys the other lock-button helpers use.
            if (IsModelViewsPanelCheckedOut )
                Utils.SetStyle(btnModelViewsCheckInOut, "ModelViewsCheckInOutButtonStyleUnlocked", this);
            else
                Utils.SetStyle(btnModelViewsCheckInOut, "ModelViewsCheckInOutButtonStyleLocked", this);
            if (IsGroupsPanelCheckedOut)
                GroupsLockButtonSetUnlockedStyle();
            else
                GroupsLockButtonSetLockedStyle();
            if (IsQueriesPanelCheckedOut)
                QueriesLockButtonSetUnlockedStyle();
            else
                QueriesLockButtonSetLockedStyle();

            // Structures panel
            if (structuresPanelIsCheckedOut)
            {
                // Adding needs only the structures panel to be checked out. Removing also needs
                // more than one structure, so this button cannot remove the last one. Example:
                // with one structure, add is enabled and remove is disabled with its inactive
                // style.
                btnAddStructure.IsEnabled = true;
                btnRemoveStructure.IsEnabled = treeViewStructure.Items.Count > 1;

                Utils.SetStyle(btnAddStructure, "AddStructureBtnStyle", this);
                if (btnRemoveStructure.IsEnabled)
                    Utils.SetStyle(btnRemoveStructure, "RemoveStructureBtnStyle", this);
                else
                    Utils.SetStyle(btnRemoveStructure, "RemoveStructureBtnStyleInactive", this);
            }
            else
            {
                btnAddStructure.IsEnabled = false;
                btnRemoveStructure.IsEnabled = false;
                Utils.SetStyle(btnAddStructure, "AddStructureBtnStyleInactive", this);
                Utils.SetStyle(btnRemoveStructure, "RemoveStructureBtnStyleInactive", this);
            }

            // Levels panel
            if (levelsPanelIsCheckedOut && treeViewStructure.Items.Count > 0 && DWGTableUtilities.isActiveLayoutModel())
            {
                // Levels and model views share one condition: the levels panel is checked out, at
                // least one structure exists and the model layout is active. The model views
                // create button follows the levels panel flag here, not the model views flag.
                btnCreateLevel.IsEnabled = true;
                btnCreateNewModelView.IsEnabled = true;

                CreateLevelAboveBtnSetActiveStyle();
                newModelViewBtnSetActiveStyle();

                // The last item of each expander menu is its check-out entry, given the order used
                // in CreateContextMenusForExpanders. While the panel is checked out, every entry
                // is enabled except that one.
                if (expanderModel.ContextMenu != null)
                {
                    foreach (MenuItem mi in expanderModel.ContextMenu.Items)
                    {
                        mi.IsEnabled = true;
                    }
                    (expanderModel.ContextMenu.Items.GetItemAt(expanderModel.ContextMenu.Items.Count - 1) as MenuItem).IsEnabled = false;
                }
            }
            else
            {
                btnCreateLevel.IsEnabled = false;
                btnCreateNewModelView.IsEnabled = false;

                CreateLevelAboveBtnSetInactiveStyle();
                newModelViewBtnSetInactiveStyle();

                // When the panel is locked or the layout is not the model layout, every entry is
                // disabled. The check-out entry is then re-enabled if at least one structure
                // exists.
                if (expanderModel.ContextMenu != null)
                {
                    foreach (MenuItem mi in expanderModel.ContextMenu.Items)
                    {
                        mi.IsEnabled = false;
                    }
                    (expanderModel.ContextMenu.Items.GetItemAt(expanderModel.ContextMenu.Items.Count - 1) as MenuItem).IsEnabled = (treeViewStructure.Items.Count > 0) ? true : false;
                }
            }

            // Groups panel
            if (groupsPanelIsCheckedOut && treeViewStructure.Items.Count > 0 && DWGTableUtilities.isActiveLayoutModel())
            {
                // Groups follow the same pattern as levels, using the groups panel flag and the
                // groups expander menu.
                btnCreateNewGroup.IsEnabled = true;

                newGroupBtnSetActiveStyle();

                if (expanderGroups.ContextMenu != null)
                {
                    foreach (MenuItem mi in expanderGroups.ContextMenu.Items)
                    {
                        mi.IsEnabled = true;
                    }
                    (expanderGroups.ContextMenu.Items.GetItemAt(expanderGroups.ContextMenu.Items.Count - 1) as MenuItem).IsEnabled = false;
                }
            }
            else
            {
                btnCreateNewGroup.IsEnabled = false;

                newGroupBtnSetInactiveStyle();

                if (expanderGroups.ContextMenu != null)
                {
                    foreach (MenuItem mi in expanderGroups.ContextMenu.Items)
                    {
                        mi.IsEnabled = false;
                    }
                    (expanderGroups.ContextMenu.Items.GetItemAt(expanderGroups.ContextMenu.Items.Count - 1) as MenuItem).IsEnabled = (treeViewStructure.Items.Count > 0) ? true : false;
                }
            }

            // Queries panel
            if (queriesPanelIsCheckedOut && treeViewStructure.Items.Count > 0 && DWGTableUtilities.isActiveLayoutModel())
            {
                // Queries follow the same pattern, using the queries panel flag and the queries
                // expander menu.
                btnCreateNewQuery.IsEnabled = true;

                NewQueryBtnSetActiveStyle();

                if (expanderQueries.ContextMenu != null)
                {
                    foreach (MenuItem mi in expanderQueries.ContextMenu.Items)
                    {
                        mi.IsEnabled = true;
                    }
                    (expanderQueries.ContextMenu.Items.GetItemAt(expanderQueries.ContextMenu.Items.Count - 1) as MenuItem).IsEnabled = false;
                }
            }
            else
            {
                btnCreateNewQuery.IsEnabled = false;

                NewQueryBtnSetInactiveStyle();

                if (expanderQueries.ContextMenu != null)
                {
                    foreach (MenuItem mi in expanderQueries.ContextMenu.Items)
                    {
                        mi.IsEnabled = false;
                    }
                    (expanderQueries.ContextMenu.Items.GetItemAt(expanderQueries.ContextMenu.Items.Count - 1) as MenuItem).IsEnabled = (treeViewStructure.Items.Count > 0) ? true : false;
                }
            }

            // This block runs after the panel blocks and overwrites their IsEnabled results. In
            // the model layout the four create buttons end up enabled whatever the panel flags,
            // while keeping the styles chosen above. The MouseEnter and MouseLeave handlers
            // further down disable such a button on hover when its panel is not checked out.
            if (DWGTableUtilities.isActiveLayoutModel())
            {
                btnShowAll.IsEnabled = true;
                btnShowAll.Visibility = Visibility.Visible;

                btnCreateLevel.IsEnabled = true;
                btnCreateNewModelView.IsEnabled = true;
                btnCreateNewQuery.IsEnabled = true;
                btnCreateNewGroup.IsEnabled = true;
            }
            else
            {
                // Outside the model layout the show-all button is hidden as well as disabled, and
                // all four create buttons are disabled.
                btnShowAll.IsEnabled = false;
                btnShowAll.Visibility = Visibility.Hidden;

                btnCreateLevel.IsEnabled = false;
                btnCreateNewModelView.IsEnabled = false;
                btnCreateNewQuery.IsEnabled = false;
                btnCreateNewGroup.IsEnabled = false;
            }

            // Level View
            if (treeViewLevel.Items.Count == 0 && treeViewModel.Items.Count == 0)
                expanderModel.IsExpanded = false;
            else
            {
                // When at least one of the two trees has items, each sub-grid collapses on its own
                // when its tree is empty. Example: 3 levels and 0 model views show only the level
                // grid.
                gridLevelViews.Visibility = treeViewLevel.Items.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
                gridModelViews.Visibility = treeViewModel.Items.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
            }

            // Queries View
            if (treeViewQueries.Items.Count == 0)
                expanderQueries.IsExpanded = false;

            // Groups View
            if (treeViewGroups.Items.Count == 0)
                expanderGroups.IsExpanded = false;

            // Closes the pair opened at the top of the method; an exception thrown in between
            // propagates to the caller before this line.
            LocalTransactionManager.EndSafeCode();
        }
        #endregion

        #region COMMON METHODS
        /// <summary>
        /// Creates a structure with the next free generated name, rebuilds the structure tree and
        /// selects the database's active structure in it. It then recomputes the buttons and
        /// updates the work planes control.
        /// </summary>
        public void AddStructure()
        {
            try
            {
                // Opened with the undo variant, BeginSafeCodeUndo, and closed with EndSafeCode. An
                // exception skips EndSafeCode and goes to ExceptionHandler.Handle.
                LocalTransactionManager.BeginSafeCodeUndo();

                string name = GetNextAvailableStructureName();
                ProjectExplorerCommands.CreateStructure(name);
                CreateStructuresTree();
                // Selects in the tree whichever structure the database reports as active after the
                // creation.
                treeViewStructure.ActivateItem(ProjectExplorerInquirer.GetActiveStructureName());
                btnRemoveStructure.IsEnabled = treeViewStructure.Items.Count > 1;
                if (btnRemoveStructure.IsEnabled)
                    Utils.SetStyle(btnRemoveStructure, "RemoveStructureBtnStyle", this);
                else
                    Utils.SetStyle(btnRemoveStructure, "RemoveStructureBtnStyleInactive", this);
                EnableDisableControls();

                // The shared work planes control is updated only when Utils holds one; this check
                // recurs after most changes in this class.
                if (Utils.CurrentWorkPlanesControl != null)
                    Utils.CurrentWorkPlanesControl.Update();

                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
        }

        /// <summary>
        /// Delete given structure
        /// </summary>
        public void RemoveStructure(string structureName)
        {
            try
            {
                string deleteString = Utils.ReadPrompt(Strings.StringDeleteStructureTitle, "Erase structure");
                string deleteStringQsts = Utils.ReadPrompt(Strings.StringDeleteStructureConfirmation, "Delete the selected structure?");

                // Nothing changes unless the user answers Yes; the undo-scoped database work
                // starts only after that answer.
                var result = MessageBox.Show(deleteStringQsts, deleteString, MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (MessageBoxResult.Yes == result)
                {
                    LocalTransactionManager.BeginSafeCodeUndo();

                    ProjectExplorerCommands.DeleteStructure(structureName);
                    CreateStructuresTree();
                    // After the deletion the tree may be empty, and activation is skipped then.
                    // Otherwise the database's active structure is selected.
                    if (treeViewStructure.Items.Count > 0)
                        treeViewStructure.ActivateItem(ProjectExplorerInquirer.GetActiveStructureName());
                    btnRemoveStructure.IsEnabled = treeViewStructure.Items.Count > 1;
                    if (btnRemoveStructure.IsEnabled)
                        Utils.SetStyle(btnRemoveStructure, "RemoveStructureBtnStyle", this);
                    else
                        Utils.SetStyle(btnRemoveStructure, "RemoveStructureBtnStyleInactive", this);
                    EnableDisableControls();

                    if (Utils.CurrentWorkPlanesControl != null)
                        Utils.CurrentWorkPlanesControl.Update();

                    LocalTransactionManager.EndSafeCode();
                }
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
        }

        /// <summary>
        /// Fills the structure tree from the database and makes sure at least one structure exists
        /// and one is active. Example: an empty drawing gets one structure named by
        /// GetNextAvailableStructureName, e.g. "Structure 1". If the database then reports no
        /// active structure, the first one in the list is activated.
        /// </summary>
        public void CreateStructuresTree()
        {
            LocalTransactionManager.BeginSafeCode();

            // TVType sets the kind of items the tree holds; each of the five Create*Tree methods
            // sets its own.
            treeViewStructure.TVType = TreeViewType.kStructure;

            List<BuildingStructureObject> tempList = ProjectExplorerInquirer.GetStructures();

            // If structures are not defined, create first structure
            if (tempList.Count == 0)
            {
                // The list is read again after the creation, so it now holds the new structure.
                // With exactly one structure, remove is disabled.
                ProjectExplorerCommands.CreateStructure(GetNextAvailableStructureName());
                tempList = ProjectExplorerInquirer.GetStructures();
                btnRemoveStructure.IsEnabled = tempList.Count > 1;
                if (btnRemoveStructure.IsEnabled)
                    Utils.SetStyle(btnRemoveStructure, "RemoveStructureBtnStyle", this);
                else
                    Utils.SetStyle(btnRemoveStructure, "RemoveStructureBtnStyleInactive", this);

            }
            // Brings the WPF structure tree in line with tempList before the active item is
            // checked.
            Utils.SynchronizeWPFTreeWithAS(treeViewStructure, tempList);

            // Activate first structure name 
            if (tempList.Count > 0)
            {
                // If database has not active structure, set for active structure first structure
                if (string.IsNullOrEmpty(ProjectExplorerInquirer.GetActiveStructureName()))
                {
                    // The structure's name is read through its Parent, the same way as in
                    // GetNextAvailableStructureName and DisableASFilters.
                    ProjectExplorerCommands.ActivateStructure(tempList[0].Parent.GetStructureName(tempList[0]));
                }

                // The tree's active item changes only when it differs from the database's active
                // name, so a rebuild that keeps the same active structure leaves the selection
                // alone.
                if (ProjectExplorerInquirer.GetActiveStructureName() != treeViewStructure.ActiveItemName)
                    treeViewStructure.ActivateItem(ProjectExplorerInquirer.GetActiveStructureName());
            }

            LocalTransactionManager.EndSafeCode();
        }

        /// <summary>
        /// Loads the model view tree of the structure selected in the structure tree. This method
        /// and the next three differ only in the tree type and the target WPF tree. All four read
        /// treeViewStructure.ActiveItemName, so they must run after the active structure is set.
        /// </summary>
        private void CreateModelViewsTree()
        {
            LocalTransactionManager.BeginSafeCode();
            treeViewModel.TVType = TreeViewType.kModelView;
            BuildingStructureTreeObjectData modelViewsRoot = ProjectExplorerInquirer.GetTreeRoot(treeViewStructure.ActiveItemName, TreeViewType.kModelView);
            Utils.SynchronizeWPFTreeWithAS(treeViewModel, modelViewsRoot);
            LocalTransactionManager.EndSafeCode();
        }

        /// <summary>
        /// Public, and called again after level changes, e.g. by CreateLevel and
        /// ShowLevelProperties.
        /// </summary>
        public void CreateLevelsTree()
        {
            LocalTransactionManager.BeginSafeCode();
            treeViewLevel.TVType = TreeViewType.kLevel;
            BuildingStructureTreeObjectData levelsRoot = ProjectExplorerInquirer.GetTreeRoot(treeViewStructure.ActiveItemName, TreeViewType.kLevel);
            Utils.SynchronizeWPFTreeWithAS(treeViewLevel, levelsRoot);
            LocalTransactionManager.EndSafeCode();
        }

        /// <summary>
        /// Same pattern for groups, using TreeViewType.kGroup.
        /// </summary>
        private void CreateGroupsTree()
        {
            LocalTransactionManager.BeginSafeCode();
            treeViewGroups.TVType = TreeViewType.kGroup;
            BuildingStructureTreeObjectData tempRoot = ProjectExplorerInquirer.GetTreeRoot(treeViewStructure.ActiveItemName, TreeViewType.kGroup);
            Utils.SynchronizeWPFTreeWithAS(treeViewGroups, tempRoot);
            LocalTransactionManager.EndSafeCode();
        }
        
        /// <summary>
        /// Same pattern for queries, using TreeViewType.kQuery.
        /// </summary>
        private void CreateQueriesTree()
        {
            LocalTransactionManager.BeginSafeCode();
            treeViewQueries.TVType = TreeViewType.kQuery;
            BuildingStructureTreeObjectData tempRoot = ProjectExplorerInquirer.GetTreeRoot(treeViewStructure.ActiveItemName, TreeViewType.kQuery);
            Utils.SynchronizeWPFTreeWithAS(treeViewQueries, tempRoot);
            LocalTransactionManager.EndSafeCode();
        }

        /// <summary>
        /// Returns the base name, a space and the smallest positive number not used by an existing
        /// structure name of that form.
        /// </summary>
        public static string GetNextAvailableStructureName()
        {
            // defaultStructureName is set by InitializeGUI. Before any control has been
            // constructed it is null, and null plus " " gives a base of a single space.
            string sBaseStructureName = defaultStructureName + " ";
            int nIndex = 1;
            try
            {
                LocalTransactionManager.BeginSafeCode();

                List<BuildingStructureObject> oList = ProjectExplorerInquirer.GetStructures();

                List<int> nIntList = new List<int>();
                foreach (BuildingStructureObject bso in oList)
                {
                    // Entries without a Parent are skipped because the name is read through the
                    // Parent.
                    if (null != bso && null != bso.Parent)
                    {
                        String sItem = bso.Parent.GetStructureName(bso);
                        if (sItem.StartsWith(sBaseStructureName))
                        {
                            string temp = sItem.Substring(sBaseStructureName.Length);
                            int tempValue = 0;
                            // Only exact decimal suffixes count. TryParse alone would accept "03",
                            // "+3" or " 3", but the ToString round trip rejects them. Example:
                            // "Structure 3" adds 3, while "Structure 03" and "Structure A" add
                            // nothing.
                            if (int.TryParse(temp, out tempValue) && (tempValue.ToString() == temp))
                            {
                                nIntList.Add(tempValue);
                            }
                        }
                    }
                }

                bool bReady = false;
                nIntList.Sort();
                // Steps nIndex up from 1 past every taken number. Example: taken numbers [1, 3]
                // give 1 taken, then 2 free, so "Structure 2". An empty list gives "Structure 1".
                while (!bReady)
                {
                    if (nIntList.Contains(nIndex))
                        nIndex++;
                    else
                        bReady = true;
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                // If anything throws, the name is still built from the value nIndex had reached,
                // which is at least 1.
                ExceptionHandler.HandleSafeCode(exc);
            }

            return sBaseStructureName + nIndex.ToString();
        }

        /// <summary>
        /// Marks the named structure active in the tree and in the database, then reloads the four
        /// per-structure trees, whose roots are looked up by the structure tree's active name.
        /// </summary>
        public void ActivateStructure(string structureName)
        {
            // Force clear any active / on flag on the tree
            foreach (WPFTreeViewItem item in treeViewStructure.Items)
            {
                // Clears kActive and kOn on every top-level item, so afterwards only the named
                // item carries them.
                item.RemoveStatus(TreeViewItemStatus.kActive);
                item.RemoveStatus(TreeViewItemStatus.kOn);
            }
            // The name must be present in the structure tree, because the found item is used
            // directly.
            WPFTreeViewItem structureItem = treeViewStructure.FindItem(structureName);
            structureItem.AddStatus(TreeViewItemStatus.kActive);
            structureItem.AddStatus(TreeViewItemStatus.kOn);
            treeViewStructure.ActiveItem = structureItem;

            LocalTransactionManager.BeginSafeCode();
            // The database is written only when it disagrees with the tree, so activating the
            // already active structure causes no database change.
            if (treeViewStructure.ActiveItemName != ProjectExplorerInquirer.GetActiveStructureName())
                ProjectExplorerCommands.ActivateStructure(treeViewStructure.ActiveItemName);
            LocalTransactionManager.EndSafeCode();

            // Must follow the ActiveItem assignment above, since each Create*Tree reads
            // treeViewStructure.ActiveItemName.
            CreateModelViewsTree();
            CreateLevelsTree();
            CreateQueriesTree();
            CreateGroupsTree();

            // Enablement is recomputed after the reload because the level, group and query counts
            // of the new structure drive several rules.
            EnableDisableControls();

            if (Utils.CurrentWorkPlanesControl != null)
                Utils.CurrentWorkPlanesControl.Update();
        }
        #endregion

        #region CHECKOUT / CHECKIN METHODS

        /// <summary>
        /// Check out Structures Panel
        /// </summary>
        private void CheckOutStructuresPanel()
        {
            try
            {
                // No check-out is attempted when the cached flag already says checked out. After
                // the command, the flag is re-read from the database instead of being set to true,
                // so a failed check-out leaves it false.
                if (!structuresPanelIsCheckedOut)
                {
                    LocalTransactionManager.BeginSafeCode();
                    // check out panel
                    ProjectExplorerCommands.CheckOutPanel("", TreeViewType.kStructure);
                    structuresPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut("", TreeViewItemType.kStructure);
                    LocalTransactionManager.EndSafeCode();
                }
                // Runs whether or not a check-out was attempted. All five panel check-out methods
                // pass the same key and text here.
                Utils.SetCheckOutErrorMessageInfo(Strings.StringLevelsPanelCheckOutNotPossible, "Check out is not possible!");

                // Refreshes the lock-button styles and the enablement; its property reads
                // overwrite the flag from the database once more.
                EnableDisableControls();

            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
        }

        /// <summary>
        /// Check out Levels Panel
        /// </summary>
        private void CheckOutLevelsPanel()
        {
            try
            {
                // Same pattern as CheckOutStructuresPanel, for the levels panel of the active
                // structure.
                if (!levelsPanelIsCheckedOut)
                {
                    LocalTransactionManager.BeginSafeCode();
                    // check out levels panel
                    ProjectExplorerCommands.CheckOutPanel(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kLevel);
                    levelsPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kLevel);
                    LocalTransactionManager.EndSafeCode();
                }
                Utils.SetCheckOutErrorMessageInfo(Strings.StringLevelsPanelCheckOutNotPossible, "Check out is not possible!");

                EnableDisableControls();

            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
        }

        /// <summary>
        /// Check out Model Views Panel
        /// </summary>
        private void CheckOutModelViewsPanel()
        {
            try
            {
                // Same pattern, for the model views panel of the active structure.
                if (!modelViewsPanelIsCheckedOut)
                {
                    LocalTransactionManager.BeginSafeCode();
                    // check out model views panel
                    ProjectExplorerCommands.CheckOutPanel(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kModelView);
                    modelViewsPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kModelView);
                    LocalTransactionManager.EndSafeCode();
                }
                Utils.SetCheckOutErrorMessageInfo(Strings.StringLevelsPanelCheckOutNotPossible, "Check out is not possible!");

                EnableDisableControls();

            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }

        }

        /// <summary>
        /// Check out Groups Panel
        /// </summary>
        private void CheckOutGroupsPanel()
        {
            try
            {
                // Same pattern, for the groups panel of the active structure.
                if (!groupsPanelIsCheckedOut)
                {
                    LocalTransactionManager.BeginSafeCode();
                    // check out groups panel
                    ProjectExplorerCommands.CheckOutPanel(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kGroup);
                    // The command takes TreeViewType.kGroup, while the state check reads
                    // TreeViewItemType.kGroups.
                    groupsPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kGroups);
                    LocalTransactionManager.EndSafeCode();
                }
                Utils.SetCheckOutErrorMessageInfo(Strings.StringLevelsPanelCheckOutNotPossible, "Check out is not possible!");

                EnableDisableControls();

            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }

        }

        /// <summary>
        /// Check out Queries Panel
        /// </summary>
        private void CheckOutQueriesPanel()
        {
            try
            {
                // Same pattern, for the queries panel of the active structure.
                if (!queriesPanelIsCheckedOut)
                {
                    LocalTransactionManager.BeginSafeCode();
                    // check out queries panel
                    ProjectExplorerCommands.CheckOutPanel(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kQuery);
                    queriesPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kQuery);
                    LocalTransactionManager.EndSafeCode();
                }
                Utils.SetCheckOutErrorMessageInfo(Strings.StringLevelsPanelCheckOutNotPossible, "Check out is not possible!");

                EnableDisableControls();

            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }

        }
        #endregion

        #region LEVELS METHODS
        /// <summary>
        /// Opens the level creation dialog for a reference level and then creates the new level
        /// above or below it, whichever the dialog reports. After a successful creation it places
        /// the node, rebuilds the level tree, activates the new level and updates clips and the
        /// work planes control.
        /// </summary>
        public void CreateLevel(string referenceLevelName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                // The index is read before the dialog; SetLastLevelIndex stores it only after a
                // successful creation.
                int lastLevelIndex = ProjectExplorerInquirer.GetNextLevelIndex(treeViewStructure.ActiveItemName);
                // The last argument is true here and false in CreateLevelBelow.
                FormLevelCreation form = new FormLevelCreation(referenceLevelName, lastLevelIndex, treeViewStructure.ActiveItemName, true);
                Utils.SetWindowOwner(this, form);
                // ShowDialog returns bool?, so the comparison with true treats both a cancel
                // (false) and null as "not confirmed"; the same check is used for every dialog in
                // this class.
                if (true == form.ShowDialog())
                {
                    if (form.IsCreateAbove())
                    {
                        // A null result means no level was created; no tree or clip update follows
                        // then. CreateLevelAbove takes the reference level before the altitude,
                        // while CreateLevelBelow takes the altitude first.
                        if (null != ProjectExplorerCommands.CreateLevelAbove(treeViewStructure.ActiveItemName, form.LevelName, form.LevelHeight, form.ReferenceLevel, form.LevelAltitude))
                        {
                            // Places the new node relative to the reference in the stored level
                            // tree. The last argument is false on the above path and true on the
                            // below path, and the same pairing is used for the work plane tree
                            // further down.
                            ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kLevel, form.LevelName, form.ReferenceLevel, false);
                            // The rebuild must come before ActivateLevel, which finds the new name
                            // in the WPF level tree.
                            CreateLevelsTree();
                            ProjectExplorerInquirer.SetLastLevelIndex(treeViewStructure.ActiveItemName, lastLevelIndex);
                            // false keeps the on state of the other levels; only the active mark
                            // moves to the new level.
                            ActivateLevel(form.LevelName, false);
                            // Called with argument 0 after each level creation, copy and
                            // deactivation in this class.
                            BuildingStructureFunctionalities.updateClips(0);
                            treeViewModel.Refresh();
                            EnableDisableControls();

                            if (Utils.CurrentWorkPlanesControl != null)
                            {
                                // The matching work plane node is placed only while Utils holds a
                                // work planes control.
                                ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane, form.LevelName, form.ReferenceLevel, false);
                                Utils.CurrentWorkPlanesControl.Update();
                            }

                            // Opens the model expander so the new level is visible; the level tree
                            // is no longer empty at this point.
                            expanderModel.IsExpanded = true;
                        }
                    }
                    else
                    {
                        // Below path: the same steps as above, with true as the DropNodeOn flag
                        // and the CreateLevelBelow argument order.
                        if (null != ProjectExplorerCommands.CreateLevelBelow(treeViewStructure.ActiveItemName, form.LevelName, form.LevelHeight, form.LevelAltitude, form.ReferenceLevel))
                        {
                            ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kLevel, form.LevelName, form.ReferenceLevel, true);
                            CreateLevelsTree();
                            ProjectExplorerInquirer.SetLastLevelIndex(treeViewStructure.ActiveItemName, lastLevelIndex);
                            ActivateLevel(form.LevelName, false);
                            BuildingStructureFunctionalities.updateClips(0);
                            treeViewModel.Refresh();
                            EnableDisableControls();

                            if (Utils.CurrentWorkPlanesControl != null)
                            {
                                ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane, form.LevelName, form.ReferenceLevel, true);
                                Utils.CurrentWorkPlanesControl.Update();
                            }

                            expanderModel.IsExpanded = true;
                        }
                    }
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        /// <summary>
        /// A variant fixed to the below case: it passes false to the dialog and always calls
        /// CreateLevelBelow. Unlike CreateLevel, it neither refreshes the model tree nor opens the
        /// model expander.
        /// </summary>
        public void CreateLevelBelow(string referenceLevelName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                int lastLevelIndex = ProjectExplorerInquirer.GetNextLevelIndex(treeViewStructure.ActiveItemName);
                // The reference name and index are handed to the dialog, which returns the final
                // name, height, altitude and reference.
                FormLevelCreation form = new FormLevelCreation(referenceLevelName, lastLevelIndex, treeViewStructure.ActiveItemName, false);
                Utils.SetWindowOwner(this, form);
                if (true == form.ShowDialog())
                {
                    if (null != ProjectExplorerCommands.CreateLevelBelow(treeViewStructure.ActiveItemName, form.LevelName, form.LevelHeight, form.LevelAltitude, form.ReferenceLevel))
                    {
                        ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kLevel, form.LevelName, form.ReferenceLevel, true);
                        CreateLevelsTree();
                        ProjectExplorerInquirer.SetLastLevelIndex(treeViewStructure.ActiveItemName, lastLevelIndex);
                        ActivateLevel(form.LevelName, false);
                        BuildingStructureFunctionalities.updateClips(0);
                        EnableDisableControls();

                        if (Utils.CurrentWorkPlanesControl != null)
                        {
                            ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane, form.LevelName, form.ReferenceLevel, true);
                            Utils.CurrentWorkPlanesControl.Update();
                        }
                    }
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }

        }

        /// <summary>
        /// Copies a level above the reference without a dialog. The new name is built from the
        /// Level prompt and the next index, e.g. "Level 4" when GetNextLevelIndex returns 4.
        /// </summary>
        public void CopyLevelAbove(string referenceLevelName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                
                // Get reference level
                LevelObject level = ProjectExplorerInquirer.GetLevelObject(treeViewStructure.ActiveItemName, referenceLevelName);
                if (null != level)
                {
                    // Create new level
                    int lastLevelIndex = ProjectExplorerInquirer.GetNextLevelIndex(treeViewStructure.ActiveItemName);
                    // The generated name is not checked against existing level names here.
                    string sNewLevelName = Utils.ReadPrompt(Strings.StringLevel, "Level") + " " + lastLevelIndex.ToString();

                    // Both heights start at the default, and a nonzero return from a Calculate
                    // call counts as success. Because of &&, a failed first call skips the second,
                    // so the absolute height then stays at the default.
                    double dMainPlaneHeight = defaultLevelHeight;
                    double dMainPlaneAbsHeight = defaultLevelHeight;
                    if (0 != level.CalculateMainPlaneHeight(ref dMainPlaneHeight) && 0 != level.CalculateMainPlaneAbsoluteHeight(ref dMainPlaneAbsHeight))
                    {
                        // New altitude = reference altitude + reference plane height. Example: a
                        // reference at 6000 with height 3000 gives 9000.
                        dMainPlaneAbsHeight += dMainPlaneHeight;
                    }

                    // A null result means the copy failed; the tree, index and clips are then left
                    // alone.
                    if (null != ProjectExplorerCommands.CopyLevelAbove(level, sNewLevelName, dMainPlaneAbsHeight))
                    {
                        ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kLevel, sNewLevelName, referenceLevelName, false);
                        CreateLevelsTree();
                        ProjectExplorerInquirer.SetLastLevelIndex(treeViewStructure.ActiveItemName, lastLevelIndex);
                        ActivateLevel(sNewLevelName, false);
                        BuildingStructureFunctionalities.updateClips(0);
                        EnableDisableControls();

                        if (Utils.CurrentWorkPlanesControl != null)
                        {
                            ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane, sNewLevelName, referenceLevelName, false);
                            Utils.CurrentWorkPlanesControl.Update();
                        }
                    }
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
        }

        /// <summary>
        /// Copies a level below the reference, with the same naming and follow-up steps as
        /// CopyLevelAbove but its own height rule.
        /// </summary>
        public void CopyLevelBelow(string referenceLevelName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                
                // Get reference level
                LevelObject level =  ProjectExplorerInquirer.GetLevelObject(treeViewStructure.ActiveItemName, referenceLevelName);
                if (null != level)
                {
                    // Create new level
                    int lastLevelIndex = ProjectExplorerInquirer.GetNextLevelIndex(treeViewStructure.ActiveItemName);
                    string sNewLevelName = Utils.ReadPrompt(Strings.StringLevel, "Level") + " " + lastLevelIndex.ToString();

                    double dMainPlaneHeight = defaultLevelHeight;
                    double dMainPlaneAbsHeight = defaultLevelHeight;
                    // Unlike the above variant, the two calculations are independent. A failed
                    // height falls back to the default, and a failed absolute height skips the
                    // subtraction.
                    if (0 == level.CalculateMainPlaneHeight(ref dMainPlaneHeight))
                    {
                        dMainPlaneHeight = defaultLevelHeight;
                    }
                    if (0 != level.CalculateMainPlaneAbsoluteHeight(ref dMainPlaneAbsHeight))
                    {
                        // New altitude = reference altitude − height. Example: a reference at 6000
                        // with height 3000 gives 3000. With a failed height and a default of 3500,
                        // it gives 6000 − 3500 = 2500.
                        dMainPlaneAbsHeight -= dMainPlaneHeight;
                    }

                    if (null != ProjectExplorerCommands.CopyLevelBelow(level, sNewLevelName, dMainPlaneAbsHeight))
                    {
                        ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kLevel, sNewLevelName, referenceLevelName, true);
                        CreateLevelsTree();
                        ProjectExplorerInquirer.SetLastLevelIndex(treeViewStructure.ActiveItemName, lastLevelIndex);
                        ActivateLevel(sNewLevelName, false);
                        BuildingStructureFunctionalities.updateClips(0);
                        EnableDisableControls();

                        if (Utils.CurrentWorkPlanesControl != null)
                        {
                            ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane, sNewLevelName, referenceLevelName, true);
                            Utils.CurrentWorkPlanesControl.Update();
                        }
                    }
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }
        #endregion

        #region MODEL VIEWS METHODS
        /// <summary>
        /// The command takes no arguments, so the name and placement of the new model view come
        /// from the command layer. The tree is refreshed after the pair is closed.
        /// </summary>
        public void CreateModelView()
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                ProjectExplorerCommands.CreateModelView();
                LocalTransactionManager.EndSafeCode();

                treeViewModel.Refresh();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
        }

        /// <summary>
        /// Deletes a level or a whole level folder of the active structure. For a folder, each
        /// child level is deleted without the per-item inquiry and subfolders recurse. The folder
        /// node is then removed from both the level tree and the work plane tree.
        /// </summary>
        public void RemoveTreeLevelItem(string itemName)
        {
            try
            {
                WPFTreeViewItem item = treeViewLevel.FindItem(itemName);
                if (null != item)
                {
                    LocalTransactionManager.BeginSafeCode();
                    // kFolder status marks folder nodes; any other item is treated as a level.
                    if (item.HasStatus(TreeViewItemStatus.kFolder))
                    {
                        // Folder
                        for (int i = 0; i < item.Items.Count; i++)
                        {
                            WPFTreeViewItem childItem = item.Items[i] as WPFTreeViewItem;
                            if (null != childItem)
                            {
                                if (childItem.HasStatus(TreeViewItemStatus.kFolder))
                                {
                                    // Nested folders are handled by recursion, and each recursive
                                    // call opens its own BeginSafeCode pair.
                                    RemoveTreeLevelItem(childItem.TVIName);
                                }
                                else
                                {
                                    // false turns off the inquiry for levels deleted as part of a
                                    // folder.
                                    ProjectExplorerCommands.DeleteLevel(ProjectExplorerInquirer.GetActiveStructureName(), childItem.TVIName, false);
                                }
                            }
                        }
                        // The folder is removed by name from both stored trees, since CreateFolder
                        // creates level folders in both the level and work plane trees under one
                        // name.
                        ProjectExplorerCommands.RemoveTreeNode(treeViewStructure.ActiveItemName, TreeViewType.kLevel, itemName);
                        ProjectExplorerCommands.RemoveTreeNode(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane, itemName);
                    }
                    else
                    {
                        // leaf
                        LevelObject level = ProjectExplorerInquirer.GetLevelObject(treeViewStructure.ActiveItemName, itemName);
                        if (null != level)
                        {
                            // Tag must hold a boxed MessageBoxResult here, or the cast throws. Yes
                            // turns on the inquiry flag passed to DeleteLevel.
                            bool bInquireBeforeRemove = ((MessageBoxResult)this.Tag == MessageBoxResult.Yes);
                            ProjectExplorerCommands.DeleteLevel(ProjectExplorerInquirer.GetActiveStructureName(), itemName, bInquireBeforeRemove);
                        }
                    }
                    treeViewModel.Refresh();
                    EnableDisableControls();
                    if (Utils.CurrentWorkPlanesControl != null)
                        Utils.CurrentWorkPlanesControl.Update();

                    LocalTransactionManager.EndSafeCode();
                }
                // Runs again outside the if, so enablement is also refreshed when the name is not
                // in the tree.
                EnableDisableControls();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
        }

        /// <summary>
        /// Same structure as RemoveTreeLevelItem. Here leaves are deleted through the model view
        /// object's DelFromDb, and for a folder only the model view tree node is removed.
        /// </summary>
        public void RemoveModelViewItem(string itemName)
        {
            try
            {
                WPFTreeViewItem item = treeViewModel.FindItem(itemName);
                if (null != item)
                {
                    LocalTransactionManager.BeginSafeCode();
                    if (item.HasStatus(TreeViewItemStatus.kFolder))
                    {
                        // Folder
                        for (int i = 0; i < item.Items.Count; i++)
                        {
                            WPFTreeViewItem childItem = item.Items[i] as WPFTreeViewItem;
                            if (null != childItem)
                            {
                                if (childItem.HasStatus(TreeViewItemStatus.kFolder))
                                {
                                    RemoveModelViewItem(childItem.TVIName);
                                }
                                else
                                {
                                    ModelViewObject modelView = ProjectExplorerInquirer.GetModelViewObject(ProjectExplorerInquirer.GetActiveStructureName(), childItem.TVIName);
                                    if (null != modelView)
                                    {
                                        // Child names with no model view object are skipped.
                                        modelView.DelFromDb();
                                    }
                                }
                            }
                        }
                        ProjectExplorerCommands.RemoveTreeNode(treeViewStructure.ActiveItemName, TreeViewType.kModelView, itemName);
                    }
                    else
                    {
                        // leaf
                        ModelViewObject modelView = ProjectExplorerInquirer.GetModelViewObject(ProjectExplorerInquirer.GetActiveStructureName(), itemName);
                        if (null != modelView)
                        {
                            modelView.DelFromDb();
                        }
                    }
                    treeViewModel.Refresh();
                    EnableDisableControls();
                    LocalTransactionManager.EndSafeCode();
                }
                EnableDisableControls();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
        }

        /// <summary>
        /// Moves the active mark to levelName in the WPF tree and in the database. With
        /// turnOtherLevelsOff true, every level is first switched off, so the new one ends up as
        /// the only level on. With false, the others keep their on state.
        /// </summary>
        public void ActivateLevel(string levelName, bool turnOtherLevelsOff)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                // Every level loses kActive, whatever the database result below.
                foreach (WPFTreeViewItem item in treeViewLevel.GetAllItems(false))
                {
                    item.RemoveStatus(TreeViewItemStatus.kActive);
                    if (turnOtherLevelsOff)
                    {
                        item.RemoveStatus(TreeViewItemStatus.kOn);
                        ProjectExplorerCommands.TurnItemOnOff(item.TVIName, false, TreeViewType.kLevel);
                    }
                }
                WPFTreeViewItem newActive = treeViewLevel.FindItem(levelName);
                // The tree marks the level active and on only if the database accepts the
                // activation; otherwise no item keeps the kActive mark.
                if (ProjectExplorerCommands.ActivateLevel(treeViewStructure.ActiveItemName, levelName))
                {
                    newActive.AddStatus(TreeViewItemStatus.kActive);
                    newActive.AddStatus(TreeViewItemStatus.kOn);
                    treeViewLevel.ActiveItem = newActive;

                    ProjectExplorerCommands.TurnItemOnOff(levelName, true, TreeViewType.kLevel);
                }
                EnableDisableControls();

                if (Utils.CurrentWorkPlanesControl != null)
                    Utils.CurrentWorkPlanesControl.Update();

                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        /// <summary>
        /// Passes the box visibility switch to the command layer inside an undo-scoped pair; no
        /// tree is refreshed here.
        /// </summary>
        public void TurnModelViewBoxVisibilityOnOff(string itemName, bool turnOn, TreeViewType type)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                ProjectExplorerCommands.TurnModelViewBoxVisibilityOnOff(itemName, turnOn, type);

                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }

        }
        #endregion

        #region QUERIES METHODS
        /// <summary>
        /// Deletes a group or a folder of groups. Each group is switched off before it is deleted.
        /// The clip update runs once at the end, and only if at least one deleted group was
        /// visible.
        /// </summary>
        public void RemoveGroupsItem(string itemName)
        {
            try
            {
                WPFTreeViewItem item = treeViewGroups.FindItem(itemName);
                if (null != item)
                {
                    LocalTransactionManager.BeginSafeCode();
                    if (item.HasStatus(TreeViewItemStatus.kFolder))
                    {
                        // Folder
                        int visible = 0;
                        for (int i = 0; i < item.Items.Count; i++)
                        {
                            WPFTreeViewItem childItem = item.Items[i] as WPFTreeViewItem;
                            if (null != childItem)
                            {
                                if (childItem.HasStatus(TreeViewItemStatus.kFolder))
                                {
                                    RemoveGroupsItem(childItem.TVIName);
                                }
                                else
                                {
                                    ObjectsGroup group = ProjectExplorerInquirer.GetObjectsGroup(ProjectExplorerInquirer.GetActiveStructureName(), childItem.TVIName);
                                    if (null != group)
                                    {
                                        // Visible is summed as an integer, and any positive total
                                        // triggers the clip update. Example: groups with Visible 1
                                        // and 0 give 1, so updateClips runs once.
                                        visible += group.Visible;
                                        // Switching off goes through TurnItemOnOff, which opens
                                        // its own undo-scoped pair nested in this one.
                                        TurnItemOnOff(childItem.TVIName, false, TreeViewType.kGroup);
                                        group.DelFromDb();
                                    }
                                }
                            }
                        }
                        if ( visible > 0)
                            BuildingStructureFunctionalities.updateClips(0);

                        // The folder node is removed under the database's active structure name,
                        // while the level and model view removals use the tree's active item name.
                        ProjectExplorerCommands.RemoveTreeNode(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kGroup, itemName);
                    }
                    else
                    {
                        // leaf
                        ObjectsGroup group = ProjectExplorerInquirer.GetObjectsGroup(ProjectExplorerInquirer.GetActiveStructureName(), itemName);
                        if (null != group)
                        {
                            int visible = group.Visible;
                            TurnItemOnOff(itemName, false, TreeViewType.kGroup);
                            group.DelFromDb();
                            if ( visible > 0)
                                BuildingStructureFunctionalities.updateClips(0);
                        }
                    }
                    LocalTransactionManager.EndSafeCode();
                }
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
        }

        /// <summary>
        /// Same pattern as RemoveGroupsItem, for queries, except that queries are deleted without
        /// being switched off first.
        /// </summary>
        public void RemoveQueriesItem(string itemName) 
        {
            try
            {
                WPFTreeViewItem item = treeViewQueries.FindItem(itemName);
                if (null != item)
                {
                    LocalTransactionManager.BeginSafeCode();
                    if (item.HasStatus(TreeViewItemStatus.kFolder))
                    {
                        // Folder
                        int visible = 0;
                        for (int i = 0; i < item.Items.Count; i++)
                        {
                            WPFTreeViewItem childItem = item.Items[i] as WPFTreeViewItem;
                            if (null != childItem)
                            {
                                if (childItem.HasStatus(TreeViewItemStatus.kFolder))
                                {
                                    RemoveQueriesItem(childItem.TVIName);
                                }
                                else
                                {
                                    ObjectsQuery query = ProjectExplorerInquirer.GetQueriesObject(ProjectExplorerInquirer.GetActiveStructureName(), childItem.TVIName);
                                    visible += query.Visible;
                                    query.DelFromDb();
                                }
                            }
                        }
                        if (visible > 0)
                            BuildingStructureFunctionalities.updateClips(0);

                        ProjectExplorerCommands.RemoveTreeNode(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kQuery, itemName);
                    }
                    else
                    {
                        // leaf
                        ObjectsQuery query = ProjectExplorerInquirer.GetQueriesObject(ProjectExplorerInquirer.GetActiveStructureName(), itemName);
                        if (null != query)
                        {
                            // Visibility is read before DelFromDb, the same order as in the groups
                            // branch.
                            int visible = query.Visible;
                            query.DelFromDb();
                            if (visible > 0)
                                BuildingStructureFunctionalities.updateClips(0);
                        }
                    }
                    LocalTransactionManager.EndSafeCode();
                }
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
        }

        /// <summary>
        /// Undo-scoped wrapper around the command; this class calls it from RemoveGroupsItem.
        /// </summary>
        public void TurnItemOnOff(string itemName, bool turnOn, TreeViewType type)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                ProjectExplorerCommands.TurnItemOnOff(itemName, turnOn, type);
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        /// <summary>
        /// Passes only the active structure and the group name; the command layer decides which
        /// elements are added.
        /// </summary>
        public void AddElementsToGroup(string groupName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                ProjectExplorerCommands.AddElementsToGroup(ProjectExplorerInquirer.GetActiveStructureName(), groupName);
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        public void RemoveElementsFromGroup(string groupName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                ProjectExplorerCommands.RemoveElementsFromGroup(ProjectExplorerInquirer.GetActiveStructureName(), groupName);
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }

        }

        /// <summary>
        /// Creates a group with the first free name built from the Group prompt and puts it in
        /// folderName. A null folderName, as BtnCreateNewGroup_Click passes, is handed on as it is.
        /// </summary>
        public void CreateGroup(string folderName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                string groupName = Utils.ReadPrompt(Strings.StringGroup, "Group");
                string name = groupName;
                List<string> itemNames = ProjectExplorerInquirer.GetAllItems(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kGroup);
                int i = 1;
                // The first candidate has no number. Example: with "Group" and "Group 1" taken,
                // the loop tries "Group 1" and then "Group 2", which is free.
                while (itemNames.Contains(name))
                {
                    name = groupName + " " + (i).ToString();
                    i++;
                }

                // Only a non-null result opens the groups expander; refreshing the tree is left to
                // the caller.
                if (null != ProjectExplorerCommands.CreateGroup(name, folderName))
                {
                    expanderGroups.IsExpanded = true;
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        /// <summary>
        /// Opens the query properties with an empty query name in folderName. A nonzero return
        /// opens the queries expander, and the caller refreshes the tree.
        /// </summary>
        public void CreateQuery(string folderName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                if (0 != ProjectExplorerCommands.ShowQueryProperties("", folderName, 0, 1))
                {
                    expanderQueries.IsExpanded = true;
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }
        #endregion

        #region SUPPORT METHODS
        /// <summary>
        /// A full object check-out is attempted only while the owning panel is checked out;
        /// otherwise nothing happens and no message is set. The last argument false sets it apart
        /// from the partial variants below, which pass true.
        /// </summary>
        public void CheckOutStructure(string structureName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                if (structuresPanelIsCheckedOut)
                {
                    ProjectExplorerCommands.CheckOutObject(treeViewStructure.ActiveItemName, structureName, TreeViewItemType.kStructure, false);
                    Utils.SetCheckOutErrorMessageInfo(Strings.StringCheckOutStructureError, "Structure cannot be checked out.");
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        public void CheckOutLevel(string levelName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                if (levelsPanelIsCheckedOut)
                {
                    ProjectExplorerCommands.CheckOutObject(treeViewStructure.ActiveItemName, levelName, TreeViewItemType.kLevel, false);
                    Utils.SetCheckOutErrorMessageInfo(Strings.StringCheckOutLevelError, "Level cannot be checked out.");
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        /// <summary>
        /// The partial variants skip the panel check and call CheckOutObject with true.
        /// </summary>
        public void PartiallyCheckOutLevel(string levelName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                ProjectExplorerCommands.CheckOutObject(treeViewStructure.ActiveItemName, levelName, TreeViewItemType.kLevel, true);
                Utils.SetCheckOutErrorMessageInfo(Strings.StringPartiallyCheckOutLevelError, "Level cannot be partially checked out.");
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        public void CheckOutModelView(string modelViewName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                if (modelViewsPanelIsCheckedOut)
                {
                    ProjectExplorerCommands.CheckOutObject(treeViewStructure.ActiveItemName, modelViewName, TreeViewItemType.kModelView, false);
                    Utils.SetCheckOutErrorMessageInfo(Strings.StringCheckOutModelViewError, "Model view cannot be checked out.");
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        public void PartiallyCheckOutModelView(string modelViewName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                ProjectExplorerCommands.CheckOutObject(treeViewStructure.ActiveItemName, modelViewName, TreeViewItemType.kModelView, true);
                Utils.SetCheckOutErrorMessageInfo(Strings.StringPartiallyCheckOutModelViewError, "Model view cannot be partially checked out.");
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        /// <summary>
        /// Groups use a dedicated CheckOutGroup command for the full check-out, while the partial
        /// one goes through CheckOutObject with kGroups.
        /// </summary>
        public void CheckOutGroup(string groupName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                if (groupsPanelIsCheckedOut)
                {
                    ProjectExplorerCommands.CheckOutGroup(treeViewStructure.ActiveItemName, groupName);
                    Utils.SetCheckOutErrorMessageInfo(Strings.StringCheckOutGroupError, "Group cannot be checked out.");
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        public void PartiallyCheckOutGroup(string groupName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                ProjectExplorerCommands.CheckOutObject(treeViewStructure.ActiveItemName, groupName, TreeViewItemType.kGroups, true);
                Utils.SetCheckOutErrorMessageInfo(Strings.StringPartiallyCheckOutGroupError, "Group cannot be partially checked out.");
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        public void CheckOutQuery(string queryName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                if (queriesPanelIsCheckedOut)
                {
                    ProjectExplorerCommands.CheckOutObject(treeViewStructure.ActiveItemName, queryName, TreeViewItemType.kQuery, false);
                    Utils.SetCheckOutErrorMessageInfo(Strings.StringCheckOutQueryError, "Query cannot be checked out.");
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        public void PartiallyCheckOutQuery(string queryName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                ProjectExplorerCommands.CheckOutObject(treeViewStructure.ActiveItemName, queryName, TreeViewItemType.kQuery, true);
                Utils.SetCheckOutErrorMessageInfo(Strings.StringPartiallyCheckOutQueryError, "Query cannot be partially checked out.");
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }
        #endregion

        #region LEVELS SUPPORT METHODS

        /// <summary>
        /// Removes the active and on marks from levelName, clears the tree's active item and passes
        /// an empty name to the database to clear the active level. levelName must be in the level
        /// tree, since its item is used directly.
        /// </summary>
        public void DeactivateLevel(string levelName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                // deactivate current level
                WPFTreeViewItem oldActive = treeViewLevel.FindItem(levelName);
                oldActive.RemoveStatus(TreeViewItemStatus.kActive);
                oldActive.RemoveStatus(TreeViewItemStatus.kOn);
                // The WPF tree is left with no active level, matching the empty name sent to the
                // database on the next line.
                treeViewLevel.ActiveItem = null;
                ProjectExplorerCommands.ActivateLevel(treeViewStructure.ActiveItemName, "");

                ProjectExplorerCommands.TurnItemOnOff(levelName, false, TreeViewType.kLevel);

                BuildingStructureFunctionalities.updateClips(0);

                EnableDisableControls();
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        /// <summary>
        /// Reads the level's absolute height and that of the level below, which serves as its
        /// reference, then opens the properties dialog. Changes are written back only when the
        /// dialog is confirmed.
        /// </summary>
        public void ShowLevelProperties(string levelName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                LevelObject thisLevel = ProjectExplorerInquirer.GetLevelObject(treeViewStructure.ActiveItemName, levelName);
                double thisLevelHeight = 0;
                double refLevelHeight = 0;
                string refLevelName = "";
                // If the level is not found, the dialog still opens, with zero heights and an
                // empty reference name.
                if (null != thisLevel)
                {
                    thisLevel.CalculateMainPlaneAbsoluteHeight(ref thisLevelHeight);
                    if (null != thisLevel.LevelBelow)
                    {
                        thisLevel.LevelBelow.CalculateMainPlaneAbsoluteHeight(ref refLevelHeight);
                        refLevelName = thisLevel.LevelBelow.Parent.GetStructureItemName(thisLevel.LevelBelow);
                    }
                }

                BuildingStructureManager BSM = BuildingStructureManager.getBuildingStructureManager();
                if (null != BSM)
                {
                    BuildingStructureObject currentBSO = BSM.CurrentBSO;

                    // Any earlier dialog held in the field is closed and dropped before a new one
                    // is made.
                    if (null != formLevelProperties)
                    {
                        formLevelProperties.Close();
                        formLevelProperties = null;
                    }

                    // The last argument is the negation of the levels panel's checked-out state,
                    // read fresh through the property.
                    formLevelProperties = new FormLevelProperties(levelName, thisLevelHeight, refLevelHeight, refLevelName, !IsLevelsPanelCheckedOut);
                    Utils.SetWindowOwner(this, formLevelProperties);
                    if (true == formLevelProperties.ShowDialog())
                    {
                        // set changed name
                        thisLevel.Parent.SetStructureItemName(thisLevel, formLevelProperties.LevelName);
                        // The main working plane is renamed together with the level, so both keep
                        // one name, as in RenameLevel.
                        WorkingPlane levelPlane = thisLevel.MainWorkingPlane;
                        if (null != levelPlane)
                        {
                            levelPlane.Parent.SetStructureItemName(levelPlane, formLevelProperties.LevelName);
                        }

                        // set changed reference / altitude
                        thisLevel.MoveMainPlaneToAbsoluteHeight(formLevelProperties.LevelAltitude);
                        // The altitude move always runs on confirmation; the reference level is
                        // replaced only when its name changed.
                        if (refLevelName != formLevelProperties.ReferenceLevel)
                        {
                            thisLevel.LevelBelow = ProjectExplorerInquirer.GetLevelObject(treeViewStructure.ActiveItemName, formLevelProperties.ReferenceLevel);
                        }

                        CreateLevelsTree();
                        if (Utils.CurrentWorkPlanesControl != null)
                        {

                            Utils.CurrentWorkPlanesControl.Update();
                        }
                        // Hands focus back through Utils after the edit.
                        Utils.FocusToAcad();
                    }
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        /// <summary>
        /// The model view is selected by name first; the properties command itself receives no
        /// name.
        /// </summary>
        public void ShowModelViewProperties(string modelViewName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                ProjectExplorerCommands.SelectObject(ProjectExplorerInquirer.GetActiveStructureName(), modelViewName, TreeViewItemType.kModelView);
                ProjectExplorerCommands.ShowModelViewProperties();
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        /// <summary>
        /// Returns true whenever the dialog is confirmed, even when RenameGroup then finds the new
        /// name taken and renames nothing. It returns false on cancel or exception.
        /// </summary>
        public bool ShowGroupProperties(string groupName)
        {
            bool changedName = false;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                // The flag given to the dialog is the negation of the groups panel's checked-out
                // state.
                bool allowEdit = !IsGroupsPanelCheckedOut;

                // The dialog receives the existing group names of the active structure.
                List<string> itemNames = ProjectExplorerInquirer.GetAllItems(treeViewStructure.ActiveItemName, TreeViewType.kGroup);

                FormGroupProperties form = new FormGroupProperties(allowEdit, groupName, itemNames);
                Utils.SetWindowOwner(this, form);
                if (true == form.ShowDialog())
                {
                    RenameGroup(groupName, form.GroupName);
                    changedName = true;
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            return changedName;
        }

        public void ShowQueriesProperties(string queryName, string folderName, int nRunQuery, int nResetQuery) 
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                ProjectExplorerCommands.ShowQueryProperties(queryName, folderName, nRunQuery, nResetQuery);
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        /// <summary>
        /// The flag given to the dialog depends on the tree type: levels and model views use the
        /// negation of their panel state, and any other type leaves it false. A confirmed dialog
        /// leads to RenameFolder with the returned name.
        /// </summary>
        public void ShowFolderProperties(string folderName, TreeViewType tvType)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                FolderCheckOutStatus status = ProjectExplorerInquirer.GetFolderCheckOutStatus(treeViewStructure.ActiveItemName, folderName, tvType);
                bool allowEdit = false;
                if (TreeViewType.kLevel == tvType)
                {
                    allowEdit = !IsLevelsPanelCheckedOut;
                }
                else if (TreeViewType.kModelView == tvType)
                {
                    allowEdit = !IsModelViewsPanelCheckedOut;
                }
                bool isRenamed = false;
                List<string> itemNames = ProjectExplorerInquirer.GetAllItems(treeViewStructure.ActiveItemName, tvType);
                // Work plane folder names are added to the name list for every tree type.
                itemNames.AddRange(ProjectExplorerInquirer.GetFolders(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane));
                // isRenamed is still false when it is passed.
                FormFolderProperties form = new FormFolderProperties(status, allowEdit, folderName, itemNames, isRenamed);
                Utils.SetWindowOwner(this, form);
                if (true == form.ShowDialog())
                {
                    RenameFolder(folderName, form.FolderName, tvType);
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        /// <summary>
        /// Only level folders are handled; for other tree types the method opens and closes the
        /// pair and does nothing else. Each level under the folder is checked out one by one, and a
        /// single warning message is set afterwards.
        /// </summary>
        public void CheckOutFolderContents(string folderName, TreeViewType tvType)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                if (TreeViewType.kLevel == tvType)
                {
                    BuildingStructureTreeObjectData folder = ProjectExplorerInquirer.GetTreeNode(ProjectExplorerInquirer.GetTreeRoot(treeViewStructure.ActiveItemName, tvType), folderName);
                    List<string> itemNames = new List<string>();
                    ProjectExplorerInquirer.GetSubItems(folder, false, true, ref itemNames);
                    for (int i = 0; i < itemNames.Count; i++)
                    {
                        ProjectExplorerCommands.CheckOutObject(treeViewStructure.ActiveItemName, itemNames[i], TreeViewItemType.kLevel, false);
                    }
                    Utils.SetCheckOutErrorMessageInfo(Strings.StringCheckOutWarningText, "The following items could not be checked out: ");
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        /// <summary>
        /// Renames a level and its main working plane. If a level already uses the new name,
        /// nothing is renamed, but the trees are still refreshed and focus is returned.
        /// </summary>
        public void RenameLevel(string oldName, string newName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                // The clash check covers level names only.
                if (!ProjectExplorerInquirer.GetAllItems(treeViewStructure.ActiveItemName, TreeViewType.kLevel).Contains(newName))
                {
                    LevelObject level = ProjectExplorerInquirer.GetLevelObject(treeViewStructure.ActiveItemName, oldName);
                    if (null != level)
                    {
                        // Rename level
                        level.Parent.SetStructureItemName(level, newName);

                        // Rename level main working plane
                        WorkingPlane oldWorkingPlane = level.MainWorkingPlane;
                        // Levels without a main working plane are renamed alone.
                        if (null != oldWorkingPlane)
                        {
                            oldWorkingPlane.Parent.SetStructureItemName(oldWorkingPlane, newName);
                        }
                    }
                }
                treeViewLevel.Refresh();

                if (Utils.CurrentWorkPlanesControl != null)
                {

                    Utils.CurrentWorkPlanesControl.Update();
                }
                Utils.FocusToAcad();
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        /// <summary>
        /// Same guard as RenameLevel, for model views; no work plane is involved.
        /// </summary>
        public void RenameModelView(string oldName, string newName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                if (!ProjectExplorerInquirer.GetAllItems(treeViewStructure.ActiveItemName, TreeViewType.kModelView).Contains(newName))
                {
                    ModelViewObject mvo = ProjectExplorerInquirer.GetModelViewObject(treeViewStructure.ActiveItemName, oldName);
                    if (null != mvo)
                    {
                        // Rename model view
                        mvo.Parent.SetStructureItemName(mvo, newName);
                    }
                }
                treeViewModel.Refresh();
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        /// <summary>
        /// Same guard and rename pattern, for queries.
        /// </summary>
        public void RenameQuery(string oldName, string newName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                if (!ProjectExplorerInquirer.GetAllItems(treeViewStructure.ActiveItemName, TreeViewType.kQuery).Contains(newName))
                {
                    ObjectsQuery ost = ProjectExplorerInquirer.GetQueriesObject(treeViewStructure.ActiveItemName, oldName);
                    if (null != ost)
                    {
                        // Rename item
                        ost.Parent.SetStructureItemName(ost, newName);
                    }
                }
                treeViewQueries.Refresh();
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        /// <summary>
        /// Renames a group while keeping its folder. The parent node is looked up under the old
        /// name before the rename, and the renamed group is then dropped back under that parent.
        /// </summary>
        public void RenameGroup(string oldName, string newName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                if (!ProjectExplorerInquirer.GetAllItems(treeViewStructure.ActiveItemName, TreeViewType.kGroup).Contains(newName))
                {
                    // Must run before the rename, while the node can still be found by oldName.
                    BuildingStructureTreeObjectData parent = ProjectExplorerInquirer.GetTreeParentNode(ProjectExplorerInquirer.GetTreeRoot(treeViewStructure.ActiveItemName, TreeViewType.kGroup), oldName);
                    ObjectsGroup group = ProjectExplorerInquirer.GetObjectsGroup(treeViewStructure.ActiveItemName, oldName);
                    if (null != group)
                    {
                        // Rename item
                        group.Parent.SetStructureItemName(group, newName);
                    }
                    // Passes true, the same DropNodeOn flag RenameFolder uses when re-placing a
                    // renamed node.
                    ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kGroup, newName, parent.Name, true);
                }
                // Refreshes through Utils.GetTree rather than through treeViewGroups.
                Utils.GetTree(TreeViewType.kGroup).Refresh();
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
        }

        /// <returns>true, when nothing is changed (same names)</returns>
        public bool RenameFolder(string oldName, string newName, TreeViewType tvType)
        {
            // Starts false, and only the no-change case sets it to true, so a completed rename and
            // a rejected one both return false.
            bool returnStatus = false;
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                // An empty new name counts as no change. Example: "A" to "A" or "A" to "" returns
                // true, and only the tree refresh below runs.
                if ( (oldName == newName) || string.IsNullOrEmpty(newName))
                {
                    returnStatus = true;
                }
                else
                {
                    // For levels, the clash check also covers work plane names, since level
                    // folders are mirrored in the work plane tree under the same name.
                    List<String> itemNames = ProjectExplorerInquirer.GetAllItems(treeViewStructure.ActiveItemName, tvType);
                    if (tvType == TreeViewType.kLevel)
                    {
                        itemNames.AddRange(ProjectExplorerInquirer.GetAllItems(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane));
                    }
                    if (!itemNames.Contains(newName))
                    {
                        BuildingStructureTreeObjectData root = ProjectExplorerInquirer.GetTreeRoot(treeViewStructure.ActiveItemName, tvType);
                        BuildingStructureTreeObjectData workplaneRoot = ProjectExplorerInquirer.GetTreeRoot(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane);

                        BuildingStructureTreeObjectData folder = ProjectExplorerInquirer.GetTreeNode(root, oldName);
                        BuildingStructureTreeObjectData folderWorkPlane = ProjectExplorerInquirer.GetTreeNode(workplaneRoot, oldName);

                        // The parent is looked up in the tree of tvType and its name is used for
                        // both trees, so the work plane folder is dropped under the parent with
                        // the same name.
                        BuildingStructureTreeObjectData parent = ProjectExplorerInquirer.GetTreeParentNode(root, oldName);

                        if (null != folder)
                        {
                            // Rename folder and set new parent
                            folder.Name = newName;
                        }

                        // Re-places the renamed node, under its new name, below its old parent.
                        ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, tvType, newName, parent.Name, true);

                        if (tvType == TreeViewType.kLevel)
                        {
                            if (null != folderWorkPlane)
                            {
                                // Rename folder and set new parent
                                folderWorkPlane.Name = newName;
                            }

                            ProjectExplorerCommands.DropNodeOn(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane, newName, parent.Name, true);
                        }
                    }
                }
                // The expanded state is read before the refresh from the item with the old name
                // and set afterwards on the item with the new name. If the old item is missing,
                // the new one is expanded.
                if (null != Utils.GetTree(tvType))
                {
                    bool isExpanded = true;
                    WPFTreeViewItem item = Utils.GetTree(tvType).FindItem(oldName);

                    if (null != item)
                    {
                        isExpanded = item.IsExpanded;
                    }

                    Utils.GetTree(tvType).Refresh();

                    item = Utils.GetTree(tvType).FindItem(newName);
                    if (null != item)
                    {
                        item.IsExpanded = isExpanded;
                    }

                }

                // For level folders, the work plane tree gets the same refresh with the expanded
                // state carried over.
                if ((tvType == TreeViewType.kLevel) && (null != Utils.GetTree(TreeViewType.kWorkPlane)))
                {
                    bool isExpanded = true;
                    WPFTreeViewItem item = Utils.GetTree(TreeViewType.kWorkPlane).FindItem(oldName);

                    if (null != item)
                    {
                        isExpanded = item.IsExpanded;
                    }

                    Utils.GetTree(TreeViewType.kWorkPlane).Refresh();

                    item = Utils.GetTree(TreeViewType.kWorkPlane).FindItem(newName);
                    if (null != item)
                    {
                        item.IsExpanded = isExpanded;
                    }

                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            return returnStatus;
        }

        /// <summary>
        /// Proposes a unique folder name, lets the user edit it and creates the folder under
        /// parentFolder. For levels, a folder of the same name is also created in the work plane
        /// tree, under the work plane folder whose name matches parentFolder, or at its root when
        /// parentFolder is null. There is no try/catch here, so exceptions reach the caller.
        /// </summary>
        public string CreateFolder(BuildingStructureTreeObjectData parentFolder, TreeViewType tvType)
        {
            LocalTransactionManager.BeginSafeCodeUndo();

            List<String> itemNames = ProjectExplorerInquirer.GetAllItems(treeViewStructure.ActiveItemName, tvType);
            if (tvType == TreeViewType.kLevel)
            {
                itemNames.AddRange(ProjectExplorerInquirer.GetAllItems(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane));
            }

            string folderName = defaultFolderName;
            int i = 1;
            // Example: if "New folder" is taken, the next candidate is "New folder 1"; if that is
            // taken too, "New folder 2".
            while (itemNames.Contains(folderName))
            {
                folderName = defaultFolderName + " " + i.ToString();
                i++;
            }
            // For a new folder, kNotConnected and false are passed instead of a looked-up status
            // and edit flag.
            FormFolderProperties form = new FormFolderProperties(FolderCheckOutStatus.kNotConnected, false, folderName, itemNames, false);
            Utils.SetWindowOwner(this, form);
            if (true == form.ShowDialog())
            {
                folderName = form.FolderName;
                if ((null != ProjectExplorerCommands.CreateFolder(treeViewStructure.ActiveItemName, folderName, parentFolder, tvType))
                    && (null != Utils.GetTree(tvType)))
                {
                    Utils.GetTree(tvType).Refresh();
                }

                if (tvType == TreeViewType.kLevel)
                {
                    BuildingStructureTreeObjectData workPlaneParentFolder = null;
                    if (null != parentFolder)
                    {
                        workPlaneParentFolder = ProjectExplorerInquirer.GetTreeNode(ProjectExplorerInquirer.GetTreeRoot(treeViewStructure.ActiveItemName, TreeViewType.kWorkPlane), parentFolder.Name);
                    }
                    // This call passes an extra true argument that the first CreateFolder call
                    // does not.
                    if ((null != ProjectExplorerCommands.CreateFolder(treeViewStructure.ActiveItemName, folderName, workPlaneParentFolder, TreeViewType.kWorkPlane, true))
                    && (null != Utils.GetTree(TreeViewType.kWorkPlane)))
                    {
                        Utils.GetTree(TreeViewType.kWorkPlane).Refresh();
                    }
                }
            }
            LocalTransactionManager.EndSafeCode();
            // On cancel the generated default name is returned, although no folder was created.
            return folderName;
        }

        /// <summary>
        /// PostMessage queues the message for the parent control bar window and returns without
        /// waiting for it to be handled.
        /// </summary>
        public void FocusToAcad()
        {
            User32.PostMessage(this.parentControlBarHandle, User32.WM_FOCUS_TO_ACAD, 0, 0);
        }
        #endregion

        #region EXPLORER SUPPORT METHODS

        /// <summary>
        /// Switches off the levels, model views, groups and queries of every structure, not just
        /// the active one. It then updates clips once and refreshes the four trees after the pair
        /// is closed.
        /// </summary>
        public void DisableASFilters()
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                List<BuildingStructureObject> tempList = ProjectExplorerInquirer.GetStructures();

                List<int> nIntList = new List<int>();
                foreach (BuildingStructureObject bso in tempList)
                {
                    if (!(bso == null) && !(bso.Parent == null))
                    {
                        string name = bso.Parent.GetStructureName(bso);
                        ProjectExplorerCommands.TurnAllLevelsOnOff(name, false);
                        ProjectExplorerCommands.TurnAllModelViewOnOff(name, false);
                        ProjectExplorerCommands.TurnAllGroupsOnOff(name, false);
                        ProjectExplorerCommands.TurnAllQueriesOnOff(name, false);
                    }
                }

                // One clip update covers all the switches above.
                BuildingStructureFunctionalities.updateClips(0);

                LocalTransactionManager.EndSafeCode();

                treeViewLevel.Refresh();
                treeViewModel.Refresh();
                treeViewGroups.Refresh();
                treeViewQueries.Refresh();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
        }
        #endregion

        #region EVENT HANDLERS
        /// <summary>
        /// Toggles the structure expander and picks the pressed or the plain style to match its new
        /// state; the MouseEnter and MouseLeave handlers below follow the same state.
        /// </summary>
        private void BtnStructure_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                expanderStructure.IsExpanded = !expanderStructure.IsExpanded;

                if (expanderStructure.IsExpanded)
                    StructuresBtnSetPressedStyle();
                else
                    StructuresBtnSetActiveStyle();

            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }

            if (null != e)
                e.Handled = true;
        }

        private void BtnShowAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DisableASFilters();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
            if (null != e)
                e.Handled = true;

        }

        #region STRUCTURES PANEL
        /// <summary>
        /// Forwards to AddStructure, which handles its own exceptions.
        /// </summary>
        private void BtnAddStructure_Click(object sender, RoutedEventArgs e)
        {
            AddStructure();
            e.Handled = true;
        }

        private void BtnRemoveStructure_Click(object sender, RoutedEventArgs e)
        {
            // Removes the structure selected in the tree, after the confirmation inside
            // RemoveStructure.
            RemoveStructure(treeViewStructure.ActiveItemName);
            e.Handled = true;
        }

        #endregion STRUCTURES PANEL

        #region LEVELS PANEL

        /// <summary>
        /// Also wired to the create entry of the model expander's menu. It finds a reference level
        /// and passes it to CreateLevel.
        /// </summary>
        private void BtnCreateLevel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                // get reference level name
                string levelName = "";
                LevelObject level;

                // Utils.lastLevelAbove picks the highest or the lowest level as the reference.
                // With no level at all, the reference name stays empty.
                if (Utils.lastLevelAbove)
                    level = ProjectExplorerInquirer.GetHighestLevel(treeViewStructure.ActiveItemName);
                else
                    level = ProjectExplorerInquirer.GetLowestLevel(treeViewStructure.ActiveItemName);

                if (null != level)
                {
                    levelName = level.Parent.GetStructureItemName(level);
                }

                CreateLevel(levelName);

                if (Utils.CurrentWorkPlanesControl != null)
                {

                    Utils.CurrentWorkPlanesControl.Update();
                }

                LocalTransactionManager.EndSafeCode();

            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            e.Handled = true;

        }

        /// <summary>
        /// Same as BtnCreateLevel_Click, but the reference is the lowest level and CreateLevelBelow
        /// is called.
        /// </summary>
        private void BtnCreateLevelBelow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();

                // get reference level name
                string levelName = "";
                
                LevelObject level = ProjectExplorerInquirer.GetLowestLevel(treeViewStructure.ActiveItemName);

                if (null != level)
                {
                    levelName = level.Parent.GetStructureItemName(level);
                }

                CreateLevelBelow(levelName);

                if (Utils.CurrentWorkPlanesControl != null)
                {

                    Utils.CurrentWorkPlanesControl.Update();
                }

                LocalTransactionManager.EndSafeCode();

            }
            catch (System.Exception exc)
            {
                ExceptionHandler.HandleSafeCode(exc);
            }
            e.Handled = true;

        }

        /// <summary>
        /// Uses the level active in the level tree as the reference; CopyLevelAbove does nothing
        /// when no level object has that name.
        /// </summary>
        private void BtnCopyCurrentLevelAbove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CopyLevelAbove(treeViewLevel.ActiveItemName);
                if (Utils.CurrentWorkPlanesControl != null)
                {
                    Utils.CurrentWorkPlanesControl.Update();
                }

            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
            e.Handled = true;

        }

        private void BtnCopyCurrentLevelBelow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CopyLevelBelow(treeViewLevel.ActiveItemName);
                if (Utils.CurrentWorkPlanesControl != null)
                {
                    Utils.CurrentWorkPlanesControl.Update();
                }

            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
            e.Handled = true;

        }
        #endregion 
  
        #region QUERIES PANEL
        /// <summary>
        /// Also wired to the queries expander's menu. The refresh and the expanding run even when
        /// the query dialog was cancelled.
        /// </summary>
        private void BtnCreateNewQuery_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CreateQuery("");
                treeViewQueries.Refresh();
                expanderQueries.IsExpanded = true;
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
            e.Handled = true;

        }
        #endregion

        #region GROUPS PANEL
        /// <summary>
        /// Also wired to the groups expander's menu; null is passed as the folder name.
        /// </summary>
        private void BtnCreateNewGroup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CreateGroup(null);
                treeViewGroups.Refresh();
                expanderGroups.IsExpanded = true;
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
            e.Handled = true;

        }
        #endregion

        #region MODEL VIEWS PANEL
        /// <summary>
        /// Also wired to the model expander's menu. Enablement is recomputed because the model view
        /// grid visibility depends on the tree count.
        /// </summary>
        private void BtnCreateNewModelView_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CreateModelView();
                expanderModel.IsExpanded = true;
                EnableDisableControls();
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
            e.Handled = true;

        }
        #endregion

        #region CHECKIN_OUT EVENT HANDLERS
        /// <summary>
        /// When the panel is already checked out, only an information box is shown; no check-in
        /// happens here. Otherwise the panel is checked out.
        /// </summary>
        private void BtnModelViewsCheckInOut_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (modelViewsPanelIsCheckedOut)
                {
                    string title = Utils.ReadPrompt(Strings.StringProjectExplorer, "Project explorer");
                    string content = Utils.ReadPrompt(Strings.StringModelViewsPanelAlreadyCheckedOut, "To commit your changes to the master database and lock the Model Views Panel back, use the check-in command");
                    MessageBoxButton button = MessageBoxButton.OK;
                    MessageBoxImage icon = MessageBoxImage.Information;
                    MessageBox.Show(content, title, button, icon);
                }
                else
                {
                    CheckOutModelViewsPanel();
                }
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
            e.Handled = true;

        }

        /// <summary>
        /// Same pattern for the levels panel; also wired to the check-out entry of the model
        /// expander's menu.
        /// </summary>
        private void BtnLevelsCheckInOut_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (levelsPanelIsCheckedOut)
                {
                    string title = Utils.ReadPrompt(Strings.StringProjectExplorer, "Project explorer");
                    string content = Utils.ReadPrompt(Strings.StringLevelsPanelAlreadyCheackedOut, "To commit your changes to the master database and lock the Levels Panel back, use the check-in command");
                    MessageBoxButton button = MessageBoxButton.OK;
                    MessageBoxImage icon = MessageBoxImage.Information;
                    MessageBox.Show(content, title, button, icon);
                }
                else
                {
                    CheckOutLevelsPanel();
                }
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
            e.Handled = true;
        }
        
        /// <summary>
        /// Same pattern for the groups panel; also wired to the check-out entry of the groups
        /// expander's menu.
        /// </summary>
        private void btnGroupsLockedUnlocked_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (groupsPanelIsCheckedOut)
                {
                    string title = Utils.ReadPrompt(Strings.StringProjectExplorer, "Project explorer");
                    string content = Utils.ReadPrompt(Strings.StringGroupsPanelAlreadyCheckedOut, "To commit your changes to the master database and lock the Groups Panel back, use the check-in command");
                    MessageBoxButton button = MessageBoxButton.OK;
                    MessageBoxImage icon = MessageBoxImage.Information;
                    MessageBox.Show(content, title, button, icon);
                }
                else
                {
                    CheckOutGroupsPanel();
                }
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Same pattern for the queries panel; also wired to the check-out entry of the queries
        /// expander's menu.
        /// </summary>
        private void btnQueriesLockedUnlocked_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (queriesPanelIsCheckedOut)
                {
                    string title = Utils.ReadPrompt(Strings.StringProjectExplorer, "Project explorer");
                    string content = Utils.ReadPrompt(Strings.StringQueriesPanelAlreadyCheckedOut, "To commit your changes to the master database and lock the Queries Panel back, use the check-in command");
                    MessageBoxButton button = MessageBoxButton.OK;
                    MessageBoxImage icon = MessageBoxImage.Information;
                    MessageBox.Show(content, title, button, icon);
                }
                else
                {
                    CheckOutQueriesPanel();
                }
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Same pattern for the structures panel.
        /// </summary>
        private void BtnStructuresCheckInOut_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (structuresPanelIsCheckedOut)
                {
                    string title = Utils.ReadPrompt(Strings.StringProjectExplorer, "Project explorer");
                    string content = Utils.ReadPrompt(Strings.StringLevelsPanelAlreadyCheackedOut, "To commit your changes to the master database and lock the Levels Panel back, use the check-in command");
                    MessageBoxButton button = MessageBoxButton.OK;
                    MessageBoxImage icon = MessageBoxImage.Information;
                    MessageBox.Show(content, title, button, icon);
                }
                else
                {
                    CheckOutStructuresPanel();
                }
            }
            catch (System.Exception exc)
            {
                ExceptionHandler.Handle(exc);
            }
            e.Handled = true;
        }
        #endregion
        #endregion // EVENT HANDLERS

        #region GRAPHIC FUNCTIONS
        /// <summary>
        /// The hover style depends on the expander state: pressed-hover when the expander is open,
        /// hover when it is closed. MouseLeave restores the matching non-hover style.
        /// </summary>
        private void BtnStructure_MouseEnter(object sender, MouseEventArgs e)
        {
            if (expanderStructure.IsExpanded)
                StructuresBtnSetPressedHoverStyle();
            else
                StructuresBtnSetHoverStyle();
        }

        private void BtnStructure_MouseLeave(object sender, MouseEventArgs e)
        {
            if (expanderStructure.IsExpanded)
                StructuresBtnSetPressedStyle();
            else
                StructuresBtnSetActiveStyle();
        }

        private void BtnShowAll_MouseEnter(object sender, MouseEventArgs e)
        {
            ShowAllBtnSetHoverStyle();
        }

        private void BtnShowAll_MouseLeave(object sender, MouseEventArgs e)
        {
            ShowAllBtnSetActiveStyle();
        }

        private void ButtonWorkPlanes_MouseEnter(object sender, MouseEventArgs e)
        {
            TablikeButtonSetHoverStyle();
        }

        private void ButtonWorkPlanes_MouseLeave(object sender, MouseEventArgs e)
        {
            TablikeButtonSetInactiveStyle();
        }

        /// <summary>
        /// On hover, the levels panel state is re-read from the database through the property. If
        /// the panel is not checked out, the button is disabled instead of highlighted; MouseLeave
        /// applies the same check.
        /// </summary>
        private void BtnCreateLevel_MouseEnter(object sender, MouseEventArgs e)
        {
            if (btnCreateLevel.IsEnabled)
            {
                if (IsLevelsPanelCheckedOut)
                    CreateLevelAboveBtnSetHoverStyle();
                else
                    btnCreateLevel.IsEnabled = false;
            }
        }

        private void BtnCreateLevel_MouseLeave(object sender, MouseEventArgs e)
        {
            if (btnCreateLevel.IsEnabled)
            {
                if (IsLevelsPanelCheckedOut)
                    CreateLevelAboveBtnSetActiveStyle();
                else
                    btnCreateLevel.IsEnabled = false;
            }
        }

        /// <summary>
        /// Same hover rule for the new query button, using the queries panel state.
        /// </summary>
        private void BtnCreateNewQuery_MouseEnter(object sender, MouseEventArgs e)
        {
            if (btnCreateNewQuery.IsEnabled)
            {
                if (IsQueriesPanelCheckedOut)
                    NewQueryBtnSetHoverStyle();
                else
                    btnCreateNewQuery.IsEnabled = false;
            }
        }

        private void BtnCreateNewQuery_MouseLeave(object sender, MouseEventArgs e)
        {
            if (btnCreateNewQuery.IsEnabled)
            {
                if (IsQueriesPanelCheckedOut)
                    NewQueryBtnSetActiveStyle();
                else
                    btnCreateNewQuery.IsEnabled = false;
            }
        }

        /// <summary>
        /// Same hover rule for the new group button, using the groups panel state.
        /// </summary>
        private void BtnCreateNewGroup_MouseEnter(object sender, MouseEventArgs e)
        {
            if (btnCreateNewGroup.IsEnabled)
            {
                if (IsGroupsPanelCheckedOut)
                    newGroupBtnSetHoverStyle();
                else
                    btnCreateNewGroup.IsEnabled = false;
            }
        }

        private void BtnCreateNewGroup_MouseLeave(object sender, MouseEventArgs e)
        {
            if (btnCreateNewGroup.IsEnabled)
            {
                if (IsGroupsPanelCheckedOut)
                    newGroupBtnSetActiveStyle();
                else
                    btnCreateNewGroup.IsEnabled = false;
            }
        }

        /// <summary>
        /// Same hover rule for the new model view button, using the model views panel state.
        /// </summary>
        private void BtnCreateNewModelView_MouseEnter(object sender, MouseEventArgs e)
        {
            if (btnCreateNewModelView.IsEnabled)
            {
                if (IsModelViewsPanelCheckedOut)
                    newModelViewBtnSetHoverStyle();
                else
                    btnCreateNewModelView.IsEnabled = false;
            }
        }

        private void BtnCreateNewModelView_MouseLeave(object sender, MouseEventArgs e)
        {
            if (btnCreateNewModelView.IsEnabled)
            {
                if (IsModelViewsPanelCheckedOut)
                    newModelViewBtnSetActiveStyle();
                else
                    btnCreateNewModelView.IsEnabled = false;
            }
        }

        /// <summary>
        /// A fresh menu is built each time a context menu opens, so its label follows single, which
        /// may have changed since the last build.
        /// </summary>
        private void StructuresControl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Create the ContextMenu
            ContextMenu cm = CreateContextMenu();

            buttonWorkPlanes.ContextMenu = cm;
            buttonStructures.ContextMenu = cm;
        }

        /// <summary>
        /// Builds a one-item menu: Separate while the panel is not single, Join while it is. Both
        /// items call miAddRemove_Click.
        /// </summary>
        private ContextMenu CreateContextMenu()
        {
            ContextMenu Ret = new ContextMenu();
            MenuItem mi = new MenuItem();
            if (!single)
            {
                mi.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringSeparate, "Separate"), "Remove", this);
                mi.Click += miAddRemove_Click;
            }
            else
            {
                mi.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringJoin, "Join"), "Add", this);
                mi.Click += miAddRemove_Click;
            }
            Ret.Items.Add(mi);
            return Ret;
        }

        /// <summary>
        /// Flips single and stores it in the shared Utils.isSingle, so later constructions pick it
        /// up. It then posts WM_ADD_REMOVE to the parent window, which receives it asynchronously.
        /// </summary>
        private void miAddRemove_Click(object sender, RoutedEventArgs e)
        {
            single = !single;
            Utils.isSingle = single;
            User32.PostMessage( this.parentControlBarHandle, User32.WM_ADD_REMOVE, 0, 0);
        }

        /// <summary>
        /// Changes the flag without posting any message; the work planes button is left as it is.
        /// </summary>
        public void SetIsSingle(bool newValue)
        {
            single = newValue;
            Utils.isSingle = single;
        }

        /// <summary>
        /// Show and hide only change Visibility; Hidden keeps the button's layout space, unlike
        /// Collapsed.
        /// </summary>
        public void ShowWorkPlanesButton()
        {
            buttonWorkPlanes.Visibility = Visibility.Visible;
        }
        public void HideWorkPlanesButton()
        {
            buttonWorkPlanes.Visibility = Visibility.Hidden;
        }


        /// <summary>
        /// Builds the three expander menus, with the check-out item added last in each.
        /// EnableDisableControls depends on that position to find the check-out entry. Each item
        /// reuses the click handler of the matching button.
        /// </summary>
        private void CreateContextMenusForExpanders()
        {
            // Create the ModelView Expander ContextMenu
            ContextMenu cm = new ContextMenu();

            MenuItem miCreateLevel = new MenuItem();
            miCreateLevel.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateLevel, "Create level"), "CreateLevelAboveContextMenu", this);
            miCreateLevel.Click += BtnCreateLevel_Click;

            MenuItem miCreateModelView = new MenuItem();
            miCreateModelView.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateModelView, "Create model view"), "CreateModelViewContextMenu", this);
            miCreateModelView.Click += BtnCreateNewModelView_Click;

            MenuItem miCheckOut = new MenuItem();
            miCheckOut.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCheckOut, "Check out"), "CheckOutLevel", this);
            // The model expander's check-out entry uses the levels panel handler.
            miCheckOut.Click += BtnLevelsCheckInOut_Click;

            cm.Items.Add(miCreateLevel);
            cm.Items.Add(miCreateModelView);
            cm.Items.Add(miCheckOut);

            expanderModel.ContextMenu = cm;
            
            // Create the Queries Expander ContextMenu
            ContextMenu cm2 = new ContextMenu();

            MenuItem miCreateNewQuery = new MenuItem();
            miCreateNewQuery.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateNewQuery, "Create new query"), "CreateFolder", this);
            miCreateNewQuery.Click += BtnCreateNewQuery_Click;

            MenuItem miCheckOut2 = new MenuItem();
            miCheckOut2.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCheckOut, "Check out"), "CheckOutLevel", this);
            miCheckOut2.Click += btnQueriesLockedUnlocked_Click;

            cm2.Items.Add(miCreateNewQuery);
            cm2.Items.Add(miCheckOut2);
            
            expanderQueries.ContextMenu = cm2;

            // Create the Groups Expander ContextMenu
            ContextMenu cm3 = new ContextMenu();

            MenuItem miCreateNewGroup = new MenuItem();
            miCreateNewGroup.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCreateNewGroup, "Create new group"), "CreateNewGroupContextMenu", this);
            miCreateNewGroup.Click += BtnCreateNewGroup_Click;

            MenuItem miCheckOut3 = new MenuItem();
            miCheckOut3.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringCheckOut, "Check out"), "CheckOutLevel", this);
            miCheckOut3.Click += btnGroupsLockedUnlocked_Click;

            cm3.Items.Add(miCreateNewGroup);
            cm3.Items.Add(miCheckOut3);

            expanderGroups.ContextMenu = cm3;
        }

        /// <summary>
        /// Keeps the expander from staying open when both trees are empty, then sets the image and
        /// expander style from the resulting state.
        /// </summary>
        private void ExpanderModel_Expanded(object sender, RoutedEventArgs e)
        {
            if (treeViewLevel.Items.Count == 0 && treeViewModel.Items.Count == 0)
                expanderModel.IsExpanded = false;

            if (expanderModel.IsExpanded)
                ExpanderModelSetExpandedStyle();
            else
                ExpanderModelSetNotExpandedStyle();
        }

        /// <summary>
        /// Same rule for queries: an empty tree closes the expander, then the style follows the
        /// state.
        /// </summary>
        private void ExpanderQueries_Expanded(object sender, RoutedEventArgs e)
        {
            if (treeViewQueries.Items.Count == 0)
                expanderQueries.IsExpanded = false;

            if (expanderQueries.IsExpanded)
                ExpanderQueriesSetExpandedStyle();
            else
                ExpanderQueriesSetNotExpandedStyle();
        }

        /// <summary>
        /// Same rule for groups.
        /// </summary>
        private void ExpanderGroups_Expanded(object sender, RoutedEventArgs e)
        {
            if (treeViewGroups.Items.Count == 0)
                expanderGroups.IsExpanded = false;

            if (expanderGroups.IsExpanded)
                ExpanderGroupsSetExpandedStyle();
            else
                ExpanderGroupsSetNotExpandedStyle();
        }

        /// <summary>
        /// Expanded and collapsed styles for the model expander; the queries and groups pairs below
        /// follow the same pattern with their own image style keys.
        /// </summary>
        private void ExpanderModelSetExpandedStyle()
        {
            Utils.SetStyle(ModelViewsExpanderImage, "ModelExpanderImageStyleExpanded", this);
            Utils.SetStyle(expanderModel, "ExpanderStyle1", this);
        }

        private void ExpanderModelSetNotExpandedStyle()
        {
            Utils.SetStyle(ModelViewsExpanderImage, "ModelExpanderImageStyle", this);
            Utils.SetStyle(expanderModel, "ExpanderStyle1NotExpanded", this);
        }

        private void ExpanderQueriesSetExpandedStyle()
        {
            Utils.SetStyle(QueryViewsExpanderImage, "QueriesExpanderImageStyleExpanded", this);
            Utils.SetStyle(expanderQueries, "ExpanderStyle1", this);
        }
        private void ExpanderQueriesSetNotExpandedStyle()
        {
            Utils.SetStyle(QueryViewsExpanderImage, "QueriesExpanderImageStyle", this);
            Utils.SetStyle(expanderQueries, "ExpanderStyle1NotExpanded", this);
        }

        private void ExpanderGroupsSetExpandedStyle()
        {
            Utils.SetStyle(GroupsViewsExpanderImage, "GroupsExpanderImageStyleExpanded", this);
            Utils.SetStyle(expanderGroups, "ExpanderStyle1", this);
        }

        private void ExpanderGroupsSetNotExpandedStyle()
        {
            Utils.SetStyle(GroupsViewsExpanderImage, "GroupsExpanderImageStyle", this);
            Utils.SetStyle(expanderGroups, "ExpanderStyle1NotExpanded", this);
        }

        #region Setup Structures Button Styles
        /// <summary>
        /// Four structure button styles: active and pressed for the two expander states, each with
        /// a hover variant.
        /// </summary>
        private void StructuresBtnSetActiveStyle()
        {
            Utils.SetStyle(btnStructure, "StructuresButtonActive", this);
        }

        private void StructuresBtnSetHoverStyle()
        {
            Utils.SetStyle(btnStructure, "StructuresButtonHover", this);
        }

        private void StructuresBtnSetPressedStyle()
        {
            Utils.SetStyle(btnStructure, "StructuresButtonPressed", this);
        }

        private void StructuresBtnSetPressedHoverStyle()
        {
            Utils.SetStyle(btnStructure, "StructuresButtonPressedHover", this);
        }
        #endregion

        #region Setup ShowAll Button Style
        /// <summary>
        /// Show-all button styles, switched by its MouseEnter and MouseLeave handlers.
        /// </summary>
        private void ShowAllBtnSetActiveStyle()
        {
            Utils.SetStyle(btnShowAll, "ShowAllButtonActive", this);
        }

        private void ShowAllBtnSetHoverStyle()
        {
            Utils.SetStyle(btnShowAll, "ShowAllButtonHover", this);
        }
        #endregion

        #region Setup CreateLevelAbove Button Style
        /// <summary>
        /// Create-level button styles: active and inactive are set by EnableDisableControls, hover
        /// by the MouseEnter handler.
        /// </summary>
        private void CreateLevelAboveBtnSetActiveStyle()
        {
            Utils.SetStyle(btnCreateLevel, "CreateLevelAboveButtonActive", this);
        }

        private void CreateLevelAboveBtnSetHoverStyle()
        {
            Utils.SetStyle(btnCreateLevel, "CreateLevelAboveButtonHover", this);
        }

        private void CreateLevelAboveBtnSetInactiveStyle()
        {
            Utils.SetStyle(btnCreateLevel, "CreateLevelAboveButtonInactive", this);
        }
        #endregion

        #region Setup NewGroup Button Style
        /// <summary>
        /// New-group button styles, with the same active, hover and inactive roles as the
        /// create-level button.
        /// </summary>
        private void newGroupBtnSetActiveStyle()
        {
            Utils.SetStyle(btnCreateNewGroup, "CreateNewGroupButtonActive", this);
        }

        private void newGroupBtnSetHoverStyle()
        {
            Utils.SetStyle(btnCreateNewGroup, "CreateNewGroupButtonHover", this);
        }

        private void newGroupBtnSetInactiveStyle()
        {
            Utils.SetStyle(btnCreateNewGroup, "CreateNewGroupButtonInactive", this);
        }
        #endregion

        #region Setup NewModelView Button Style
        /// <summary>
        /// New-model-view button styles, with the same roles.
        /// </summary>
        private void newModelViewBtnSetActiveStyle()
        {
            Utils.SetStyle(btnCreateNewModelView, "CreateNewModelViewButtonActive", this);
        }

        private void newModelViewBtnSetHoverStyle()
        {
            Utils.SetStyle(btnCreateNewModelView, "CreateNewModelViewButtonHover", this);
        }

        private void newModelViewBtnSetInactiveStyle()
        {
            Utils.SetStyle(btnCreateNewModelView, "CreateNewModelViewButtonInactive", this);
        }

        /// <summary>
        /// New-query button styles, with the same roles.
        /// </summary>
        private void NewQueryBtnSetActiveStyle()
        {
            Utils.SetStyle(btnCreateNewQuery, "CreateNewQueryButtonActive", this);

        }
        private void NewQueryBtnSetHoverStyle()
        {
            Utils.SetStyle(btnCreateNewQuery, "CreateNewQueryButtonHover", this);

        }
        private void NewQueryBtnSetInactiveStyle()
        {
            Utils.SetStyle(btnCreateNewQuery, "CreateNewQueryButtonInactive", this);

        }
        #endregion

        #region CHECKIN_OUT GRAPHIC FUNCTIONS

        //Groups Panel
        private void GroupsLockButtonSetLockedStyle()
        {
            // Every lock button shares the ModelViews lock style keys; only the target button
            // differs between these helpers.
            Utils.SetStyle(btnGroupsLockedUnlocked, "ModelViewsCheckInOutButtonStyleLocked", this);
        }

        private void GroupsLockButtonSetUnlockedStyle()
        {
            Utils.SetStyle(btnGroupsLockedUnlocked, "ModelViewsCheckInOutButtonStyleUnlocked", this);
        }

        //Structures Panel
        private void StructuresLockButtonSetLockedStyle()
        {
            Utils.SetStyle(btnStructuresCheckInOut, "ModelViewsCheckInOutButtonStyleLocked", this);
        }

        private void StructuresLockButtonSetUnlockedStyle()
        {
            Utils.SetStyle(btnStructuresCheckInOut, "ModelViewsCheckInOutButtonStyleUnlocked", this);
        }

        //Levels Panel
        private void LevelsLockButtonSetLockedStyle()
        {
            Utils.SetStyle(btnLevelsCheckInOut, "ModelViewsCheckInOutButtonStyleLocked", this);
        }

        private void LevelsLockButtonSetUnlockedStyle()
        {
            Utils.SetStyle(btnLevelsCheckInOut, "ModelViewsCheckInOutButtonStyleUnlocked", this);
        }

        private void LevelsLockButtonSetLockedBySomebodyElseStyle()
        {
            Utils.SetStyle(btnLevelsCheckInOut, "ModelViewsCheckInOutButtonStyleLockedBySomebodyElse", this);
        }

        //Queries Panel
        private void QueriesLockButtonSetLockedStyle()
        {
            Utils.SetStyle(btnQueriesLockedUnlocked, "ModelViewsCheckInOutButtonStyleLocked", this);
        }

        private void QueriesLockButtonSetUnlockedStyle()
        {
            Utils.SetStyle(btnQueriesLockedUnlocked, "ModelViewsCheckInOutButtonStyleUnlocked", this);
        }
        #endregion

        #region Setup WorkPlanes Button Style
        /// <summary>
        /// Inactive and hover text styles for the work planes tab button, switched by its
        /// MouseLeave and MouseEnter handlers.
        /// </summary>
        private void TablikeButtonSetInactiveStyle()
        {
            Utils.SetStyle(buttonWorkPlanesText, "TablikeButtonTextStyle", this);
        }

        private void TablikeButtonSetHoverStyle()
        {
            Utils.SetStyle(buttonWorkPlanesText, "TablikeButtonTextStyleHover", this);
        }
        #endregion

        #endregion // GRAPHIC_FUNCTIONS

        #region member variables
        /// <summary>
        /// Mirrors Utils.isSingle for this instance; it picks the Join or Separate menu item and,
        /// at construction, whether the work planes button is hidden.
        /// </summary>
        private bool single;
        /// <summary>
        /// Static, so it is shared by all instances and readable from the static
        /// GetNextAvailableStructureName; it is null until InitializeGUI first runs.
        /// </summary>
        private static string defaultStructureName;
        /// <summary>
        /// Five cached check-out flags, one per panel. They are set in the constructor, refreshed
        /// by the property getters and the panel check-out methods, and read directly by
        /// EnableDisableControls and the click handlers.
        /// </summary>
        private bool modelViewsPanelIsCheckedOut ;
        private bool structuresPanelIsCheckedOut;
        private bool levelsPanelIsCheckedOut;
        private bool groupsPanelIsCheckedOut;
        private bool queriesPanelIsCheckedOut;
        /// <summary>
        /// Read once from the settings in the constructor.
        /// </summary>
        private double defaultLevelHeight;
        /// <summary>
        /// Static, shared by all instances and overwritten by each construction.
        /// </summary>
        static string defaultFolderName;
        /// <summary>
        /// Holds the last level properties dialog so that ShowLevelProperties can close it before
        /// opening another.
        /// </summary>
        private FormLevelProperties formLevelProperties;
        /// <summary>
        /// Target window of the posted join/separate and focus messages, set from the constructor
        /// argument.
        /// </summary>
        private IntPtr parentControlBarHandle = IntPtr.Zero;
        #endregion
    }
}
