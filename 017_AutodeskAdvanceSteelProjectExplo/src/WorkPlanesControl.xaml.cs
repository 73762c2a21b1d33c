/*
 * Hosts a WPF panel that shows the active structure's work-plane tree and two slots for the
 * current upper (Sup) and lower (Inf) working planes. A click on a slot button starts a pick mode,
 * kept in planeSupIsSelected and planeInfIsSelected. A valid tree selection completes the pick;
 * Escape, a left click on the layout root or the mouse leaving the control cancels it and restores
 * the last confirmed name. Button_Click collapses or expands the panel only when it stands alone,
 * and it tells the hosting control bar through posted window messages, as the join/separate and
 * focus requests also do. The single and collapsed states are mirrored into static Utils fields,
 * so controls built later start from the same layout. The public methods called for tree items
 * (folders, renames, check-out, properties, deletes) bracket their database work with
 * LocalTransactionManager begin and end calls.
 */
using Autodesk.AdvanceSteel.BuildingStructure;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace Autodesk.AdvanceSteel.ProjectExplorer
{
    /// <summary>
    /// Interaction logic for WorkPlanesControl.xaml
    /// </summary>
    public partial class WorkPlanesControl : UserControl
    {
        #region Constants
        /// <summary>
        /// Win32 dialog-code flags returned in answer to WM_GETDLGCODE. ChildHwndSourceHook
        /// combines the arrows, all-keys and has-set-selection flags, so the hosting window passes
        /// those keys on to this control instead of using them for dialog navigation.
        /// </summary>
        private const uint DLGC_WANTARROWS = 0x0001;
        private const uint DLGC_WANTTAB = 0x0002;
        private const uint DLGC_WANTALLKEYS = 0x0004;
        private const uint DLGC_HASSETSEL = 0x0008;
        private const uint DLGC_WANTCHARS = 0x0080;
        /// <summary>
        /// Win32 message that a dialog manager sends to ask a child window which keys it wants to
        /// handle itself.
        /// </summary>
        private const uint WM_GETDLGCODE = 0x0087;
        #endregion
        #region Members
        /// <summary>
        /// True when the panel is shown on its own, false when the structures tab button is also
        /// shown. Collapsing, the tab-button layout and the Join/Separate menu entry all depend on
        /// it.
        /// </summary>
        private bool single;
        /// <summary>
        /// Last confirmed names of the upper (Sup) and lower (Inf) slots. They are written back
        /// into the slot text blocks whenever a pending pick is cancelled, so the prompt text never
        /// stays behind.
        /// </summary>
        private string planeSupLastString = "None";
        private string planeInfLastString = "None";
        /// <summary>
        /// Pick-mode flags. While one is true, its slot shows the select prompt and the next valid
        /// tree selection is assigned to that slot. The slot click handlers clear the other flag,
        /// so at most one is set through them.
        /// </summary>
        private bool planeSupIsSelected = false;
        private bool planeInfIsSelected = false;
        /// <summary>
        /// Collapsed state of the standalone layout, mirrored in Utils.wpCollapsed so that a newly
        /// built control starts the same way.
        /// </summary>
        private bool isCollapsed = false;
        /// <summary>
        /// Collapsed state to restore when the panel is separated again. SetSeparatedStyle saves it
        /// at join time and reads it at separate time.
        /// </summary>
        private bool wasCollapsedBeforeJoin = false;
        /// <summary>
        /// Set when a slot click on a collapsed panel expanded it. Ending that pick then collapses
        /// the panel again, so the expansion lasts only for the pick.
        /// </summary>
        private bool isExpandedFromWorkPlaneButton = false;
        /// <summary>
        /// Window handle of the hosting control bar. All the posted WM_ messages (minimize,
        /// maximize, add/remove, focus) go to it.
        /// </summary>
        private IntPtr parentControlBarHandle = IntPtr.Zero;
        /// <summary>
        /// Cached check-out state of the work-plane panel. It starts true and is replaced by a
        /// database query in the constructor, and again on each read of
        /// IsWorkPlanesPanelCheckedOut.
        /// </summary>
        private bool workPlanesPanelIsCheckedOut = true;

        /// <summary>
        /// At most one properties dialog is referenced: ShowWorkPlaneProperties closes any earlier
        /// one before it opens a new one.
        /// </summary>
        private FormWorkPlaneProperties formWorkPlaneProperties = null;

        /// <summary>
        /// Fallback prompt texts. The constructor replaces all three with localized prompts from
        /// Utils.ReadPrompt before they are first used.
        /// </summary>
        private string defaultFolderName = "Folder";
        private string defaultNoName = "None";
        private string dafaultSelectPlane = "Select work plane ...";
        #endregion
        /// <summary>
        /// Order matters here. The XAML elements must exist before handlers are wired and the tree
        /// is built. The first instance seeds the static single and collapsed values, and later
        /// instances reuse them, so a recreated control keeps the user's current layout rather than
        /// its constructor arguments.
        /// </summary>
        public WorkPlanesControl(IntPtr parentHandle, bool isSingle, bool isCollapsedFromRegVal)
        {
            InitializeComponent();
            wasCollapsedBeforeJoin = isCollapsedFromRegVal;
            parentControlBarHandle = parentHandle;
            // Only the first constructed control takes isSingle. Later ones read Utils.isSingle,
            // which SetIsSingle and MiAddRemove_Click keep current.
            if (!Utils.singleChanged)
            {
                single = isSingle;
                Utils.singleChanged = true;
                Utils.isSingle = isSingle;
            }
            else
            {
                single = Utils.isSingle;
            }
            // The same rule holds for the collapsed state. The argument counts only for the first
            // instance; after that Utils.wpCollapsed, updated by Button_Click, wins.
            if (!Utils.wpCreated)
            {
                isCollapsed = isCollapsedFromRegVal;
                Utils.wpCollapsed = isCollapsedFromRegVal;
                Utils.wpCreated = true;
            }
            else
            {
                isCollapsed = Utils.wpCollapsed;
            }
            // The HwndSource exists only once the control sits in a presented window, so the
            // keyboard hook is attached on Loaded rather than directly in the constructor.
            Loaded += delegate (object e, RoutedEventArgs x)
            {
                HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
                if (source != null)
                {
                    source.AddHook(ChildHwndSourceHook);
                }
            };

            treeViewWorkPlanes.SelectedItemChanged += TreeViewItem_Selected;
            KeyDown += new KeyEventHandler(WorkPlanesControl_KeyDown);
            ContextMenuOpening += new ContextMenuEventHandler(WorkPlanesControl_ContextMenuOpening);
            // One menu instance is shared by both tab buttons.
            // WorkPlanesControl_ContextMenuOpening builds a fresh one each time a menu opens, so
            // the Join/Separate entry follows the current single flag.
            ContextMenu cm = createContextMenu();
            buttonWorkPlanes.ContextMenu = cm;
            buttonStructures.ContextMenu = cm;
            CreateWorkPlanesTree();

            // Standalone layout: only the work-planes tab shows, placed at the left. If the stored
            // state is collapsed, the expander, the bottom navigation and the bottom rectangle are
            // hidden at once and the expander button gets its collapsed style.
            if (single)
            {
                SetTablikeButtonActiveStyle();
                buttonWorkPlanes.Visibility = Visibility.Visible;
                buttonWorkPlanes.Margin = new Thickness(15, 5, 0, 0);
                ExpanderSetStyle();
                buttonStructures.Visibility = Visibility.Collapsed;
                if (isCollapsed)
                {
                    expander.Visibility = Visibility.Collapsed;
                    bottomNav.Visibility = Visibility.Collapsed;
                    BottomRect.Visibility = Visibility.Collapsed;
                    ExpanderSetCollapsedStyle();
                }
            }
            else
            {
                // Joined layout: the work-planes tab is placed further right, beside the
                // structures tab button, which stays visible.
                buttonWorkPlanes.Margin = new Thickness(117, 5, 0, 0);
            }

            treeViewWorkPlanes.WorkPlanesControlParent = this;

            defaultFolderName = Utils.ReadPrompt(Strings.StringNewFolder, "New folder");
            defaultNoName = Utils.ReadPrompt(Strings.StringNoName, "None");
            dafaultSelectPlane = Utils.ReadPrompt(Strings.StringSelectPlane, "Select work plane ...");

            buttonStructuresText.Text = Utils.ReadPrompt(Strings.StringStructures, "Structures");
            buttonWorkPlanesText.Text = Utils.ReadPrompt(Strings.StringWorkPlanes, "Work Planes");

            // As everywhere in this control, database queries are bracketed by BeginSafeCode and
            // EndSafeCode.
            LocalTransactionManager.BeginSafeCode();
            // Without a database connection there is nothing to check in or out. The panel then
            // counts as checked out and the lock button is hidden. Otherwise the real panel state
            // for the active structure is read.
            if (!ProjectExplorerInquirer.IsDwgConnectedToDatabase())
            {
                workPlanesPanelIsCheckedOut = true;
                btnCheckInOut.Visibility = Visibility.Hidden;
            }
            else
            {
                workPlanesPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kWorkPlane);
            }
            LocalTransactionManager.EndSafeCode();
            // Styles the lock button as locked or unlocked. EnableDisableControls queries the
            // database again through the property.
            EnableDisableControls();
        }
        /// <summary>
        /// Queries the database on every read and refreshes the cached field as a side effect.
        /// BtnWorkPlanesCheckInOut_Click and CheckOutWorkPlane read the cached field instead, so
        /// they see the value from the last query.
        /// </summary>
        public bool IsWorkPlanesPanelCheckedOut
        {
            get
            {
                LocalTransactionManager.BeginSafeCode();
                workPlanesPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kWorkPlane);
                LocalTransactionManager.EndSafeCode();
                return workPlanesPanelIsCheckedOut;
            }
        }
        /// <summary>
        /// Rebuilds the tree from scratch: it sets the tree type, clears every item, then fills the
        /// tree from the active structure's work-plane root.
        /// </summary>
        private void CreateWorkPlanesTree()
        {
            LocalTransactionManager.BeginSafeCode();
            treeViewWorkPlanes.TVType = TreeViewType.kWorkPlane;
            treeViewWorkPlanes.Items.Clear();
            BuildingStructureTreeObjectData rootWpa = ProjectExplorerInquirer.GetTreeRoot(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kWorkPlane);
            Utils.SynchronizeWPFTreeWithAS(treeViewWorkPlanes, rootWpa);
            LocalTransactionManager.EndSafeCode();
        }
        /// <summary>
        /// Refreshes the tree first, then re-reads the two current plane names into the slot texts.
        /// Most commands in this control call it after changing data.
        /// </summary>
        public void Update()//update the tree and other interface
        {
            treeViewWorkPlanes.Refresh();
            UpdateWorkPlanesTexts();
        }
        /// <summary>
        /// Reads both current working-plane names and shows defaultNoName for a null or empty
        /// result. The name read with false goes to the lower (Inf) slot and the one read with true
        /// to the upper (Sup) slot. This matches ActivateWorkPlane, which uses true for the top
        /// slot and false for the bottom one.
        /// </summary>
        public void UpdateWorkPlanesTexts()
        {
            string valueName;
            string valueDefInfName;
            LocalTransactionManager.BeginSafeCode();
            valueName = ProjectExplorerInquirer.GetCurrentWorkingPlaneName(false);
            valueDefInfName = ProjectExplorerInquirer.GetCurrentWorkingPlaneName(true);
            if (!string.IsNullOrEmpty(valueName))
                textWorkPlaneInf.Text = valueName;
            else
                textWorkPlaneInf.Text = defaultNoName;

            if (!string.IsNullOrEmpty(valueDefInfName))
                textWorkPlaneSup.Text = valueDefInfName;
            else
                textWorkPlaneSup.Text = defaultNoName;
            LocalTransactionManager.EndSafeCode();
        }
        /// <summary>
        /// Changes the layout flag for this instance and, through Utils.isSingle, for instances
        /// built later. It restyles nothing; SetSeparatedStyle does that.
        /// </summary>
        public void SetIsSingle(bool newValue)
        {
            single = newValue;
            Utils.isSingle = single;
        }
        /// <summary>
        /// Replaces the target window of every later PostMessage call from this control.
        /// </summary>
        public void SetParent(IntPtr handle)
        {
            parentControlBarHandle = handle;
        }
        /// <summary>
        /// Switches between the standalone and joined layouts. Separating re-applies the collapsed
        /// state saved at join time. Joining saves the current collapsed state, then forces the
        /// panel open and styles the expander as disabled and the tab as inactive.
        /// </summary>
        public void SetSeparatedStyle(bool separated)
        {
            if (separated) //single = true
            {
                if (wasCollapsedBeforeJoin)
                {
                    // Button_Click toggles isCollapsed, so this collapses the panel only while it
                    // is expanded, which the joining branch below ensures. It acts only if single
                    // is already true at this point.
                    Button_Click(null, null);
                }
                else
                {
                    ExpanderSetStyle();
                }

                buttonStructures.Visibility = Visibility.Collapsed;
                SetTablikeButtonActiveStyle();
                buttonWorkPlanes.Margin = new Thickness(15, 5, 0, 0);
                buttonWorkPlanes.Visibility = Visibility.Visible;
            }
            else //single = false
            {
                // Remembered so that a later separate can collapse the panel again.
                wasCollapsedBeforeJoin = isCollapsed;

                buttonStructures.Visibility = Visibility.Visible;
                buttonWorkPlanes.Margin = new Thickness(117, 5, 0, 0);
                if (isCollapsed)
                {
                    // Button_Click does nothing unless single is true, so the flag is raised just
                    // for this one call to expand the panel, then put back to its earlier value.
                    bool prevValue = single;
                    single = true;
                    Button_Click(null, null);
                    single = prevValue;
                }
                ExpanderSetDisabledStyle();
                TablikeButtonSetInactiveStyle();
            }
        }
        /// <summary>
        /// A fresh menu is built per opening so its single entry reflects the current single flag.
        /// </summary>
        private void WorkPlanesControl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            ContextMenu cm = createContextMenu();
            buttonWorkPlanes.ContextMenu = cm;
            buttonStructures.ContextMenu = cm;
        }
        /// <summary>
        /// Builds a one-entry menu: Separate with the Remove image when joined, Join with the Add
        /// image when standalone. Both entries use the same handler, which only flips the flag.
        /// </summary>
        private ContextMenu createContextMenu()
        {
            ContextMenu cm = new ContextMenu();
            MenuItem addRemoveMi = new MenuItem();
            if (!single)
            {
                addRemoveMi.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringSeparate, "Separate"), "Remove", this);
                addRemoveMi.Click += MiAddRemove_Click;
            }
            else
            {
                addRemoveMi.Header = Utils.CreateStackPanelWithImageAndText(Utils.ReadPrompt(Strings.StringJoin, "Join"), "Add", this);
                addRemoveMi.Click += MiAddRemove_Click;
            }
            cm.Items.Add(addRemoveMi);
            return cm;
        }
        /// <summary>
        /// Flips the layout flag and its static copy, then asks the control bar to join or separate
        /// the panels. The message is posted, so this returns before the control bar handles it.
        /// </summary>
        private void MiAddRemove_Click(object sender, RoutedEventArgs e)
        {
            single = !single;
            Utils.isSingle = single;
            User32.PostMessage(parentControlBarHandle, User32.WM_ADD_REMOVE, 0, 0);
        }
        /// <summary>
        /// Escape cancels a pending pick. Each slot that was picking gets its last confirmed name
        /// back, all slot, text and delete-button styles reset, and a panel expanded only for the
        /// pick collapses again.
        /// </summary>
        private void WorkPlanesControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (planeSupIsSelected || planeInfIsSelected)
                {
                    if (planeSupIsSelected)
                    {
                        textWorkPlaneSup.Text = planeSupLastString;
                        planeSupIsSelected = false;
                    }
                    if (planeInfIsSelected)
                    {
                        textWorkPlaneInf.Text = planeInfLastString;
                        planeInfIsSelected = false;
                    }
                    WorkPlanesTopSetTextStyle();
                    WorkPlanesBottomSetTextStyle();
                    TopLvlDeleteButtonSetActiveStyle();
                    BottomLvlDeleteButtonSetActiveStyle();
                    WorkPlaneTopButtonSetNotSelectedStyle();
                    WorkPlaneBottomButtonSetNotSelectedStyle();
                    // Shared exit rule, repeated in LayoutRoot_MouseDown, UserControl_MouseLeave
                    // and TreeViewItem_Selected: collapse back only if the pick itself expanded a
                    // standalone panel. Because isCollapsed is false here, Button_Click takes its
                    // collapsing branch.
                    if (!isCollapsed && isExpandedFromWorkPlaneButton && single)
                    {
                        expander.Visibility = Visibility.Collapsed;
                        Button_Click(sender, e);
                    }
                }
            }
        }
        /// <summary>
        /// Answers WM_GETDLGCODE for the hosting window so that arrows and other keys such as
        /// Escape reach WPF key handling and the KeyDown handler. Every other message is left
        /// unhandled.
        /// </summary>
        private IntPtr ChildHwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_GETDLGCODE)
            {
                handled = true;
                return new IntPtr(DLGC_WANTARROWS | DLGC_WANTALLKEYS | DLGC_HASSETSEL);
            }
            return IntPtr.Zero;
        }
        /// <summary>
        /// Top (Sup) slot button. The first click enters pick mode for this slot and the second
        /// click cancels it. On a collapsed panel it expands first and marks that the expansion
        /// came from this click.
        /// </summary>
        private void TopLvlButton_Clicked(object sender, RoutedEventArgs e)
        {
            // Button_Click expands the panel, sets isCollapsed to false and clears
            // isExpandedFromWorkPlaneButton. The flag is therefore set afterwards so it survives.
            if (isCollapsed)
            {
                Button_Click(sender, e);
                isExpandedFromWorkPlaneButton = true;
            }
            if (planeSupIsSelected)
            {
                // Cancelling a pick that had expanded the panel collapses it again. A standalone
                // panel hides its expander first, then Button_Click collapses it.
                if (isExpandedFromWorkPlaneButton)
                {
                    isExpandedFromWorkPlaneButton = false;
                    if (single)
                    {
                        expander.Visibility = Visibility.Collapsed;
                    }

                    if (!isCollapsed)
                    {
                        Button_Click(sender, e);
                    }
                }
                planeSupIsSelected = false;
                textWorkPlaneSup.Text = planeSupLastString;
                WorkPlanesTopSetTextStyle();
                WorkPlaneTopButtonSetNotSelectedStyle();
                TopLvlDeleteButtonSetActiveStyle();
            }
            else
            {
                planeSupIsSelected = true;
                if (isCollapsed)
                {
                    Button_Click(sender, e);
                }
                textWorkPlaneSup.Text = dafaultSelectPlane;
                // Switching over from the lower slot: it leaves pick mode and gets its last name
                // back if it still shows the prompt. When no other pick was pending, the expander
                // is made visible for this pick instead.
                if (planeInfIsSelected)
                {
                    planeInfIsSelected = false;
                    if (textWorkPlaneInf.Text.CompareTo(dafaultSelectPlane) == 0)
                    {
                        textWorkPlaneInf.Text = planeInfLastString;
                    }
                    WorkPlanesBottomSetTextStyle();
                    BottomLvlDeleteButtonSetActiveStyle();
                }
                else
                {
                    expander.Visibility = Visibility.Visible;
                }
                // While picking, the slot shows the waiting text style, the top button looks
                // selected, the bottom one not selected, and the top delete button looks inactive.
                WorkPlanesTopSetTextWaitingStyle();
                WorkPlaneBottomButtonSetNotSelectedStyle();
                WorkPlaneTopButtonSetSelectedStyle();
                TopLvlDeleteButtonSetInactiveStyle();
            }
        }
        /// <summary>
        /// Double click clears the upper slot by activating null with true. The remembered name
        /// becomes defaultNoName, so a later cancel shows the cleared state.
        /// </summary>
        private void TopLvlButton_DblClicked(object sender, MouseButtonEventArgs e)
        {
            planeSupLastString = defaultNoName;
            ProjectExplorerCommands.ActivateWorkPlane(null, true);
            Update();
        }
        /// <summary>
        /// Mirror of TopLvlButton_Clicked for the lower (Inf) slot, with the two flags, texts and
        /// styles swapped.
        /// </summary>
        private void BottomLvlButton_Clicked(object sender, RoutedEventArgs e)
        {
            if (isCollapsed)
            {
                Button_Click(sender, e);
                isExpandedFromWorkPlaneButton = true;
            }
            if (planeInfIsSelected)
            {
                if (isExpandedFromWorkPlaneButton)
                {
                    isExpandedFromWorkPlaneButton = false;
                    if (single)
                    {
                        expander.Visibility = Visibility.Collapsed;
                    }

                    if (!isCollapsed)
                    {
                        Button_Click(sender, e);
                    }
                }
                planeInfIsSelected = false;
                textWorkPlaneInf.Text = planeInfLastString;
                WorkPlanesBottomSetTextStyle();
                WorkPlaneBottomButtonSetNotSelectedStyle();
                BottomLvlDeleteButtonSetActiveStyle();
            }
            else
            {
                planeInfIsSelected = true;
                if (isCollapsed)
                {
                    Button_Click(sender, e);
                }
                textWorkPlaneInf.Text = dafaultSelectPlane;
                if (planeSupIsSelected)
                {
                    planeSupIsSelected = false;
                    if (textWorkPlaneSup.Text.CompareTo(dafaultSelectPlane) == 0)
                    {
                        textWorkPlaneSup.Text = planeSupLastString;
                    }
                    WorkPlanesTopSetTextStyle();
                    TopLvlDeleteButtonSetActiveStyle();
                }
                else
                {
                    expander.Visibility = Visibility.Visible;
                }
                WorkPlanesBottomSetTextWatitingStyle();
                WorkPlaneTopButtonSetNotSelectedStyle();
                WorkPlaneBottomButtonSetSelectedStyle();
                BottomLvlDeleteButtonSetInactiveStyle();
            }
        }
        /// <summary>
        /// Clears the lower slot, mirroring the top double click, with false as the slot argument.
        /// </summary>
        private void BottomLvlButton_DblClicked(object sender, MouseButtonEventArgs e)
        {
            planeInfLastString = defaultNoName;
            ProjectExplorerCommands.ActivateWorkPlane(null, false);
            Update();
        }
        /// <summary>
        /// Delete button of the upper slot. It makes the same ActivateWorkPlane(null, true) call as
        /// the double click, then refreshes. planeSupLastString is left as it was.
        /// </summary>
        private void TopLvlDeleteButtonBottom_Click(object sender, RoutedEventArgs e)
        {
            ProjectExplorerCommands.ActivateWorkPlane(null, true);
            Update();
        }
        /// <summary>
        /// Delete button of the lower slot: ActivateWorkPlane(null, false), then a refresh.
        /// </summary>
        private void BottomLvlDeleteButtonBottom_Click(object sender, RoutedEventArgs e)
        {
            ProjectExplorerCommands.ActivateWorkPlane(null, false);
            Update();
        }

        /// <summary>
        /// Completes a pick. It runs only while a slot waits. Folders, null or empty names, and
        /// items that are neither checked out nor partially checked out are ignored, and pick mode
        /// stays on for these.
        /// </summary>
        private void TreeViewItem_Selected(object sender, RoutedEventArgs e)
        {
            if (planeSupIsSelected || planeInfIsSelected)
            {
                WPFTreeView tree = sender as WPFTreeView;
                if (tree == null) return;
                if (tree.LastSelectedItem == null) return;
                if (tree.LastSelectedItem.TVIType == TreeViewItemType.kFolder) return;

                string name = tree.LastSelectedItem.TVIName;
                if (name == null) return;
                if (name.CompareTo(string.Empty) == 0) return;

                if (!ProjectExplorerInquirer.IsItemPartiallyCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), name, TreeViewItemType.kWorkPlane) &&
                    !ProjectExplorerInquirer.IsItemCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), name, TreeViewItemType.kWorkPlane))
                {
                    //not checked out or partially checked out
                    return;
                }

                // If both flags were set, the lower slot wins. The chosen name is shown,
                // remembered for later cancels and activated for that slot.
                if (planeInfIsSelected)
                {
                    textWorkPlaneInf.Text = name;
                    planeInfLastString = name;
                    ProjectExplorerCommands.ActivateWorkPlane(name, false);
                }
                else
                {
                    textWorkPlaneSup.Text = name;
                    planeSupLastString = name;
                    ProjectExplorerCommands.ActivateWorkPlane(name, true);
                }
                planeInfIsSelected = false;
                planeSupIsSelected = false;
                WorkPlanesTopSetTextStyle();
                WorkPlanesBottomSetTextStyle();
                TopLvlDeleteButtonSetActiveStyle();
                BottomLvlDeleteButtonSetActiveStyle();
                WorkPlaneTopButtonSetNotSelectedStyle();
                WorkPlaneBottomButtonSetNotSelectedStyle();
                // Collapses the panel back if the pick expanded it. Update then re-reads both
                // names from the database, overriding the text just set if it differs.
                if (!isCollapsed && isExpandedFromWorkPlaneButton && single)
                {
                    expander.Visibility = Visibility.Collapsed;
                    Button_Click(sender, e);
                }
                Update();
            }
        }
        /// <summary>
        /// A left click anywhere on the layout root cancels a pending pick exactly as Escape does.
        /// Other mouse buttons leave it pending.
        /// </summary>
        private void LayoutRoot_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (planeSupIsSelected || planeInfIsSelected)
            {
                if (e.ChangedButton == MouseButton.Left)
                {
                    if (planeSupIsSelected)
                    {
                        textWorkPlaneSup.Text = planeSupLastString;
                        planeSupIsSelected = false;
                    }
                    if (planeInfIsSelected)
                    {
                        textWorkPlaneInf.Text = planeInfLastString;
                        planeInfIsSelected = false;
                    }
                    WorkPlanesTopSetTextStyle();
                    WorkPlanesBottomSetTextStyle();
                    TopLvlDeleteButtonSetActiveStyle();
                    BottomLvlDeleteButtonSetActiveStyle();
                    WorkPlaneTopButtonSetNotSelectedStyle();
                    WorkPlaneBottomButtonSetNotSelectedStyle();
                    if (!isCollapsed && isExpandedFromWorkPlaneButton && single)
                    {
                        expander.Visibility = Visibility.Collapsed;
                        Button_Click(sender, e);
                    }
                }
            }
        }
        /// <summary>
        /// Collapses or expands the panel, but only the standalone one; in the joined layout it
        /// does nothing. Collapsing ends any pick, checking the upper slot first, and posts
        /// WM_MINIMIZE_CONTROL. Expanding clears isExpandedFromWorkPlaneButton and posts
        /// WM_MAXIMIZE_CONTROL, so callers that need that flag set it after this call.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (single)
            {
                if (!isCollapsed)
                {
                    isCollapsed = true;
                    // The static copy makes a control built later start collapsed too.
                    Utils.wpCollapsed = true;
                    expander.Visibility = Visibility.Collapsed; ;
                    bottomNav.Visibility = Visibility.Collapsed;
                    BottomRect.Visibility = Visibility.Collapsed;
                    if (planeSupIsSelected)
                    {
                        planeSupIsSelected = false;
                        textWorkPlaneSup.Text = planeSupLastString;
                        TopLvlDeleteButtonSetActiveStyle();
                        WorkPlaneTopButtonSetNotSelectedStyle();
                        WorkPlanesTopSetTextStyle();
                    }
                    else if (planeInfIsSelected)
                    {
                        planeInfIsSelected = false;
                        textWorkPlaneInf.Text = planeInfLastString;
                        BottomLvlDeleteButtonSetActiveStyle();
                        WorkPlaneBottomButtonSetNotSelectedStyle();
                        WorkPlanesBottomSetTextStyle();
                    }
                    // The expander button switches to its collapsed look before the control bar is
                    // told to shrink.
                    ExpanderSetCollapsedStyle();
                    User32.PostMessage(parentControlBarHandle, User32.WM_MINIMIZE_CONTROL, 0, 0);
                }
                else
                {
                    // Expanding restores the normal expander look and shows all three hidden parts
                    // again before the maximize request is posted.
                    ExpanderSetStyle();
                    isExpandedFromWorkPlaneButton = false;
                    isCollapsed = false;
                    Utils.wpCollapsed = false;
                    if (Visibility.Collapsed == expander.Visibility)
                    {
                        expander.Visibility = Visibility.Visible;
                    }
                    expander.Visibility = Visibility.Visible;
                    bottomNav.Visibility = Visibility.Visible;
                    BottomRect.Visibility = Visibility.Visible;
                    User32.PostMessage(parentControlBarHandle, User32.WM_MAXIMIZE_CONTROL, 0, 0);
                }
            }
        }
        /// <summary>
        /// The mouse leaving the control cancels a pending pick with the same steps as Escape,
        /// including the collapse-back rule.
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            if (planeSupIsSelected || planeInfIsSelected)
            {
                if (planeSupIsSelected)
                {
                    textWorkPlaneSup.Text = planeSupLastString;
                    planeSupIsSelected = false;
                }
                if (planeInfIsSelected)
                {
                    textWorkPlaneInf.Text = planeInfLastString;
                    planeInfIsSelected = false;
                }
                WorkPlanesTopSetTextStyle();
                WorkPlanesBottomSetTextStyle();
                TopLvlDeleteButtonSetActiveStyle();
                BottomLvlDeleteButtonSetActiveStyle();
                WorkPlaneTopButtonSetNotSelectedStyle();
                WorkPlaneBottomButtonSetNotSelectedStyle();
                if (!isCollapsed && isExpandedFromWorkPlaneButton && single)
                {
                    expander.Visibility = Visibility.Collapsed;
                    Button_Click(sender, e);
                }
            }
        }

        private void TopLvlDeleteButtonBottom_MouseEnter(object sender, MouseEventArgs e)
        {
            TopLvlDeleteButtonSetHoverStyle();
        }
        /// <summary>
        /// On leave, the delete button returns to its inactive look while its slot is picking,
        /// otherwise to its active look.
        /// </summary>
        private void TopLvlDeleteButtonBottom_MouseLeave(object sender, MouseEventArgs e)
        {
            if (planeSupIsSelected)
                TopLvlDeleteButtonSetInactiveStyle();
            else
                TopLvlDeleteButtonSetActiveStyle();
        }
        private void BottomLvlDeleteButtonBottom_MouseEnter(object sender, MouseEventArgs e)
        {
            BottomLvlDeleteButtonSetHoverStyle();
        }
        private void BottomLvlDeleteButtonBottom_MouseLeave(object sender, MouseEventArgs e)
        {
            if (planeInfIsSelected)
                BottomLvlDeleteButtonSetInactiveStyle();
            else
                BottomLvlDeleteButtonSetActiveStyle();
        }
        /// <summary>
        /// Hovering over the structures tab swaps its text style; leaving always returns it to the
        /// inactive style.
        /// </summary>
        private void ButtonStructures_MouseEnter(object sender, MouseEventArgs e)
        {
            TablikeButtonSetHoverStyle();
        }
        private void ButtonStructures_MouseLeave(object sender, MouseEventArgs e)
        {
            TablikeButtonSetInactiveStyle();
        }
        /// <summary>
        /// Hover and leave styles keep the selected or not-selected look of each slot button, based
        /// on its pick flag.
        /// </summary>
        private void TopLvlButton_MouseEnter(object sender, MouseEventArgs e)
        {
            if (planeSupIsSelected)
                WorkPlaneTopButtonSetSelectedHoverStyle();
            else
                WorkPlaneTopButtonSetNotSelectedHoverStyle();
        }
        private void TopLvlButton_MouseLeave(object sender, MouseEventArgs e)
        {
            if (planeSupIsSelected)
                WorkPlaneTopButtonSetSelectedStyle();
            else
                WorkPlaneTopButtonSetNotSelectedStyle();
        }
        private void BottomLvlButton_MouseEnter(object sender, MouseEventArgs e)
        {
            if (planeInfIsSelected)
                WorkPlaneBottomButtonSetSelectedHoverStyle();
            else
                WorkPlaneBottomButtonSetNotSelectedHoverStyle();
        }
        private void BottomLvlButton_MouseLeave(object sender, MouseEventArgs e)
        {
            if (planeInfIsSelected)
                WorkPlaneBottomButtonSetSelectedStyle();
            else
                WorkPlaneBottomButtonSetNotSelectedStyle();
        }
        /// <summary>
        /// The lock button only checks out. If the cached state says checked out, it shows a hint
        /// about the check-in command. Otherwise it tries a check-out. Exceptions go to
        /// ExceptionHandler, and e.Handled stops the click from bubbling further.
        /// </summary>
        private void BtnWorkPlanesCheckInOut_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (workPlanesPanelIsCheckedOut)
                {
                    string infoPromt = Utils.ReadPrompt(Strings.StringProjectExplorer, "Project explorer");
                    MessageBox.Show(Utils.ReadPrompt(Strings.StringLevelsPanelAlreadyCheackedOut,
                        "To commit your changes to the master database and lock the Levels Panel back, use the check-in command"),
                        infoPromt, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    CheckOutWorkPlanesPanel();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }
        /// <summary>
        /// The style helpers below each apply one named style to one element through
        /// Utils.SetStyle, passing this control.
        /// </summary>
        private void TablikeButtonSetInactiveStyle()
        {
            Utils.SetStyle(buttonStructuresText, "TablikeButtonTextStyle", this);
            Utils.SetStyle(buttonStructures, "TablikeButtonStyle", this);
        }
        private void TablikeButtonSetHoverStyle()
        {
            Utils.SetStyle(buttonStructuresText, "TablikeButtonTextStyleHover", this);
            Utils.SetStyle(buttonStructures, "TablikeButtonStyle", this);
        }
        private void WorkPlaneTopButtonSetSelectedStyle()
        {
            Utils.SetStyle(topLvlButton, "WorkPlaneButtonStyleSelected", this);
        }
        private void WorkPlaneBottomButtonSetSelectedStyle()
        {
            Utils.SetStyle(bottomLvlButton, "WorkPlaneButtonStyleSelected", this);
        }
        private void WorkPlaneTopButtonSetNotSelectedStyle()
        {
            Utils.SetStyle(topLvlButton, "WorkPlaneButtonStyleNotSelected", this);
        }
        private void WorkPlaneBottomButtonSetNotSelectedStyle()
        {
            Utils.SetStyle(bottomLvlButton, "WorkPlaneButtonStyleNotSelected", this);
        }
        private void WorkPlaneTopButtonSetSelectedHoverStyle()
        {
            Utils.SetStyle(topLvlButton, "WorkPlaneButtonStyleSelectedHover", this);
        }
        private void WorkPlaneBottomButtonSetSelectedHoverStyle()
        {
            Utils.SetStyle(bottomLvlButton, "WorkPlaneButtonStyleSelectedHover", this);
        }
        private void WorkPlaneTopButtonSetNotSelectedHoverStyle()
        {
            Utils.SetStyle(topLvlButton, "WorkPlaneButtonStyleNotSelectedHover", this);
        }
        private void WorkPlaneBottomButtonSetNotSelectedHoverStyle()
        {
            Utils.SetStyle(bottomLvlButton, "WorkPlaneButtonStyleNotSelectedHover", this);
        }
        private void WorkPlanesTopSetTextWaitingStyle()
        {
            Utils.SetStyle(textWorkPlaneSup, "WorkPlanesInputTextBlockStyleWaiting", this);
        }
        private void WorkPlanesTopSetTextStyle()
        {
            Utils.SetStyle(textWorkPlaneSup, "WorkPlanesInputTextBlockStyle", this);
        }
        private void WorkPlanesBottomSetTextWatitingStyle()
        {
            Utils.SetStyle(textWorkPlaneInf, "WorkPlanesInputTextBlockStyleWaiting", this);
        }
        private void WorkPlanesBottomSetTextStyle()
        {
            Utils.SetStyle(textWorkPlaneInf, "WorkPlanesInputTextBlockStyle", this);
        }
        private void TopLvlDeleteButtonSetActiveStyle()
        {
            Utils.SetStyle(topLvlDeleteButtonBottom, "LvlDeleteButtonSelected", this);
        }
        private void BottomLvlDeleteButtonSetActiveStyle()
        {
            Utils.SetStyle(bottomLvlDeleteButtonBottom, "LvlDeleteButtonSelected", this);
        }
        private void TopLvlDeleteButtonSetInactiveStyle()
        {
            Utils.SetStyle(topLvlDeleteButtonBottom, "LvlDeleteButtonNotSelected", this);
        }
        private void BottomLvlDeleteButtonSetInactiveStyle()
        {
            Utils.SetStyle(bottomLvlDeleteButtonBottom, "LvlDeleteButtonNotSelected", this);
        }
        private void TopLvlDeleteButtonSetHoverStyle()
        {
            Utils.SetStyle(topLvlDeleteButtonBottom, "LvlDeleteButtonHover", this);
        }
        private void BottomLvlDeleteButtonSetHoverStyle()
        {
            Utils.SetStyle(bottomLvlDeleteButtonBottom, "LvlDeleteButtonHover", this);
        }
        private void ExpanderSetStyle()
        {
            Utils.SetStyle(buttonCollapseOpen, "ExpandWorkPlanesControl", this);
        }
        private void ExpanderSetCollapsedStyle()
        {
            Utils.SetStyle(buttonCollapseOpen, "ExpandWorkPlanesControlCollapsed", this);
        }
        private void ExpanderSetDisabledStyle()
        {
            Utils.SetStyle(buttonCollapseOpen, "ExpandWorkPlanesControlDisabled", this);
        }
        private void SetTablikeButtonActiveStyle()
        {
            Utils.SetStyle(buttonWorkPlanes, "TablikeActiveButtonStyle", this);
        }
        /// <summary>
        /// Reacts only to the work-plane tree type. It shows the lock button only when the drawing
        /// is connected to a database and does not re-read the checked-out state.
        /// </summary>
        public void UpdateLock(TreeViewType tvt)
        {
            if (tvt == TreeViewType.kWorkPlane)
            {
                if (!ProjectExplorerInquirer.IsDwgConnectedToDatabase())
                {
                    btnCheckInOut.Visibility = Visibility.Hidden;
                }
                else
                {
                    btnCheckInOut.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Creates a folder in an undoable transaction, proposing a unique default name. Example
        /// with the default Folder, where Folder and Folder 1 are taken: Folder is taken, so the
        /// loop tries Folder 1 (nr becomes 2); that is taken, so it tries Folder 2 (nr becomes 3)
        /// and stops.
        /// </summary>
        public string CreateFolder(BuildingStructureTreeObjectData parentFolder, TreeViewType tvType)
        {
            LocalTransactionManager.BeginSafeCodeUndo();
            string actStructName = ProjectExplorerInquirer.GetActiveStructureName();
            List<string> allItemsNames = ProjectExplorerInquirer.GetAllItems(actStructName, tvType);
            string folderName = defaultFolderName;

            int nr = 1;
            while (allItemsNames.Contains(folderName))
            {
                folderName = defaultFolderName + " " + nr;
                nr++;
            }

            // The dialog receives the proposed name and every existing item name of this tree
            // type.
            FormFolderProperties folderForm = new FormFolderProperties(FolderCheckOutStatus.kNotConnected, false, folderName, allItemsNames, false);
            Utils.SetWindowOwner(this, folderForm);
            // ShowDialog returns a nullable bool, so comparing with true treats both null and
            // false as a cancel.
            if (true == folderForm.ShowDialog())
            {
                folderName = folderForm.FolderName;
                if (ProjectExplorerCommands.CreateFolder(actStructName, folderName, parentFolder, tvType, false) != null)
                {
                    treeViewWorkPlanes.Refresh();
                }
            }
            LocalTransactionManager.EndSafeCode();
            // Returns the proposed or entered name whether or not the folder was created.
            return folderName;
        }
        /// <summary>
        /// Tries to check out the panel, then re-reads the state, because the check-out can fail.
        /// It warns if the panel is still not checked out, then restyles the lock button.
        /// </summary>
        private void CheckOutWorkPlanesPanel()
        {
            try
            {
                if (!workPlanesPanelIsCheckedOut)
                {
                    LocalTransactionManager.BeginSafeCode();
                    ProjectExplorerCommands.CheckOutPanel(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kWorkPlane);
                    workPlanesPanelIsCheckedOut = ProjectExplorerInquirer.IsPanelCheckedOut(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewItemType.kWorkPlane);
                    LocalTransactionManager.EndSafeCode();
                }
                if (!workPlanesPanelIsCheckedOut)
                {
                    string warningText = Utils.ReadPrompt(Strings.StringLevelsPanelCheckOutNotPossible, "Check out is not possible!");
                    string warningTitle = Utils.ReadPrompt(Strings.StringCheckOutWarningTitle, "Warning!");
                    MessageBox.Show(warningText, warningTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                EnableDisableControls();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }
        /// <summary>
        /// Checks out one work plane only while the cached panel state is checked out. The error
        /// text is passed to Utils.SetCheckOutErrorMessageInfo after the call.
        /// </summary>
        public void CheckOutWorkPlane(string workPlaneName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                if (workPlanesPanelIsCheckedOut)
                {
                    ProjectExplorerCommands.CheckOutObject(ProjectExplorerInquirer.GetActiveStructureName(), workPlaneName, TreeViewItemType.kWorkPlane, false);
                    Utils.SetCheckOutErrorMessageInfo(Strings.StringCheckOutWorkPlaneError, "Working plane cannot be checked out.");
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }
        /// <summary>
        /// Partial check-out passes true as the last argument and does not depend on the panel
        /// being checked out.
        /// </summary>
        public void PartiallyCheckOutWorkPlane(string workPlaneName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                ProjectExplorerCommands.CheckOutObject(ProjectExplorerInquirer.GetActiveStructureName(), workPlaneName, TreeViewItemType.kWorkPlane, true);
                Utils.SetCheckOutErrorMessageInfo(Strings.StringPartiallyCheckOutWorkPlaneError, "Working plane cannot be partially checked out.");
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }
        /// <summary>
        /// Reads the property rather than the field, so every call queries the database.
        /// </summary>
        public void EnableDisableControls()
        {
            if (IsWorkPlanesPanelCheckedOut)
            {
                Utils.SetStyle(btnCheckInOut, "ModelViewsCheckInOutButtonStyleUnlocked", this);
            }
            else
            {
                Utils.SetStyle(btnCheckInOut, "ModelViewsCheckInOutButtonStyleLocked", this);
            }
        }
        /// <summary>
        /// The on/off toggle runs only while Utils.CurrentStructuresControl is set; otherwise the
        /// call is a no-op inside the safe-code block.
        /// </summary>
        public void TurnWorkPlaneOnOff(string itemName, bool turnOn)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                if (Utils.CurrentStructuresControl != null)
                {
                    ProjectExplorerCommands.TurnItemOnOff(itemName, turnOn, TreeViewType.kWorkPlane);
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }
        /// <summary>
        /// Asks the control bar window to hand focus back; the message is posted, so this returns
        /// at once.
        /// </summary>
        public void FocusToAcad()
        {
            User32.PostMessage(parentControlBarHandle, User32.WM_FOCUS_TO_ACAD, 0, 0);
        }
        /// <summary>
        /// Deletes a tree item and its contents. A folder is walked child by child: subfolders
        /// recurse by name, and every other child has its working plane deleted from the database.
        /// The folder node is then removed from both the level tree and the work-plane tree. A
        /// plain item deletes just its own plane. Nothing happens for a name not found in the tree.
        /// </summary>
        public void RemoveTreeWorkPlaneItem(string itemName)
        {
            //find item name in tree
            try
            {
                WPFTreeViewItem item = treeViewWorkPlanes.FindItem(itemName);
                if (item != null)
                {
                    LocalTransactionManager.BeginSafeCode();
                    string actStructName = ProjectExplorerInquirer.GetActiveStructureName();

                    if (item.HasStatus(TreeViewItemStatus.kFolder))
                    {
                        for (int i = 0; i < item.Items.Count; i++)
                        {
                            WPFTreeViewItem tvi = item.Items[i] as WPFTreeViewItem;
                            if (tvi != null)
                            {
                                if (tvi.HasStatus(TreeViewItemStatus.kFolder))
                                {
                                    RemoveTreeWorkPlaneItem(tvi.TVIName);
                                }
                                else //not a structure folder
                                {
                                    WorkingPlane wp = ProjectExplorerInquirer.GetWorkPlaneObject(actStructName, tvi.TVIName);
                                    if (null != wp)
                                    {
                                        wp.DelFromDb();
                                    }
                                }
                            }
                        }
                        ProjectExplorerCommands.RemoveTreeNode(actStructName, TreeViewType.kLevel, itemName);
                        ProjectExplorerCommands.RemoveTreeNode(actStructName, TreeViewType.kWorkPlane, itemName);
                    }
                    else
                    {
                        WorkingPlane wp = ProjectExplorerInquirer.GetWorkPlaneObject(actStructName, itemName);
                        if (null != wp)
                        {
                            wp.DelFromDb();
                        }
                    }
                    // Refreshes whichever control Utils holds as current, which need not be this
                    // instance.
                    if (Utils.CurrentWorkPlanesControl != null)
                    {
                        Utils.CurrentWorkPlanesControl.Update();
                    }
                    LocalTransactionManager.EndSafeCode();
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }
        /// <summary>
        /// Opens the folder dialog in an undoable transaction. For the work-plane tree, a panel
        /// that is not checked out marks the folder as low level, and a name also present among the
        /// level folders cannot be renamed. Names from both trees go to the dialog, so a new name
        /// clashes with neither.
        /// </summary>
        public void ShowFolderProperties(string folderName, TreeViewType tvType)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                string actStructName = ProjectExplorerInquirer.GetActiveStructureName();
                FolderCheckOutStatus fs = ProjectExplorerInquirer.GetFolderCheckOutStatus(actStructName, folderName, tvType);

                //if a folder is linked wp folder and the levels panel is checked out the name can not be modified
                bool canNotBeRenamed = false; //low level folders panels folders can not be modified
                bool isLowLevelObject = false; //wp low levels
                if (TreeViewType.kWorkPlane == tvType)
                {
                    isLowLevelObject = !IsWorkPlanesPanelCheckedOut;
                    canNotBeRenamed = ProjectExplorerInquirer.GetFolders(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kLevel).Contains(folderName);
                }

                List<string> allItemNames = ProjectExplorerInquirer.GetAllItems(actStructName, tvType);
                allItemNames.AddRange(ProjectExplorerInquirer.GetAllItems(actStructName, TreeViewType.kLevel));
                FormFolderProperties folderForm = new FormFolderProperties(fs, isLowLevelObject, folderName, allItemNames, canNotBeRenamed);

                Utils.SetWindowOwner(this, folderForm);
                if (true == folderForm.ShowDialog())
                {
                    if (!canNotBeRenamed)
                    {
                        RenameFolder(folderName, folderForm.FolderName, tvType);
                    }
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }
        /// <summary>
        /// Renames only if newName is unused in both the given tree and the level tree, then drops
        /// the node back onto its parent under the new name. The view is refreshed either way, and
        /// the old item's expanded state carries over to the renamed item; if the old item is not
        /// found, expanded is used.
        /// </summary>
        public void RenameFolder(string oldName, string newName, TreeViewType tvType)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                string actStructName = ProjectExplorerInquirer.GetActiveStructureName();
                List<string> allItemNames = ProjectExplorerInquirer.GetAllItems(actStructName, tvType);
                allItemNames.AddRange(ProjectExplorerInquirer.GetAllItems(actStructName, TreeViewType.kLevel));

                if (!allItemNames.Contains(newName))
                {
                    BuildingStructureTreeObjectData rootData = ProjectExplorerInquirer.GetTreeRoot(actStructName,tvType);

                    BuildingStructureTreeObjectData data = ProjectExplorerInquirer.GetTreeNode(rootData, oldName);
                    BuildingStructureTreeObjectData parentData = ProjectExplorerInquirer.GetTreeParentNode(rootData, oldName);
                    if (data != null)
                    {
                        data.Name = newName;
                    }
                    ProjectExplorerCommands.DropNodeOn(actStructName, tvType, newName, parentData.Name, true);
                }
                if (null != Utils.GetTree(tvType))
                {
                    bool status = true;
                    WPFTreeViewItem item = Utils.GetTree(tvType).FindItem(oldName);
                    if (item != null)
                    {
                        status = item.IsExpanded;
                    }
                    Utils.GetTree(tvType).Refresh();
                    item = Utils.GetTree(tvType).FindItem(newName);
                    if (item != null)
                    {
                        item.IsExpanded = status;
                    }
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleSafeCode(ex);
            }
        }
        /// <summary>
        /// Renames through the plane's parent when the new name is free among the work planes. It
        /// does so only while Utils.CurrentStructuresControl is set, but Update runs regardless.
        /// </summary>
        public void RenameWorkPlane(string oldName, string newName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                if (Utils.CurrentStructuresControl != null)
                {
                    List<string> names = ProjectExplorerInquirer.GetAllItems(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kWorkPlane);
                    if (!names.Contains(newName))
                    {
                        WorkingPlane wp = ProjectExplorerInquirer.GetWorkPlaneObject(ProjectExplorerInquirer.GetActiveStructureName(), oldName);
                        if (null != wp)
                        {
                            wp.Parent.SetStructureItemName(wp, newName);
                        }
                    }
                }
                Update();
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }
        /// <summary>
        /// Shows plane properties. The name field is disabled unless the plane is among the user
        /// work plane names, and the button flag is set for planes that are not horizontal. Link
        /// behavior 0 maps to kByWcsZAxis and 1 to kByWcsXOYPlane; any other value keeps
        /// kByWcsZAxis.
        /// </summary>
        public void ShowWorkPlaneProperties(string workPlaneName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCodeUndo();
                WorkingPlane wp = ProjectExplorerInquirer.GetWorkPlaneObject(ProjectExplorerInquirer.GetActiveStructureName(), workPlaneName);
                if (null != wp)
                {
                    bool disableWPName = !ProjectExplorerInquirer.GetUserWorkPlanesNames(ProjectExplorerInquirer.GetActiveStructureName()).Contains(workPlaneName);
                    bool disableButton = !wp.horizontal();
                    LinkMethod linkMethod = LinkMethod.kByWcsZAxis;
                    int linkBehavior = wp.WorkingPlaneLinkBehavior();
                    switch (linkBehavior)
                    {
                        case 0:
                            linkMethod = LinkMethod.kByWcsZAxis;
                            break;
                        case 1:
                            linkMethod = LinkMethod.kByWcsXOYPlane;
                            break;
                    }
                    // Closes and drops any earlier dialog so only the new one is referenced.
                    if(formWorkPlaneProperties != null)
                    {
                        formWorkPlaneProperties.Close();
                        formWorkPlaneProperties = null;
                    }
                    formWorkPlaneProperties = new FormWorkPlaneProperties(workPlaneName, wp.getAltitude(), disableWPName, disableButton, linkMethod);
                    Utils.SetWindowOwner(this, formWorkPlaneProperties);
                    // Changes are written only when the dialog returns true and the name is
                    // editable; otherwise name, altitude and link are left untouched. The chosen
                    // method maps back to 0 for kByWcsZAxis and 1 for kByWcsXOYPlane.
                    if (true == formWorkPlaneProperties.ShowDialog() && !disableWPName)
                    {
                        wp.Parent.SetStructureItemName(wp, formWorkPlaneProperties.WorkPlaneName);
                        wp.setAltitude(formWorkPlaneProperties.WorkPlaneAltitude);
                        linkMethod = formWorkPlaneProperties.WorkPlaneLinkMethod;
                        linkBehavior = 0;
                        switch (linkMethod)
                        {
                            case LinkMethod.kByWcsZAxis:
                                linkBehavior = 0;
                                break;
                            case LinkMethod.kByWcsXOYPlane:
                                linkBehavior = 1;
                                break;
                        }
                        wp.SetWorkingPlaneLinkBehavior(linkBehavior);
                    }
                }

                if (Utils.CurrentWorkPlanesControl != null)
                {
                    Utils.CurrentWorkPlanesControl.Update();
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

        }
        /// <summary>
        /// Collects the names under the folder with GetSubItems and checks each one out as a work
        /// plane. The error text is passed on once, after the loop.
        /// </summary>
        public void CheckOutFolderContents(string folderName, TreeViewType tvType)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                string acStructName = ProjectExplorerInquirer.GetActiveStructureName();
                BuildingStructureTreeObjectData rootObject = ProjectExplorerInquirer.GetTreeNode(ProjectExplorerInquirer.GetTreeRoot(acStructName, tvType), folderName);
                List<string> namesToCheckOut = new List<string>();
                ProjectExplorerInquirer.GetSubItems(rootObject, false, true, ref namesToCheckOut);
                for (int i = 0; i < namesToCheckOut.Count; i++)
                {
                    ProjectExplorerCommands.CheckOutObject(acStructName, namesToCheckOut[i], TreeViewItemType.kWorkPlane, false);
                }
                Utils.SetCheckOutErrorMessageInfo(Strings.StringCheckOutWarningText, "The following items could not be checked out: ");
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }
        /// <summary>
        /// Runs the add command for the active structure inside a safe-code block; exceptions go to
        /// ExceptionHandler.HandleSafeCode.
        /// </summary>
        public void AddElementsToWorkPlane(string workPlaneName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                ProjectExplorerCommands.AddElementsToWorkPlane(ProjectExplorerInquirer.GetActiveStructureName(), workPlaneName);
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleSafeCode(ex);
            }
        }
        /// <summary>
        /// Counterpart of AddElementsToWorkPlane, running the remove command with the same
        /// bracketing and error handling.
        /// </summary>
        public void RemoveElementsFromWorkPlane(string workPlaneName)
        {
            try
            {
                LocalTransactionManager.BeginSafeCode();
                ProjectExplorerCommands.RemoveElementsFromWorkPlane(ProjectExplorerInquirer.GetActiveStructureName(), workPlaneName);
                LocalTransactionManager.EndSafeCode();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleSafeCode(ex);
            }
        }
    }
}
