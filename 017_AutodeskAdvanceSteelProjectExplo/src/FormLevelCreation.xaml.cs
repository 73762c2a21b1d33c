/*
 * A WPF dialog that collects the name, altitude, height and reference level of a new level to be
 * created above or below an existing one. The constructor reads the active structure's level tree,
 * fills the reference combo according to the direction and proposes an altitude equal to the
 * reference altitude plus or minus a default height. After that, the height and altitude handlers
 * keep the two fields coupled, and the ChangingHeight, ChangingAltitude and ChangingSelection
 * flags stop one programmatic change from triggering another. Separate memories of the base level
 * and height for each direction let the radio buttons restore earlier choices. Three custom
 * system-menu items toggle static Utils flags that decide whether the direction and height carry
 * over to the next dialog; on OK the dialog writes them back, and callers then read the public
 * properties.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.ModelAccess;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using System;
using Autodesk.AdvanceSteel.DotNetRoots;

using System.Windows.Interop;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.Geometry;


namespace Autodesk.AdvanceSteel.ProjectExplorer
{
    /// <summary>
    /// Interaction logic for FormLevelCreation.xaml
    /// </summary>
    public partial class FormLevelCreation : Window
    {
        /// <summary>
        /// Win32 values passed to the system-menu calls below: WM_SYSCOMMAND is the message sent by
        /// a system-menu click, and the MF_ flags select insertion by position, a separator or a
        /// check mark; MF_STRING and MF_UNCHECKED are zero, so OR-ing them in changes nothing.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;
        public const int MF_SEPARATOR = 0x800;
        public const int MF_BYPOSITION = 0x400;
        public const int MF_STRING = 0x0;
        public const int MF_CHECKED = 0x00000008;
        public const int MF_UNCHECKED = 0x00000000;

        /// <summary>
        /// Command identifiers of the three custom system-menu items; WndProc matches the
        /// WM_SYSCOMMAND wParam against them, so they must stay distinct from each other.
        /// </summary>
        public const int _AboveBelowSysMenuID = 1000;
        public const int _HeightSysMenuID = 1001;
        public const int _UseDefaultsSysMenuID = 1002;

        /// <summary>
        /// Localized label of the "no reference" combo entry. It is static and is reassigned each
        /// time the combo is rebuilt; every check for "no reference" compares against it, and
        /// ReferenceLevel turns it into an empty string.
        /// </summary>
        private static string NoReferenceLevel;
        private string CurrentBSOName;
        /// <summary>
        /// Height used for the first altitude suggestion: the last confirmed height when
        /// Utils.HoldHeight is set, otherwise the C0_LevelHeight setting.
        /// </summary>
        private double DefaultHeight;
        private bool CreateAbove;
        /// <summary>
        /// CurrentAltitude and CurrentHeight are the last accepted values; the properties return
        /// them and the value handlers restore them when they reject an entry.
        /// </summary>
        private double CurrentAltitude;
        private double CurrentHeight;
        /// <summary>
        /// Names of all levels of the active structure, read once in the constructor; a new name
        /// that matches one of them exactly keeps OK disabled.
        /// </summary>
        private List<string> AllTreeItems;
        /// <summary>
        /// Set while one field is being recomputed from the other, so the other field's handler
        /// returns instead of writing back and looping.
        /// </summary>
        private bool ChangingAltitude;
        private bool ChangingHeight;
        private double ReferenceLevelAltitude;
        private bool IsParallel;
        private string SelectedItem;
        /// <summary>
        /// True during construction and while a radio handler rebuilds the combo, so
        /// SelectionChanged and the radio handlers ignore the events those programmatic changes
        /// raise.
        /// </summary>
        private bool ChangingSelection;
        /// <summary>
        /// Height and base level last chosen for each direction, kept apart so switching between
        /// above and below restores what the user had set for that direction.
        /// </summary>
        private double PreviousLvlAboveHeight;
        private double PreviousLvlBelowHeight;
        private string PreviousLvlAboveBaseLevel;
        private string PreviousLvlBelowBaseLevel;
        /// <summary>
        /// Localized prefix of the suggested level name; static and filled by InitializeGUI, which
        /// therefore has to run before the constructor builds the name text.
        /// </summary>
        private static string DefaultLevelName = "";

        /// <summary>
        /// Win32 system-menu calls used by Window_Loaded to add the custom items and by WndProc to
        /// update their check marks.
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
        [DllImport("user32.dll")]
        static extern bool InsertMenu(IntPtr hMenu, int wPosition, int wFlags, int wIDNewItem, string lpNewItem);
        [DllImport("user32.dll")]
        static extern bool ModifyMenu(IntPtr hMnu, int uPosition, int uFlags, int uIDNewItem, string lpNewItem);

        /// <summary>
        /// Order matters here. ChangingSelection is raised first and the TextChanged handlers are
        /// attached last, so setting the radios, the combo selection and the initial field values
        /// triggers no recalculation. InitializeGUI runs before the name is built because it loads
        /// DefaultLevelName. The direction comes from the carried setting or defaults to above;
        /// currentLevelIndex only suffixes the suggested name.
        /// </summary>
        public FormLevelCreation(string referenceLevelName, int currentLevelIndex, string currentBSOName, bool createAbove)
        {
            ChangingSelection = true;
            string bsoName = ProjectExplorerInquirer.GetActiveStructureName();
            AllTreeItems = ProjectExplorerInquirer.GetAllItems(bsoName, TreeViewType.kLevel);
            InitializeComponent();

            Loaded += Window_Loaded;

            RadioLevelAbove.IsEnabled = true;
            RadioLevelBelow.IsEnabled = true;

            CurrentBSOName = bsoName;

            // The direction carries over between dialogs only while the "Create above/below"
            // system-menu item is checked; otherwise each dialog starts with above.
            if (Utils.HoldCreateAbove)
                CreateAbove = Utils.lastLevelAbove;
            else
                CreateAbove = true;

            // Likewise, the last confirmed height is reused only while the "Height" item is
            // checked; otherwise the C0_LevelHeight setting is used.
            if (Utils.HoldHeight)
                DefaultHeight = Utils.FormLevelCreationDefaultHeight;
            else
                DefaultHeight = AstorSettings.Instance.GetDefaultDouble("C0_LevelHeight");

            RadioLevelAbove.IsChecked = new bool?(CreateAbove);
            RadioLevelBelow.IsChecked = new bool?(!CreateAbove);

            InitializeGUI();

            if (CreateAbove)
                this.ImageLevelCreation.Source = Utils.GetImageFromResource("CreateLevelAboveForm", this);
            else
                this.ImageLevelCreation.Source = Utils.GetImageFromResource("CreateLevelBelowForm", this);

            // For example, with the localized prefix "Level" and index 4, the suggested name is
            // "Level 4".
            ControlNameValue.Text = DefaultLevelName + " " + currentLevelIndex.ToString();

            List<string> list = new List<string>();
            // Candidates are the sub-items under the root of the level tree. When creating above,
            // levels that already serve as a base level are left out; when creating below, levels
            // that already have a base level are left out.
            ProjectExplorerInquirer.GetSubItems(ProjectExplorerInquirer.GetTreeRoot(CurrentBSOName, TreeViewType.kLevel), false, true, ref list);
            this.ControlReferenceLevelValue.Items.Clear();
            if (list != null)
                foreach (string item in list)
                {
                    if (CreateAbove)
                    {
                        if (!ProjectExplorerInquirer.LevelIsABaseLevel(bsoName, item))
                            ControlReferenceLevelValue.Items.Add(item);
                    }
                    else
                    {
                        if (!ProjectExplorerInquirer.LevelHasABaseLevel(bsoName, item))
                            ControlReferenceLevelValue.Items.Add(item);
                    }
                }
            // The none entry is appended last, so Items is not empty and Items[0] is the first
            // qualifying level whenever one exists.
            NoReferenceLevel = Utils.ReadPrompt(Strings.StringNone, "<None>");
            ControlReferenceLevelValue.Items.Add(NoReferenceLevel);
            // Both direction memories start from the same reference, so the first radio switch
            // reselects it if it is in that direction's list.
            if (String.IsNullOrEmpty(referenceLevelName))
            {
                this.ControlReferenceLevelValue.SelectedItem = NoReferenceLevel;
                this.PreviousLvlAboveBaseLevel = NoReferenceLevel;
                this.PreviousLvlBelowBaseLevel = NoReferenceLevel;
            }
            else
            {
                this.ControlReferenceLevelValue.SelectedItem = referenceLevelName;
                this.PreviousLvlAboveBaseLevel = referenceLevelName;
                this.PreviousLvlBelowBaseLevel = referenceLevelName;
            }
            // Selecting a name that is not in the filtered list leaves SelectedItem null; the
            // fallback then takes the first entry, which is the none entry only when no level
            // qualifies.
            if (ControlReferenceLevelValue.SelectedItem == null)
                ControlReferenceLevelValue.SelectedItem = this.ControlReferenceLevelValue.Items[0] as string;
            string selItem = ControlReferenceLevelValue.SelectedItem as string;
            ControlReferenceLevelValue.SelectedValue = selItem;
            bool refIsParallelWithXoY = false;
            double refLevelAltitude = 0.0;
            // Only a reference plane parallel to XoY yields an altitude; for any other reference,
            // refLevelAltitude stays 0.
            LocalTransactionManager.BeginSafeCode();
            refIsParallelWithXoY = ProjectExplorerInquirer.IsLevelPlaneParallelWithXoY(CurrentBSOName, selItem);
            if (refIsParallelWithXoY)
                ProjectExplorerInquirer.GetLevelAltitude(CurrentBSOName, selItem, out refLevelAltitude);
            ReferenceLevelAltitude = refLevelAltitude;
            LocalTransactionManager.EndSafeCode();

            this.ControlHeightValue.AllowNegativeValues = false;
            // Without a usable reference, the height field is disabled and blanked and the
            // altitude starts at 0. Otherwise the altitude is the reference altitude plus or minus
            // the default height: a reference at 3000 with height 3000 gives 6000 above or 0
            // below.
            if (selItem == NoReferenceLevel || refIsParallelWithXoY == false)
            {
                ControlAltitudeValue.DoubleValue = 0;
                ControlHeightValue.DoubleValue = 0;
                ControlHeightValue.IsEnabled = false;
                ControlHeightValue.Empty();
            }
            else
            {
                if (CreateAbove)
                    ControlAltitudeValue.DoubleValue = refLevelAltitude + DefaultHeight;
                else
                    ControlAltitudeValue.DoubleValue = refLevelAltitude - DefaultHeight;
                ControlHeightValue.DoubleValue = DefaultHeight;
            }
            // Seed the last accepted values and both direction memories from what the fields now
            // show.
            this.CurrentHeight = this.ControlHeightValue.DoubleValue;
            this.PreviousLvlAboveHeight = CurrentHeight;
            this.PreviousLvlBelowHeight = CurrentHeight;
            this.CurrentAltitude = this.ControlAltitudeValue.DoubleValue;

            // Attached only now, so the initial assignments above did not trigger the coupled
            // recalculation.
            ControlAltitudeValue.TextChanged += new TextChangedEventHandler(ControlAltitudeValue_TextChanged);
            ControlHeightValue.TextChanged += new TextChangedEventHandler(ControlHeightValue_TextChanged);

            IsParallel = refIsParallelWithXoY;
            SelectedItem = selItem;
            ChangingSelection = false;
        }

        /// <summary>
        /// Trimmed name; ControlNameValue_TextChanged enables OK only when this is non-empty and
        /// not the name of an existing level.
        /// </summary>
        public string LevelName
        {
            get
            {
                return ControlNameValue.Text.Trim();
            }
        }

        /// <summary>
        /// LevelHeight and LevelAltitude return the last accepted values, not the raw field
        /// contents.
        /// </summary>
        public double LevelHeight
        {
            get
            {
                return CurrentHeight;
            }
        }

        public double LevelAltitude
        {
            get
            {
                return CurrentAltitude;
            }
        }

        /// <summary>
        /// Empty string when the none entry is selected, otherwise the selected level name.
        /// </summary>
        public string ReferenceLevel
        {
            get
            {
                if (NoReferenceLevel == ControlReferenceLevelValue.SelectedValue.ToString())
                    return "";
                return ControlReferenceLevelValue.SelectedValue.ToString();
            }
        }

        public bool IsCreateAbove()
        {
            return CreateAbove;
        }

        /// <summary>
        /// Loads localized captions and tooltips, each with an English fallback. The height and
        /// reference labels depend on CreateAbove at call time, so this runs after the direction is
        /// decided; the radio handlers later update only the reference label. An exception goes to
        /// ExceptionHandler and leaves the remaining captions unset.
        /// </summary>
        void InitializeGUI()
        {
            try
            {
                Title = Utils.GetFormTitle(Utils.ReadPrompt(Strings.StringLevelCreation, "Create level"));
                ControlNameText.Text = Utils.ReadPrompt(Strings.StringName, "Name");
                ControlAltitudeText.Text = Utils.ReadPrompt(Strings.StringAltitude, "1. Altitude");
                if (CreateAbove)
                {
                    ControlHeightText.Text = Utils.ReadPrompt(Strings.StringHeight, "2. Height");
                    ControlReferenceLevelText.Text = Utils.ReadPrompt(Strings.StringBaseLevel, "3. Base level");
                    ControlReferenceLevelText.ToolTip = Utils.ReadPrompt(Strings.StringBaseLevelTooltip, "A level used as reference for the current level.");
                    ControlHeightText.ToolTip = Utils.ReadPrompt(Strings.StringHeightTooltip, "The distance from this level main workplane to the workplane of the Base Level.");
                      
                }
                else
                {
                    ControlHeightText.Text = Utils.ReadPrompt(Strings.StringTopLevelHeight, "2. Top level height");
                    ControlReferenceLevelText.Text = Utils.ReadPrompt(Strings.StringTopLevel, "3. Top level");
                    ControlReferenceLevelText.ToolTip = Utils.ReadPrompt(Strings.StringTopLevelTooltip, "A level used as reference for the current level.");
                    ControlHeightText.ToolTip = Utils.ReadPrompt(Strings.StringTopLevelHeightTooltip, "The distance from this level main workplane to the workplane of the level above.");
                }

                buttonOK.Content = Utils.ReadPrompt(Strings.StringOK, "_OK");
                buttonCancel.Content = Utils.ReadPrompt(Strings.StringCancel, "_Cancel");
                buttonHelp.Content = Utils.ReadPrompt(Strings.StringHelp, "_Help");
                
                // Set here so that the constructor's suggested name, built after this call, uses
                // the localized word.
                DefaultLevelName = Utils.ReadPrompt(Strings.StringLevel, "Level");
                
                RadioLevelAbove.Content = Utils.ReadPrompt(Strings.StringAddLevelAbove, "Add level above the building");
                RadioLevelBelow.Content = Utils.ReadPrompt(Strings.StringAddLevelBelow, "Add level below the building");
                
                ControlNameText.ToolTip = Utils.ReadPrompt(Strings.StringLevelNameTooltip, "The name of the level");
                ControlAltitudeText.ToolTip = Utils.ReadPrompt(Strings.StringAltitudeTooltip, "The distance from this level main workplane to the WCS origin.");
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        // use AstorSettings DEFAULTS distance btwn 2 parallel planes
        private void UseDefaults()
        {
            // Resets both direction memories to the C0_LevelHeight setting, then rebuilds the form
            // for the above direction. RadioLevelAbove_Checked is called directly with null
            // arguments, which is why ControlHeightValue_ValueChanged tolerates a null e. Setting
            // IsChecked afterwards raises Checked again only if above was not already checked, and
            // that second run finds the same stored values.
            DefaultHeight = AstorSettings.Instance.GetDefaultDouble("C0_LevelHeight");
            PreviousLvlAboveHeight = DefaultHeight;
            PreviousLvlBelowHeight = DefaultHeight;
           
            RadioLevelAbove_Checked(null, null);
            RadioLevelAbove.IsChecked = new bool?(true);
        }
        // keep new entry in FormLevelCreation as new default height
        private void SetDefaultHeight(double newDefHeight)
        {
            // Only while the Height item is checked. A height of 0, as left when no reference is
            // selected, is replaced by the C0_LevelHeight setting, so zero does not become the
            // carried height.
            if (Utils.HoldHeight)
                Utils.FormLevelCreationDefaultHeight = 
                    newDefHeight != 0 ? newDefHeight : AstorSettings.Instance.GetDefaultDouble("C0_LevelHeight");
        }
        // keep selection in FormLevelCreation as default
        private void SetDefaultCreateAbove(bool newDefCreateAbove)
        {
            // Only while the "Create above/below" item is checked; the constructor reads this
            // value back in the next dialog.
            if (Utils.HoldCreateAbove)
                Utils.lastLevelAbove = newDefCreateAbove;
        }

        void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Direction and height are stored only on OK, so a cancelled dialog changes
                // neither carried default.
                DialogResult = true;
                SetDefaultCreateAbove(CreateAbove);
                SetDefaultHeight(this.CurrentHeight);
                Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DialogResult = false;
                Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Rebuilds the form for creating above: it swaps the image and label, refills the combo
        /// without levels already used as a base level, and restores the base level and height
        /// remembered for above. ChangingSelection stays raised throughout, so clearing and
        /// reselecting the combo does not run SelectionChanged. The direct
        /// ControlHeightValue_ValueChanged call then recomputes the altitude from the restored
        /// height against the newly selected reference.
        /// </summary>
        void RadioLevelAbove_Checked(object sender, RoutedEventArgs e)
        {
            if (ChangingSelection)
                return;
            LocalTransactionManager.BeginSafeCode();
            ChangingSelection = true;
            RadioLevelBelow.IsChecked = new bool?(false);
            this.ImageLevelCreation.Source = Utils.GetImageFromResource("CreateLevelAboveForm", this);
            CreateAbove = true;
            ControlReferenceLevelText.Text = Utils.ReadPrompt(Strings.StringBaseLevel, "3. Base level");
            List<string> list = new List<string>();
            ProjectExplorerInquirer.GetSubItems(ProjectExplorerInquirer.GetTreeRoot(CurrentBSOName, TreeViewType.kLevel), false, true, ref list);
            ControlReferenceLevelValue.Items.Clear();
            if (list != null)
                foreach (string item in list)
                {
                    if (!ProjectExplorerInquirer.LevelIsABaseLevel(ProjectExplorerInquirer.GetActiveStructureName(), item))
                        ControlReferenceLevelValue.Items.Add(item);
                }
            NoReferenceLevel = Utils.ReadPrompt(Strings.StringNone, "<None>");
            ControlReferenceLevelValue.Items.Add(NoReferenceLevel);

            // A remembered level that is not in the refilled list leaves SelectedItem null, so the
            // first entry is taken instead.
            ControlReferenceLevelValue.SelectedItem = this.PreviousLvlAboveBaseLevel;
            if (ControlReferenceLevelValue.SelectedItem == null)
                ControlReferenceLevelValue.SelectedItem = this.ControlReferenceLevelValue.Items[0] as string;

            ControlHeightValue.DoubleValue = this.PreviousLvlAboveHeight;
            ControlHeightValue_ValueChanged(sender, e);
            // The height stays editable only when a real level is the reference.
            if (ControlReferenceLevelValue.SelectedItem as string == NoReferenceLevel)
                ControlHeightValue.IsEnabled = false;
            else
                ControlHeightValue.IsEnabled = true;
            ChangingSelection = false;
            LocalTransactionManager.EndSafeCode();
        }

        /// <summary>
        /// Mirror of RadioLevelAbove_Checked for creating below: it leaves out levels that already
        /// have a base level and restores the memories kept for below.
        /// </summary>
        void RadioLevelBelow_Checked(object sender, RoutedEventArgs e)
        {
            if (ChangingSelection)
                return;
            LocalTransactionManager.BeginSafeCode();
            ChangingSelection = true;
            RadioLevelAbove.IsChecked = new bool?(false);
            this.ImageLevelCreation.Source = Utils.GetImageFromResource("CreateLevelBelowForm", this);
            CreateAbove = false;
            ControlReferenceLevelText.Text = Utils.ReadPrompt(Strings.StringTopLevel, "3. Top level");
            List<string> list = new List<string>();
            ProjectExplorerInquirer.GetSubItems(ProjectExplorerInquirer.GetTreeRoot(CurrentBSOName, TreeViewType.kLevel), false, true, ref list);
            ControlReferenceLevelValue.Items.Clear();
            if (list != null)
                foreach (string item in list)
                {
                    if (!ProjectExplorerInquirer.LevelHasABaseLevel(ProjectExplorerInquirer.GetActiveStructureName(), item))
                        ControlReferenceLevelValue.Items.Add(item);
                }
            NoReferenceLevel = Utils.ReadPrompt(Strings.StringNone, "<None>");
            ControlReferenceLevelValue.Items.Add(NoReferenceLevel);

            ControlReferenceLevelValue.SelectedItem = this.PreviousLvlBelowBaseLevel;
            if (ControlReferenceLevelValue.SelectedItem == null)
                ControlReferenceLevelValue.SelectedItem = this.ControlReferenceLevelValue.Items[0] as string;
            
            ControlHeightValue.DoubleValue = this.PreviousLvlBelowHeight;
            ControlHeightValue_ValueChanged(sender, e);
            if (ControlReferenceLevelValue.SelectedItem as string == NoReferenceLevel)
                ControlHeightValue.IsEnabled = false;
            else
                ControlHeightValue.IsEnabled = true;
            ChangingSelection = false;
            LocalTransactionManager.EndSafeCode();
        }

        /// <summary>
        /// Opens the help topic for this dialog; exceptions go to ExceptionHandler instead of
        /// escaping the click.
        /// </summary>
        void buttonHelp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AstHelp.showOnlineHelp(null, "_ProjectExplorer_Create_Level");
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Validates the name as it is typed. OK is enabled only when the trimmed text is non-empty
        /// and does not exactly equal the name of an existing level; for example, if "Level 2"
        /// exists, typing "Level 2 " keeps OK disabled after trimming. The null checks cover the
        /// handler running before the controls are assigned.
        /// </summary>
        void ControlNameValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (ControlReferenceLevelValue != null && ControlNameValue != null)
                {
                    if (!String.IsNullOrEmpty(ControlNameValue.Text))
                    {
                        string newText = ControlNameValue.Text.Trim();
                        if (String.IsNullOrEmpty(newText) == false &&
                            AllTreeItems.Contains(newText) == false)
                            buttonOK.IsEnabled = true;
                        else
                            buttonOK.IsEnabled = false;
                    }
                    else
                        buttonOK.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Re-derives the height and altitude when the user picks another reference. With no usable
        /// reference, the height is cleared and disabled. Otherwise the altitude is kept and the
        /// height becomes its distance to the reference; a reference on the wrong side moves the
        /// altitude onto the reference with height 0. For example, creating above with altitude
        /// 4000: reference 3000 gives height 1000, while reference 5000 gives altitude 5000 and
        /// height 0.
        /// </summary>
        void ControlReferenceLevelValue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (ChangingSelection)
                    return;

                string selItem = ControlReferenceLevelValue.SelectedValue.ToString();
                bool refIsParallelWithXoY = false;
                LocalTransactionManager.BeginSafeCode();
                refIsParallelWithXoY = ProjectExplorerInquirer.IsLevelPlaneParallelWithXoY(CurrentBSOName, selItem);

                if (selItem == NoReferenceLevel || refIsParallelWithXoY == false)
                {
                    ControlHeightValue.DoubleValue = 0.0;
                    ControlHeightValue.IsEnabled = false;
                    ControlHeightValue.Empty();

                }
                else
                {
                    ControlHeightValue.IsEnabled = true;
                    double refLevelAltitude = 0.0;
                    if (ProjectExplorerInquirer.GetLevelAltitude(CurrentBSOName, selItem, out refLevelAltitude))
                    {
                        if (CreateAbove)
                        {
                            if (refLevelAltitude > LevelAltitude)
                            {
                                ControlHeightValue.DoubleValue = 0.0;
                                ControlAltitudeValue.DoubleValue = refLevelAltitude;
                            }
                            else
                            {
                                ControlHeightValue.DoubleValue = LevelAltitude - refLevelAltitude;
                            }
                        }
                        else
                        {
                            // Below mirrors this: a reference under the current altitude is on the
                            // wrong side, and equal altitudes reach the else branch with height 0.
                            if (refLevelAltitude < LevelAltitude)
                            {
                                ControlHeightValue.DoubleValue = 0.0;
                                ControlAltitudeValue.DoubleValue = refLevelAltitude;
                            }
                            else
                            {
                                ControlHeightValue.DoubleValue = refLevelAltitude - LevelAltitude;
                            }
                        }
                    }
                }
                // Store the result as the accepted values and in the memory of the current
                // direction, so switching direction and back restores this reference.
                CurrentHeight = ControlHeightValue.DoubleValue;
                CurrentAltitude = ControlAltitudeValue.DoubleValue;
                if (this.CreateAbove)
                {
                    PreviousLvlAboveBaseLevel = ControlReferenceLevelValue.SelectedItem as string;
                    PreviousLvlAboveHeight = ControlHeightValue.DoubleValue;
                }
                else
                {
                    PreviousLvlBelowBaseLevel = ControlReferenceLevelValue.SelectedItem as string;
                    PreviousLvlBelowHeight = ControlHeightValue.DoubleValue;
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Recomputes the altitude from the height: the reference altitude plus the height when
        /// creating above, minus it when creating below. With a reference at 3000 and height 2500,
        /// that gives 5500 above or 500 below. A negative height is rejected by restoring
        /// CurrentHeight. If GetLevelAltitude returns false, the altitude is left as it is but the
        /// height is still accepted.
        /// </summary>
        void ControlHeightValue_ValueChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returns while the altitude handler is writing the height, which breaks the
                // feedback loop between the two fields.
                if (ChangingAltitude || ControlReferenceLevelValue == null || ControlAltitudeValue == null || ControlHeightValue == null)
                    return;
                ChangingHeight = true;
                LocalTransactionManager.BeginSafeCode();
                if (ControlHeightValue.DoubleValue >= 0)
                {
                    double refLevelAltitude = 0.0;
                    string selItem = ControlReferenceLevelValue.SelectedValue.ToString();
                    if (ProjectExplorerInquirer.GetLevelAltitude(CurrentBSOName, selItem, out refLevelAltitude))
                    {
                        if (CreateAbove)
                            ControlAltitudeValue.DoubleValue = refLevelAltitude + ControlHeightValue.DoubleValue;
                        else
                            ControlAltitudeValue.DoubleValue = refLevelAltitude - ControlHeightValue.DoubleValue;
                    }
                }
                else
                {
                    ControlHeightValue.DoubleValue = CurrentHeight;
                }

                CurrentHeight = ControlHeightValue.DoubleValue;
                CurrentAltitude = ControlAltitudeValue.DoubleValue;

                if (this.CreateAbove)
                    PreviousLvlAboveHeight = ControlHeightValue.DoubleValue;
                else
                    PreviousLvlBelowHeight = ControlHeightValue.DoubleValue;

                LocalTransactionManager.EndSafeCode();
                ChangingHeight = false;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            // e is null when this is reached from UseDefaults through RadioLevelAbove_Checked.
            if (e != null)
                e.Handled = true;
        }

        /// <summary>
        /// Recomputes the height from an altitude entered by the user. Creating above, altitude
        /// 4500 over a reference at 3000 gives height 1500, while an altitude below the reference
        /// is rejected by restoring CurrentAltitude. Creating below, altitude 1000 under a
        /// reference at 3000 gives height 2000, while an altitude at or above the reference is
        /// rejected. So below, unlike above, never reaches height 0 through this field.
        /// </summary>
        void ControlAltitudeValue_ValueChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returns while the height handler is writing the altitude.
                if (ChangingHeight || ControlReferenceLevelValue == null || ControlAltitudeValue == null || ControlHeightValue == null)
                    return;
                ChangingAltitude = true;
                LocalTransactionManager.BeginSafeCode();
                double refLevelAltitude = 0.0;
                string selItem = ControlReferenceLevelValue.SelectedValue.ToString();
                if (ProjectExplorerInquirer.GetLevelAltitude(CurrentBSOName, selItem, out refLevelAltitude))
                {
                    if (CreateAbove)
                    {
                        if (refLevelAltitude > ControlAltitudeValue.DoubleValue)
                        {
                            //not logic, just restore last value of the altitude
                            ControlAltitudeValue.DoubleValue = CurrentAltitude;
                        }
                        else
                        {
                            ControlHeightValue.DoubleValue = ControlAltitudeValue.DoubleValue - refLevelAltitude;
                        }
                    }
                    else
                    {
                        if (refLevelAltitude > ControlAltitudeValue.DoubleValue)
                        {
                            ControlHeightValue.DoubleValue = refLevelAltitude - ControlAltitudeValue.DoubleValue;
                        }
                        else
                        {
                            //not logic, just restore last value of the altitude
                            ControlAltitudeValue.DoubleValue = CurrentAltitude;
                        }
                    }
                }
                // The accepted values and the direction memory follow whatever the fields hold
                // after the check.
                CurrentHeight = ControlHeightValue.DoubleValue;
                CurrentAltitude = ControlAltitudeValue.DoubleValue;

                if (this.CreateAbove)
                    PreviousLvlAboveHeight = ControlHeightValue.DoubleValue;
                else
                    PreviousLvlBelowHeight = ControlHeightValue.DoubleValue;

                LocalTransactionManager.EndSafeCode();
                ChangingAltitude = false;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Same coupling as ControlHeightValue_ValueChanged, but driven by each text edit. It
        /// updates only the direction memory and leaves CurrentHeight and CurrentAltitude as they
        /// were.
        /// </summary>
        void ControlHeightValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (ChangingAltitude || ControlReferenceLevelValue == null || ControlAltitudeValue == null || ControlHeightValue == null)
                    return;
                ChangingHeight = true;
                LocalTransactionManager.BeginSafeCode();
                if (ControlHeightValue.DoubleValue >= 0)
                {
                    double refLevelAltitude = 0.0;
                    string selItem = ControlReferenceLevelValue.SelectedValue.ToString();
                    if (ProjectExplorerInquirer.GetLevelAltitude(CurrentBSOName, selItem, out refLevelAltitude))
                    {
                        if (CreateAbove)
                            ControlAltitudeValue.DoubleValue = refLevelAltitude + ControlHeightValue.DoubleValue;
                        else
                            ControlAltitudeValue.DoubleValue = refLevelAltitude - ControlHeightValue.DoubleValue;
                    }
                }
                else
                {
                    ControlHeightValue.DoubleValue = CurrentHeight;
                }
                if (this.CreateAbove)
                    PreviousLvlAboveHeight = ControlHeightValue.DoubleValue;
                else
                    PreviousLvlBelowHeight = ControlHeightValue.DoubleValue;
                LocalTransactionManager.EndSafeCode();
                ChangingHeight = false;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Text-edit counterpart of ControlAltitudeValue_ValueChanged. It updates the height only
        /// for an altitude on the valid side of the reference (at or above it when creating above,
        /// strictly below it when creating below); otherwise it leaves both fields as typed instead
        /// of restoring the altitude.
        /// </summary>
        void ControlAltitudeValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (ChangingHeight || ControlReferenceLevelValue == null || ControlAltitudeValue == null || ControlHeightValue == null)
                    return;
                ChangingAltitude = true;
                LocalTransactionManager.BeginSafeCode();
                double refLevelAltitude = 0.0;
                string selItem = ControlReferenceLevelValue.SelectedValue.ToString();
                if (ProjectExplorerInquirer.GetLevelAltitude(CurrentBSOName, selItem, out refLevelAltitude))
                {
                    if (CreateAbove)
                    {
                        if (refLevelAltitude <= ControlAltitudeValue.DoubleValue)
                        {
                            ControlHeightValue.DoubleValue = ControlAltitudeValue.DoubleValue - refLevelAltitude;
                        }
                    }
                    else
                    {
                        if (refLevelAltitude > ControlAltitudeValue.DoubleValue)
                        {
                            ControlHeightValue.DoubleValue = refLevelAltitude - ControlAltitudeValue.DoubleValue;
                        }
                    }
                }
                // Only the direction memory is updated here; CurrentHeight and CurrentAltitude
                // keep their last accepted values.
                if (this.CreateAbove)
                    PreviousLvlAboveHeight = ControlHeightValue.DoubleValue;
                else
                    PreviousLvlBelowHeight = ControlHeightValue.DoubleValue;
                LocalTransactionManager.EndSafeCode();
                ChangingAltitude = false;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        // Get window handle
        public IntPtr Handle
        {
            // Creates a new helper on each call; the handle is non-zero only once the native
            // window exists, which is why the menu work waits for Loaded.
            get { return new WindowInteropHelper(this).Handle; }
        }

        // Loaded event takes place after window is created
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // With bRevert false, GetSystemMenu returns the window's own modifiable copy of the
            // system menu.
            IntPtr systemMenuHandle = GetSystemMenu(this.Handle, false);

            // Insert separator before the custom items
            InsertMenu(systemMenuHandle, 5, MF_BYPOSITION | MF_SEPARATOR, 0, string.Empty);
            // Insert custom items
            InsertMenu(systemMenuHandle, 6, MF_BYPOSITION | (Utils.HoldCreateAbove ? MF_CHECKED : 0), _AboveBelowSysMenuID, "Create above/below");
            // The check marks show the current state of the static carry-over flags when the
            // dialog opens.
            InsertMenu(systemMenuHandle, 7, MF_BYPOSITION | (Utils.HoldHeight ? MF_CHECKED : 0), _HeightSysMenuID, "Height");
            // "Use defaults" has no check mark; it acts immediately when chosen.
            InsertMenu(systemMenuHandle, 8, MF_BYPOSITION, _UseDefaultsSysMenuID, "Use defaults");


            // Hook to WndProc message in order to register clicks on custom menu items
            HwndSource.FromHwnd(this.Handle).AddHook(new HwndSourceHook(WndProc));
        }


        // Win32 message processing for WPF
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Only system-menu commands are examined; handled stays false for every other message,
            // so WPF processes those as usual.
            if (msg == WM_SYSCOMMAND)
            {
                IntPtr systemMenuHandle = GetSystemMenu(this.Handle, false);

                switch (wParam.ToInt32())
                {
                    case _AboveBelowSysMenuID:
                        // The flag is static, so the toggle also affects later dialogs: OK stores
                        // the direction only while it is set, and the constructor reads it back
                        // only while it is set.
                        Utils.HoldCreateAbove = !Utils.HoldCreateAbove;
                        // update check mark of the persistent setting
                        ModifyMenu(systemMenuHandle, 6, MF_BYPOSITION | (Utils.HoldCreateAbove ? MF_CHECKED : 0), _AboveBelowSysMenuID, "Create above/below");
                        handled = true;
                        break;
                    case _HeightSysMenuID:
                        // Same rule for the carried height, which OK stores and the constructor
                        // reads only while this flag is set.
                        Utils.HoldHeight = !Utils.HoldHeight;
                        // update check mark of the persistent setting
                        ModifyMenu(systemMenuHandle, 7, MF_BYPOSITION | (Utils.HoldHeight ? MF_CHECKED : 0), _HeightSysMenuID, "Height");
                        handled = true;
                        break;
                    case _UseDefaultsSysMenuID:
                        // Applies the setting's height to both directions and switches the form to
                        // creating above.
                        UseDefaults();
                        handled = true;
                        break;

                }
            }
            return IntPtr.Zero;
        }
    }
}
