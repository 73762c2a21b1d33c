/*
 * A WPF dialog that shows and edits one level of the active structure: its name, top altitude,
 * base (reference) level, bottom altitude and height. The constructor collects the other level
 * names through ProjectExplorerInquirer, fills the base-level combo box, then enables or blanks
 * the altitude and height fields according to whether the level and its base level are parallel
 * with XoY and whether the level and its main workplane are checked out. Height and top altitude
 * stay linked by height = top altitude − base altitude. Editing either one recomputes the other,
 * and the ChangingHeight and ChangingAltitude flags stop the two handlers from calling each other
 * in a loop. The public properties expose the edited values, and ReferenceLevel turns the "none"
 * entry into an empty string.
 */
using Autodesk.AdvanceSteel.DotNetRoots;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.AdvanceSteel.ProjectExplorer
{
    public partial class FormLevelProperties : Window
    {
        /// <summary>
        /// Localized label of the "no base level" combo entry; the code compares the selected item
        /// against it to detect that no base level is chosen.
        /// </summary>
        private string NoReferenceLevel;
        /// <summary>
        /// Active structure name, passed to every ProjectExplorerInquirer call made by this dialog.
        /// </summary>
        private string CurrentBSOName;
        /// <summary>
        /// Last synchronized height and top altitude, refreshed whenever either field or the base
        /// level changes; LevelHeight and LevelAltitude return these rather than reading the
        /// controls.
        /// </summary>
        private double CurrentHeight;
        private double CurrentAltitude;
        /// <summary>
        /// Names of all levels except the one being edited; the name validation uses it to reject
        /// duplicates.
        /// </summary>
        private List<string> AllTreeItems;
        /// <summary>
        /// Re-entrancy guards: each one is set while one linked field is being recomputed, so the
        /// other field's change handler returns early.
        /// </summary>
        private bool ChangingAltitude = false;
        private bool ChangingHeight = false;

        public FormLevelProperties(string currentLevelName, double topAltitude, double bottomAltitude, string referenceLevelName, bool levelsPanelIsLocked)
        {
            CurrentBSOName = ProjectExplorerInquirer.GetActiveStructureName();
            AllTreeItems = ProjectExplorerInquirer.GetAllItems(CurrentBSOName, TreeViewType.kLevel);
            // The edited level's own name is removed so that keeping the current name is not
            // treated as a clash in ControlNameValue_TextChanged.
            _ = AllTreeItems.Remove(currentLevelName);

            // Must run before any named control is touched below.
            InitializeComponent();

            Icon = Utils.GetImageFromResource("AdvanceSteel", this);

            InitializeGUI();

            // Read before the combo box is filled, because this label is appended as an entry
            // after the real levels.
            NoReferenceLevel = Utils.ReadPrompt(Strings.StringNone, "<None>");
            ImageLevelProperties.Source = Utils.GetImageFromResource("LevelPropertiesForm", this);
            ControlNameValue.Text = currentLevelName;

            List<string> allLevels = new List<string>();
            ProjectExplorerInquirer.GetSubItems(ProjectExplorerInquirer.GetTreeRoot(CurrentBSOName, TreeViewType.kLevel), false, true, ref allLevels);

            if (allLevels != null)
            {
                foreach (string levelName in allLevels)
                {
                    // The edited level is left out so it cannot be chosen as its own base level.
                    if (levelName != currentLevelName)
                    {
                        _ = ControlReferenceLevelValue.Items.Add(levelName);
                    }
                }
            }

            // Appended after every real level, so the "none" entry is always the last item.
            _ = ControlReferenceLevelValue.Items.Add(NoReferenceLevel);

            // A null or empty incoming base-level name means no base level, so the "none" entry is
            // preselected.
            if (string.IsNullOrEmpty(referenceLevelName))
            {
                ControlReferenceLevelValue.SelectedItem = NoReferenceLevel;
            }
            else
            {
                ControlReferenceLevelValue.SelectedItem = referenceLevelName;
            }

            ControlTopAltitudeValue.DoubleValue = topAltitude;

            bool canEditAltitude = false;
            bool workPlaneCheckedOut = false;
            bool levelIsCheckedOutForEdit = false;
            bool isReferenceLevelParallelWithXoY = false;
            bool levelWorkPlaneCheckedOutForEdit = false;
            // The model inquiries below run between BeginSafeCode and EndSafeCode.
            LocalTransactionManager.BeginSafeCode();

            {
                canEditAltitude = ProjectExplorerInquirer.IsLevelPlaneParallelWithXoY(CurrentBSOName, currentLevelName);
                isReferenceLevelParallelWithXoY = ProjectExplorerInquirer.IsLevelPlaneParallelWithXoY(CurrentBSOName, referenceLevelName);
                Autodesk.AdvanceSteel.BuildingStructure.LevelObject currentLevel = ProjectExplorerInquirer.GetLevelObject(CurrentBSOName, currentLevelName);
                if (null != currentLevel)
                {
                    levelIsCheckedOutForEdit = ProjectExplorerInquirer.IsItemCheckedOut(CurrentBSOName, currentLevelName, TreeViewItemType.kLevel);
                    // The main workplane's name is resolved through its parent so that its
                    // check-out state can be queried by name.
                    string workPlaneName = currentLevel.MainWorkingPlane.Parent.GetStructureItemName(currentLevel.MainWorkingPlane);
                    workPlaneCheckedOut = ProjectExplorerInquirer.IsItemCheckedOut(CurrentBSOName, workPlaneName, TreeViewItemType.kWorkPlane) || ProjectExplorerInquirer.IsItemPartiallyCheckedOut(CurrentBSOName, workPlaneName, TreeViewItemType.kWorkPlane);
                }

                Autodesk.AdvanceSteel.BuildingStructure.LevelObject levelObject = ProjectExplorerInquirer.GetLevelObject(CurrentBSOName, currentLevelName);
                if (null != levelObject)
                {
                    string levelWorkPlaneName = levelObject.MainWorkingPlane.Parent.GetStructureItemName(levelObject.MainWorkingPlane);
                    levelWorkPlaneCheckedOutForEdit = ProjectExplorerInquirer.IsItemCheckedOut(CurrentBSOName, levelWorkPlaneName, TreeViewItemType.kWorkPlane) || ProjectExplorerInquirer.IsItemPartiallyCheckedOut(CurrentBSOName, levelWorkPlaneName, TreeViewItemType.kWorkPlane);
                }
            }

            LocalTransactionManager.EndSafeCode();

            // Top altitude stays editable only if the level plane is parallel with XoY and its
            // workplane is fully or partially checked out; otherwise the field is disabled and
            // blanked.
            if (!canEditAltitude || !workPlaneCheckedOut)
            {
                ControlTopAltitudeValue.IsEnabled = false;
                ControlTopAltitudeValue.Empty();
            }
            // A locked levels panel disables the field but leaves the value visible.
            if (levelsPanelIsLocked)
            {
                ControlTopAltitudeValue.IsEnabled = false;
            }

            // Bottom altitude is always read-only because it comes from the base level.
            ControlBottomAltitudeValue.DoubleValue = bottomAltitude;
            ControlBottomAltitudeValue.IsEnabled = false;
            // Blanked when there is no usable base level or the workplane is not checked out.
            if (!isReferenceLevelParallelWithXoY || ControlReferenceLevelValue.SelectedItem.ToString() == NoReferenceLevel || !workPlaneCheckedOut)
            {
                ControlBottomAltitudeValue.Empty();
            }

            // For example, top 6000 and bottom 3000 give a height of 3000.
            ControlHeightValue.DoubleValue = topAltitude - bottomAltitude;
            // Height needs all four conditions to stay editable. If the level itself is not
            // checked out, the field is disabled but keeps its value.
            if (!isReferenceLevelParallelWithXoY || !canEditAltitude || !workPlaneCheckedOut || !levelWorkPlaneCheckedOutForEdit)
            {
                ControlHeightValue.IsEnabled = false;
                ControlHeightValue.Empty();
            }
            if (!levelIsCheckedOutForEdit)
            {
                ControlHeightValue.IsEnabled = false;
            }

            // Snapshot taken after the enable and blank steps, so the properties return the shown
            // values even if the user edits nothing.
            CurrentHeight = ControlHeightValue.DoubleValue;
            CurrentAltitude = ControlTopAltitudeValue.DoubleValue;
            // Handlers are attached last, so the values set during construction do not start
            // recomputation.
            ControlTopAltitudeValue.TextChanged += ControlTopAltitudeValue_TextChanged;
            ControlHeightValue.TextChanged += ControlHeightValue_TextChanged;
        }

        /// <summary>
        /// Sets the localized title, labels, tooltips and button captions; each ReadPrompt call
        /// carries an English default. Any exception goes to ExceptionHandler, so the window still
        /// opens.
        /// </summary>
        private void InitializeGUI()
        {
            try
            {
                Title = Utils.GetFormTitle(Utils.ReadPrompt(Strings.StringLevelProperties, "Level properties"));
                ControlNameText.Text = Utils.ReadPrompt(Strings.StringName, "Name");
                ControlTopAltitudeText.Text = Utils.ReadPrompt(Strings.StringTopAltitude, "1. Top altitude");
                ControlBottomAltitudeText.Text = Utils.ReadPrompt(Strings.StringBottomAltitude, "2. Bottom altitude");
                ControlHeightText.Text = Utils.ReadPrompt(Strings.StringHeight2, "3. Height");
                ControlReferenceLevelText.Text = Utils.ReadPrompt(Strings.StringBaseLevel2, "4. Base level");

                ControlNameText.ToolTip = Utils.ReadPrompt(Strings.StringLevelNameTooltip, "The name of the level");
                ControlTopAltitudeText.ToolTip = Utils.ReadPrompt(Strings.StringTopAltitudeTooltip, "The distance from this level main workplane to the WCS origin.");
                ControlBottomAltitudeText.ToolTip = Utils.ReadPrompt(Strings.StringBottomAltitudeTooltip, "The distance from the base level main workplane to the WCS origin.");
                ControlHeightText.ToolTip = Utils.ReadPrompt(Strings.StringHeightTooltip, "The distance from this level main workplane to the workplane of the Base Level.");
                ControlReferenceLevelText.ToolTip = Utils.ReadPrompt(Strings.StringBaseLevelTooltip, "A level used as reference for the current level.");

                buttonOK.Content = Utils.ReadPrompt(Strings.StringOK, "_OK");
                buttonCancel.Content = Utils.ReadPrompt(Strings.StringCancel, "_Cancel");
                buttonHelp.Content = Utils.ReadPrompt(Strings.StringHelp, "_Help");
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
        }

        /// <summary>
        /// Get the name of the level in edit mode.
        /// </summary>
        public string LevelName
        { get { return ControlNameValue.Text.Trim(); } }

        /// <summary>
        /// Get the current height.
        /// </summary>
        public double LevelHeight
        { get { return CurrentHeight; } }

        /// <summary>
        /// Get the current altitude.
        /// </summary>
        public double LevelAltitude
        { get { return CurrentAltitude; } }

        /// <summary>
        /// Get the name of the reference level.
        /// </summary>
        public string ReferenceLevel
        {
            get
            {
                // The "none" entry is mapped to an empty string, which matches how the constructor
                // reads an empty referenceLevelName.
                if (NoReferenceLevel == ControlReferenceLevelValue.SelectedValue.ToString())
                {
                    return "";
                }

                return ControlReferenceLevelValue.SelectedValue.ToString();
            }
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returns true to the caller of ShowDialog, signalling that the values were
                // accepted.
                DialogResult = true;
                Close();
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            // Marked handled even when an exception was caught, so the click does not propagate
            // further.
            e.Handled = true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DialogResult = false;
                Close();
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            e.Handled = true;
        }

        private void buttonHelp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the help topic for this dialog by its topic key.
                DotNetRoots.AstHelp.showOnlineHelp(null, "_ProjectExplorer_Level_Properties");
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            e.Handled = true;
        }

        /// <summary>
        /// OK is enabled only when the trimmed name is non-empty and is not another level's name.
        /// For example, "  Level 2 " becomes "Level 2", and OK is disabled if another level already
        /// uses that name. The null checks cover the event firing before the named controls exist.
        /// </summary>
        private void ControlNameValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (null != ControlReferenceLevelValue && null != ControlNameValue)
                {
                    if (!string.IsNullOrEmpty(ControlNameValue.Text))
                    {
                        string levelName = ControlNameValue.Text.Trim();

                        // List.Contains uses case-sensitive string equality, so a name that
                        // differs from another level's name only in case is accepted.
                        if (!string.IsNullOrEmpty(levelName) && !AllTreeItems.Contains(levelName))
                        {
                            buttonOK.IsEnabled = true;
                        }
                        else
                        {
                            buttonOK.IsEnabled = false;
                        }
                    }
                    else
                    {
                        buttonOK.IsEnabled = false;
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Re-derives the dependent fields when the base level changes. With "none" or a base level
        /// whose plane is not parallel with XoY, height and bottom altitude are zeroed and
        /// disabled. Otherwise height is enabled and recomputed from the stored top altitude.
        /// </summary>
        private void ControlReferenceLevelValue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                string referenceLevel = ControlReferenceLevelValue.SelectedValue.ToString();

                bool isReferenceLevelParallelWithXoY = false;
                LocalTransactionManager.BeginSafeCode();
                {
                    isReferenceLevelParallelWithXoY = ProjectExplorerInquirer.IsLevelPlaneParallelWithXoY(CurrentBSOName, referenceLevel);
                    if (referenceLevel == NoReferenceLevel || !isReferenceLevelParallelWithXoY)
                    {
                        ControlHeightValue.DoubleValue = 0;
                        ControlHeightValue.IsEnabled = false;
                        ControlBottomAltitudeValue.DoubleValue = 0;
                        ControlBottomAltitudeValue.IsEnabled = false;
                    }
                    else
                    {
                        ControlHeightValue.IsEnabled = true;
                        double baseAltitude = 0;

                        // If the base altitude cannot be read, only the bottom altitude is zeroed,
                        // and the height keeps its previous value.
                        if (ProjectExplorerInquirer.GetLevelAltitude(CurrentBSOName, referenceLevel, out baseAltitude))
                        {
                            // Uses the stored CurrentAltitude. For example, with CurrentAltitude
                            // 6000 and a base altitude of 2500, height becomes 3500 and bottom
                            // becomes 2500.
                            ControlHeightValue.DoubleValue = CurrentAltitude - baseAltitude;
                            ControlBottomAltitudeValue.DoubleValue = baseAltitude;
                            ControlBottomAltitudeValue.IsEnabled = false;
                        }
                        else
                        {
                            ControlBottomAltitudeValue.DoubleValue = 0;
                            ControlBottomAltitudeValue.IsEnabled = false;
                        }
                    }
                    // Stored values are refreshed so the public properties reflect the new base
                    // level.
                    CurrentHeight = ControlHeightValue.DoubleValue;
                    CurrentAltitude = ControlTopAltitudeValue.DoubleValue;
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            e.Handled = true;
        }

        /// <summary>
        /// ValueChanged and TextChanged both route to the same core method, so either event keeps
        /// the two fields in step.
        /// </summary>
        private void ControlHeightValue_ValueChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                ControlHeightValue_Changed();
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            e.Handled = true;
        }

        private void ControlTopAltitudeValue_ValueChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                ControlTopAltitudeValue_Changed();
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Derives top altitude = base altitude + height. For example, base 3000 and height 2500
        /// give a top altitude of 5500. ChangingHeight is raised so that the resulting top-altitude
        /// change does not recompute height back. The handler returns immediately while an
        /// altitude-driven update is in progress.
        /// </summary>
        private void ControlHeightValue_Changed()
        {
            if (ChangingAltitude || null == ControlReferenceLevelValue || null == ControlTopAltitudeValue || null == ControlHeightValue)
            {
                return;
            }

            ChangingHeight = true;
            LocalTransactionManager.BeginSafeCode();
            {
                double baseAltitude = 0;
                string referenceLevel = ControlReferenceLevelValue.SelectedValue.ToString();

                // If the base level's altitude cannot be read, for instance for the "none" entry,
                // the top altitude is left as it is and only the stored values are refreshed.
                if (ProjectExplorerInquirer.GetLevelAltitude(CurrentBSOName, referenceLevel, out baseAltitude))
                {
                    ControlTopAltitudeValue.DoubleValue = baseAltitude + ControlHeightValue.DoubleValue;
                }
                CurrentHeight = ControlHeightValue.DoubleValue;
                CurrentAltitude = ControlTopAltitudeValue.DoubleValue;
            }

            LocalTransactionManager.EndSafeCode();

            ChangingHeight = false;
        }

        /// <summary>
        /// Inverse of ControlHeightValue_Changed: height = top altitude − base altitude. For
        /// example, top 5500 and base 3000 give a height of 2500. The handler returns immediately
        /// while a height-driven update is in progress.
        /// </summary>
        private void ControlTopAltitudeValue_Changed()
        {
            if (ChangingHeight || null == ControlReferenceLevelValue || null == ControlTopAltitudeValue || null == ControlHeightValue)
            {
                return;
            }

            ChangingAltitude = true;

            {
                double baseAltitude = 0;
                string referenceLevel = ControlReferenceLevelValue.SelectedValue.ToString();

                if (ProjectExplorerInquirer.GetLevelAltitude(CurrentBSOName, referenceLevel, out baseAltitude))
                {
                    ControlHeightValue.DoubleValue = ControlTopAltitudeValue.DoubleValue - baseAltitude;
                }

                CurrentHeight = ControlHeightValue.DoubleValue;
                CurrentAltitude = ControlTopAltitudeValue.DoubleValue;
            }

            // Cleared at the end so that later user edits to height are processed again.
            ChangingAltitude = false;
        }

        /// <summary>
        /// Attached in the constructor after the initial values are set, and forwards to
        /// ControlHeightValue_Changed.
        /// </summary>
        private void ControlHeightValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ControlHeightValue_Changed();
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Attached in the constructor after the initial values are set, and forwards to
        /// ControlTopAltitudeValue_Changed.
        /// </summary>
        private void ControlTopAltitudeValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ControlTopAltitudeValue_Changed();
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
            e.Handled = true;
        }
    }
}
