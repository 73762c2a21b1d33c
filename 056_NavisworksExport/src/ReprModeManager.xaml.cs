/*
 * Provides a WPF dialog for editing named profiles, where each profile stores one representation
 * mode per Advance Steel object type. The constructor's steps must run in order: captions and
 * display strings are read first, then one combo box per object type is set up and filled from its
 * mode table, then all stored per-object modes and the profile list are loaded, and finally a
 * starting profile is selected. The list view holds ReprModeData entries that point at the shared
 * combo boxes. Choosing a different profile rebuilds those entries from the in-memory
 * ReprModeObjects table. Saving writes the list back into that table and hands the whole table to
 * the add-in, and isChanged tracks edits so that closing can offer to save.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.DatabaseServices;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using static Autodesk.AdvanceSteel.CADAccess.FilerObject;

namespace NavisworksExport
{
    /// <summary>
    /// Interaction logic for ReprModeManager.xaml
    /// </summary>
    public partial class ReprModeManager : Window
    
    {
        

        /// <summary>
        /// Display names for each object type, read from the product's string tables in
        /// LoadDisplayStrings; GetDisplayString maps an eObjectType onto one of these and
        /// ReprModeData.Name uses the result as the sort key.
        /// </summary>
        private string BeamString;

        private string PlateString;

        private string BoltString;

        private string CameraString;

        private string StudsString;

        private string FoldedPlateString;

        private string GratingString;

        private string SlabString;

        private string SpecialPartString;

        private string WallString;

        private string WeldString;

        private string AnchorString;

        /// <summary>
        /// Set by an edit to a combo or by creating a profile, cleared by Save; CloseMgr_Click asks
        /// to save only while this is true.
        /// </summary>
        private bool isChanged;

        /// <summary>
        /// Stored modes for every profile in one table: one row per profile and object type, with
        /// the mode as its value. It is filtered in memory when a profile is shown and passed back
        /// whole on save.
        /// </summary>
        private DataTable ReprModeObjects;

        /// <summary>
        /// Column names of ReprModeObjects, supplied by GetObjReprMode rather than fixed here, so
        /// every filter expression and row access is built from these three fields.
        /// </summary>
        private string ReprModeObjectsKeyCol;

        private string ReprModeObjectsObjCol;

        private string ReprModeObjectsValueCol;

        /// <summary>
        /// One combo per object type, created once and reused for every profile, so switching
        /// profiles only resets each combo's SelectedValue rather than making new controls.
        /// </summary>
        private ComboBox BeamModes = new ComboBox();

        private ComboBox PlateModes = new ComboBox();

        private ComboBox BoltModes = new ComboBox();

        private ComboBox CameraModes = new ComboBox();

        private ComboBox StudModes = new ComboBox();

        private ComboBox FoldedPlateModes = new ComboBox();

        private ComboBox GratingModes = new ComboBox();

        private ComboBox SlabModes = new ComboBox();

        private ComboBox SpecialPartModes = new ComboBox();

        private ComboBox WallModes = new ComboBox();

        private ComboBox WeldModes = new ComboBox();

        private ComboBox AnchorModes = new ComboBox();

        /// <summary>
        /// Blocks until the window closes and returns 1 however it was closed, so a caller cannot
        /// tell from the result whether anything was saved.
        /// </summary>
        public int DoModal()
        {
            ShowDialog();
            return 1;
        }



        /// <summary>
        /// These Items are stored into a struct container because the ListView is getting stupid and when using bindings, I couldnt 
        /// correctly notify the ListView that there is a change in the observable list. This is a workaround, so when selecting and 
        /// changing an mode, I have to add the item back to the list, so the list view refreshes. BTW, thats why it takes a couple milliseconds
        /// and seems kind a clunky. This is why ReprModeData is a struct and exists. I regard this as a temporary measure until
        /// I refactor this UI
        /// </summary>
        

        struct ReprModeData
        {
            public string ObjectName;

            public eObjectType ObjectType;

            /// <summary>
            /// Holds a reference to the shared combo for this object type, so the list row
            /// displays, and edits, the same control instance that ReprModes_SelectionChanged
            /// receives as sender.
            /// </summary>
            public ComboBox ReprModeList;

            public string Name
            {
                get { return ObjectName; }
            }

            /// <summary>
            /// Returns the combo itself, so the list view can place the live control in the row.
            /// </summary>
            public object Content
            {
                get { return ReprModeList; }
            }

            /// <summary>
            /// Mirrors the Key value of the combo's selected row; SaveProfileObjects writes this
            /// field, not the combo, into ReprModeObjects.
            /// </summary>
            public int ReprMode;
        }

        public ReprModeManager()
        {
            // The controls from the XAML must exist before LoadDisplayStrings sets their captions.
            InitializeComponent();

            LoadDisplayStrings();

            InitializeAllCombos();

            // The combos need their display and value paths, set in InitializeAllCombos, and their
            // item sources before any SelectedValue is assigned to them.
            LoadAllComboLists();

            // ReprModeObjects must be loaded before SetDefaultProfile, because LoadProfileObjects
            // filters that table.
            LoadStoredReprModes();

            LoadProfiles();
            
            // Runs last because selecting a profile needs the profile list, the filled combos and
            // the stored modes to be present.
            SetDefaultProfile();
        }

        private void LoadProfiles()
        {
            
            string key;
            string value;
            // The add-in returns the profile table together with the names of its key and display
            // columns; the same call is repeated after a profile is created or deleted so the list
            // matches the stored profiles.
            DataTable profileTable = AstorCurrentAddIn.Instance.GetReprModeProfiles(out key,out value);            
            ProfileSelectionList.ItemsSource = profileTable.DefaultView;
            ProfileSelectionList.SelectedValuePath = key;
            ProfileSelectionList.DisplayMemberPath = value;
        }

        private void SetDefaultProfile()
        {
            // A result of -1 means no default is stored. If a stored key matches no listed
            // profile, the SelectedValue assignment leaves SelectedIndex at -1, and the first
            // profile is chosen instead.
            int defaultProfileKey = AstorCurrentAddIn.Instance.GetDefaultReprModeProfileKey();
            if (defaultProfileKey == -1)
                ProfileSelectionList.SelectedIndex = 0;
            else
            {
                ProfileSelectionList.SelectedValue = defaultProfileKey;
                if (ProfileSelectionList.SelectedIndex == -1)
                    ProfileSelectionList.SelectedIndex = 0;
                else
                    LoadProfileObjects(defaultProfileKey);
            }
        }

        private void LoadStoredReprModes()
        {           
            ReprModeObjects =  AstorCurrentAddIn.Instance.GetObjReprMode(out ReprModeObjectsKeyCol, out ReprModeObjectsObjCol, out ReprModeObjectsValueCol);
            
        }

        /// <summary>
        /// Returns an empty string for any object type not listed in the switch.
        /// </summary>
        private string GetDisplayString(eObjectType objType)
        {
            string objDisplayString = "";
            switch(objType)
            {
                case eObjectType.AstBeam:
                    objDisplayString = BeamString;
                    break;
                case eObjectType.IDT_Bolt:
                    objDisplayString = BoltString;
                    break;
                case eObjectType.AstPlate:
                    objDisplayString = PlateString;
                    break;
                case eObjectType.ASTR_Camera:
                    objDisplayString = CameraString;
                    break;                
                case eObjectType.IDT_Studs:
                    objDisplayString = StudsString;
                    break;
                case eObjectType.AstFoldedPlate:
                    objDisplayString = FoldedPlateString;
                    break;
                case eObjectType.AstGrating:
                    objDisplayString = GratingString;
                    break;
                case eObjectType.AstSlab:
                    objDisplayString = SlabString;
                    break;
                case eObjectType.AstSpecialPart:
                    objDisplayString = SpecialPartString;
                    break;
                case eObjectType.AstWall:
                    objDisplayString = WallString;
                    break;
                case eObjectType.IDT_Weld:
                    objDisplayString = WeldString;
                    break;
                case eObjectType.IDT_Connector:
                    objDisplayString = AnchorString;
                    break;
            }
            return objDisplayString;
        }

        private void LoadDisplayStrings()
        {
            // Each numeric ID selects an entry from the product's string tables. The UPS and GUI
            // readers are separate tables, so an ID is only meaningful with its own reader.
            BeamString = AstCrtlDb.Instance.readUPS_PRP(1);
            PlateString = AstCrtlDb.Instance.readUPS_PRP(31205);
            BoltString = AstCrtlDb.Instance.readUPS_PRP(31206);
            CameraString = AstCrtlDb.Instance.readUPS_PRP(28);            
            StudsString = AstCrtlDb.Instance.readUPS_PRP(31208);
            FoldedPlateString = AstCrtlDb.Instance.readUPS_PRP(31212);
            GratingString = AstCrtlDb.Instance.readUPS_PRP(31213);
            SlabString = AstCrtlDb.Instance.readUPS_PRP(31216);
            SpecialPartString = AstCrtlDb.Instance.readUPS_PRP(31210);
            WallString = AstCrtlDb.Instance.readUPS_PRP(31215);
            WeldString = AstCrtlDb.Instance.readUPS_PRP(31207);
            AnchorString = AstCrtlDb.Instance.readUPS_PRP(31224);
            NewProfile.Content = AstCrtlDb.Instance.readUPS_PRP(33555);
            SaveProfile.Content = AstCrtlDb.Instance.readGUI_PRP(27106);
            DefaultProfile.Content = AstCrtlDb.Instance.readUPS_PRP(20049);
            DeleteCurrentProfile.Content = AstCrtlDb.Instance.readGUI_PRP(27137);
            CloseMgr.Content = AstCrtlDb.Instance.readGUI_PRP(45029);
            ProfileLabel.Content = AstCrtlDb.Instance.readUPS_PRP(21069);
        }

        private void InitializeAllCombos()
        {
            InitializeCombo(BeamModes);
            InitializeCombo(PlateModes);
            InitializeCombo(BoltModes);
            InitializeCombo(CameraModes);
            InitializeCombo(StudModes);
            InitializeCombo(FoldedPlateModes);
            InitializeCombo(GratingModes);
            InitializeCombo(SlabModes);
            InitializeCombo(SpecialPartModes);
            InitializeCombo(WallModes);
            InitializeCombo(WeldModes);
            InitializeCombo(AnchorModes);
        }

        /// <summary>
        /// Items from the mode tables are matched by their "Key" column and shown by "RunName", so
        /// an integer passed to SelectedValue selects the row whose Key equals it. All combos share
        /// one SelectionChanged handler, which finds the owning list row by comparing the sender.
        /// </summary>
        private void InitializeCombo(ComboBox combo)
        {
            string SelValue = "Key";
            string DisplayValue = "RunName";
            combo.Width = 120;
            combo.SelectedValuePath = SelValue;
            combo.DisplayMemberPath = DisplayValue;
            combo.SelectionChanged += ReprModes_SelectionChanged;
        }

        private void LoadAllComboLists()
        {
            LoadComboList(BeamModes, "ReprModeBeam");
            LoadComboList(PlateModes, "ReprModePlate");
            LoadComboList(BoltModes, "ReprModeBolt");
            LoadComboList(CameraModes, "ReprModeCamera");
            LoadComboList(StudModes, "ReprModeConnector");
            LoadComboList(FoldedPlateModes, "ReprModeFoldedPlate");
            LoadComboList(GratingModes, "ReprModeGrating");
            LoadComboList(SlabModes, "ReprModeSlab");
            LoadComboList(SpecialPartModes, "ReprModeSpecialPart");
            LoadComboList(WallModes, "ReprModeWall");
            LoadComboList(WeldModes, "ReprModeWeld");
            LoadComboList(AnchorModes, "ReprModeBolt");
        }

        /// <summary>
        /// If ReadTable returns null, the combo keeps no items, and any later SelectedValue
        /// assignment selects nothing.
        /// </summary>
        private void LoadComboList(ComboBox combo, string tableName)
        {
            // Read the table into a datatable
            DataTable comboTable = ((DatabaseAccessBasis)AstorBase.Instance).ReadTable(tableName);
            // Attach source to combo box
            if (comboTable != null)
                combo.ItemsSource = comboTable.DefaultView;
        }

        /// <summary>
        /// Returns null for any object type not listed in the switch.
        /// </summary>
        private ComboBox GetCombo(eObjectType objType)
        {
            ComboBox combo = null;

            switch(objType)
            {
                case eObjectType.AstBeam:
                    combo = BeamModes;
                    break;
                case eObjectType.IDT_Bolt:
                    combo = BoltModes;
                    break;
                case eObjectType.AstPlate:
                    combo = PlateModes;
                    break;
                case eObjectType.ASTR_Camera:
                    combo = CameraModes;
                    break;
                case eObjectType.IDT_Studs:
                    combo = StudModes;
                    break;
                case eObjectType.AstFoldedPlate:
                    combo = FoldedPlateModes;
                    break;
                case eObjectType.AstGrating:
                    combo = GratingModes;
                    break;
                case eObjectType.AstSlab:
                    combo = SlabModes;
                    break;
                case eObjectType.AstSpecialPart:
                    combo = SpecialPartModes;
                    break;
                case eObjectType.AstWall:
                    combo = WallModes;
                    break;
                case eObjectType.IDT_Weld:
                    combo = WeldModes;
                    break;
                case eObjectType.IDT_Connector:
                    combo = AnchorModes;
                    break;
                
               
            }
            return combo;
        }

        /// <summary>
        /// Fills the list with built-in default modes for every object type. It is used when the
        /// selected profile has no stored rows, so a new profile starts from these values.
        /// </summary>
        private void InitializeProfileObjects()
        {
            ProfileObjectView.Items.Clear();
            // ReprModeData is a struct, so each Add stores its own boxed copy; reusing and
            // overwriting this one variable for the next type leaves entries already added
            // unchanged.
            ReprModeData item = new ReprModeData();
            item.ObjectType = eObjectType.AstBeam;
            item.ObjectName = GetDisplayString(item.ObjectType);
            item.ReprModeList = GetCombo(item.ObjectType);
            item.ReprMode = 7;
            // The value is set before the item is added, so the SelectionChanged handler this may
            // raise finds no list row holding this combo, and isChanged stays as it was.
            item.ReprModeList.SelectedValue = item.ReprMode;
            ProfileObjectView.Items.Add(item);

           
            item.ObjectType = eObjectType.IDT_Bolt;
            item.ObjectName = GetDisplayString(item.ObjectType);
            item.ReprModeList = GetCombo(item.ObjectType);
            item.ReprMode = 3;
            item.ReprModeList.SelectedValue = item.ReprMode;
            ProfileObjectView.Items.Add(item);


            item.ObjectType = eObjectType.AstPlate;
            item.ObjectName = GetDisplayString(item.ObjectType);
            item.ReprModeList = GetCombo(item.ObjectType);
            item.ReprMode = 1;
            item.ReprModeList.SelectedValue = item.ReprMode;
            ProfileObjectView.Items.Add(item);


            item.ObjectType = eObjectType.ASTR_Camera;
            item.ObjectName = GetDisplayString(item.ObjectType);
            item.ReprModeList = GetCombo(item.ObjectType);
            item.ReprMode = 0;
            item.ReprModeList.SelectedValue = item.ReprMode;
            ProfileObjectView.Items.Add(item);


            item.ObjectType = eObjectType.IDT_Studs;
            item.ObjectName = GetDisplayString(item.ObjectType);
            item.ReprModeList = GetCombo(item.ObjectType);
            item.ReprMode = 2;
            item.ReprModeList.SelectedValue = item.ReprMode;
            ProfileObjectView.Items.Add(item);


            item.ObjectType = eObjectType.AstFoldedPlate;
            item.ObjectName = GetDisplayString(item.ObjectType);
            item.ReprModeList = GetCombo(item.ObjectType);
            item.ReprMode = 1;
            item.ReprModeList.SelectedValue = item.ReprMode;
            ProfileObjectView.Items.Add(item);


            item.ObjectType = eObjectType.AstGrating;
            item.ObjectName = GetDisplayString(item.ObjectType);
            item.ReprModeList = GetCombo(item.ObjectType);
            item.ReprMode = 1;
            item.ReprModeList.SelectedValue = item.ReprMode;
            ProfileObjectView.Items.Add(item);


            item.ObjectType = eObjectType.AstSlab;
            item.ObjectName = GetDisplayString(item.ObjectType);
            item.ReprModeList = GetCombo(item.ObjectType);
            item.ReprMode = 1;
            item.ReprModeList.SelectedValue = item.ReprMode;
            ProfileObjectView.Items.Add(item);


            item.ObjectType = eObjectType.AstSpecialPart;
            item.ObjectName = GetDisplayString(item.ObjectType);
            item.ReprModeList = GetCombo(item.ObjectType);
            item.ReprMode = 1;
            item.ReprModeList.SelectedValue = item.ReprMode;
            ProfileObjectView.Items.Add(item);


            item.ObjectType = eObjectType.AstWall;
            item.ObjectName = GetDisplayString(item.ObjectType);
            item.ReprModeList = GetCombo(item.ObjectType);
            item.ReprMode = 1;
            item.ReprModeList.SelectedValue = item.ReprMode;
            ProfileObjectView.Items.Add(item);


            item.ObjectType = eObjectType.IDT_Weld;
            item.ObjectName = GetDisplayString(item.ObjectType);
            item.ReprModeList = GetCombo(item.ObjectType);
            item.ReprMode = 1;
            item.ReprModeList.SelectedValue = item.ReprMode;
            ProfileObjectView.Items.Add(item);


            item.ObjectType = eObjectType.IDT_Connector;
            item.ObjectName = GetDisplayString(item.ObjectType);
            item.ReprModeList = GetCombo(item.ObjectType);
            item.ReprMode = 3;
            item.ReprModeList.SelectedValue = item.ReprMode;
            ProfileObjectView.Items.Add(item);
  
        }

        private void LoadProfileObjects(int ProfileKey)
        {
           
            // Builds a DataTable.Select expression; for profile key 4 it reads "<key column> = 4",
            // returning every object-type row stored for that profile.
            string FilterExpression = ReprModeObjectsKeyCol + " = " + (ProfileKey.ToString());
            DataRow[] filteredObjs = ReprModeObjects.Select(FilterExpression);
            // With stored rows, the list is cleared and rebuilt from them. Without any,
            // InitializeProfileObjects supplies the defaults and the loop below does nothing.
            if (filteredObjs.Length > 0)
                ProfileObjectView.Items.Clear();
            else
                InitializeProfileObjects();
            foreach (DataRow row in filteredObjs)
            {
                ReprModeData item = new ReprModeData();
                // The object-type column holds the enum's integer value, as SaveProfileObjects
                // writes it, and is cast back here.
                item.ObjectType = (eObjectType)row[ReprModeObjectsObjCol];
                item.ObjectName = GetDisplayString(item.ObjectType);
                item.ReprModeList = GetCombo(item.ObjectType);
                item.ReprMode = Convert.ToInt32(row[ReprModeObjectsValueCol]);
                // Assigning the stored mode before the item is added keeps the handler from
                // matching this row, so loading a profile does not mark it as changed.
                item.ReprModeList.SelectedValue = item.ReprMode;

                ProfileObjectView.Items.Add(item);                
            }
            // Rows arrive in table order, so the list is re-sorted by display name after every
            // load.
            SortListViewAlphabetically();
        }

        /// <summary>
        /// Writes each listed entry into ReprModeObjects: a row matching both the profile key and
        /// the object type is updated, otherwise a new row is added. The full table, including
        /// other profiles' rows, is then passed to ModifyObjReprMode.
        /// </summary>
        private void SaveProfileObjects(int ProfileKey)
        {

            for (int i = 0; i < ProfileObjectView.Items.Count; i++)
            {
                ReprModeData item = ((ReprModeData)ProfileObjectView.Items.GetItemAt(i));
                string FilterExpression = ReprModeObjectsKeyCol + " = " + (ProfileKey.ToString()) +
                    " AND " + ReprModeObjectsObjCol + " = " + ((int)item.ObjectType).ToString();
                DataRow[] filteredObjs = ReprModeObjects.Select(FilterExpression);
                // Only the first matching row is updated; the key pair is expected to be unique
                // because this method adds a row only when none is found.
                if (filteredObjs.Length > 0)
                    filteredObjs[0][ReprModeObjectsValueCol] = item.ReprMode;
                else
                {
                    DataRow row = ReprModeObjects.NewRow();
                    row[ReprModeObjectsKeyCol] = ProfileKey;
                    row[ReprModeObjectsObjCol] = (int)item.ObjectType;
                    row[ReprModeObjectsValueCol] = item.ReprMode;
                    ReprModeObjects.Rows.Add(row);
                }
            }
            AstorCurrentAddIn.Instance.ModifyObjReprMode(ReprModeObjects);
        }

        private void CreateNewProfile()
        {
            string name = "";
            InputDialog dlg = new InputDialog();
            dlg.Owner = this;
            dlg.Title = AstCrtlDb.Instance.readUPS_PRP(21068);
            dlg.NameLabel.Text = AstCrtlDb.Instance.readUPS_PRP(21069);
            dlg.buttonCancel.Content = AstCrtlDb.Instance.readUPS_PRP(21071);
            dlg.buttonOK.Content = AstCrtlDb.Instance.readUPS_PRP(21070);
            // An empty name, or a result other than IDOK, leaves the profiles untouched.
            if (dlg.DoModal() == InputDialog.IDOK)
            {
                name = dlg.InputName.Text.ToString();
                if (name != "")
                {
                    // The add-in returns the new profile's key. The list is reloaded so the new
                    // row exists before it is selected by that key.
                    int newRec = AstorCurrentAddIn.Instance.AddReprModeProfile(name);
                    LoadProfiles();
                    ProfileSelectionList.SelectedValue = newRec;
                    // Marks the dialog as changed so that closing offers to save the new profile's
                    // object modes.
                    isChanged = true;
                }
            }
        }

        private void DeleteProfile()
        {
            if (ProfileSelectionList.SelectedValue != null)
            {
                int ProfileKey = Convert.ToInt32(ProfileSelectionList.SelectedValue);
                // Removes the profile row and then every per-object mode row stored under its key.
                AstorCurrentAddIn.Instance.DeleteFromReprModeProfileTable(ProfileKey);
                AstorCurrentAddIn.Instance.DeleteFromObjReprModesTable(ProfileKey);
                LoadProfiles();
                // If the deleted profile was the stored default, its key no longer exists and
                // SetDefaultProfile selects the first profile instead.
                SetDefaultProfile();
            }
        }

        /// <summary>
        /// Finds the list entry whose combo raised the event and copies that combo's selected Key
        /// into the entry's ReprMode.
        /// </summary>
        private void ReprModes_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ComboBox combo = sender as ComboBox;

            for (int i = 0; i < ProfileObjectView.Items.Count; i++)
            {
                ReprModeData item = ((ReprModeData)ProfileObjectView.Items.GetItemAt(i));
                if (item.ReprModeList == sender)
                {
                    isChanged = true;
                    // The mode is read from the selected row's column named by SelectedValuePath,
                    // which is "Key" for every combo.
                    DataRowView row = combo.Items[combo.SelectedIndex] as DataRowView;
                    item.ReprMode = Convert.ToInt32(row[combo.SelectedValuePath]);
                    // Because item is a copy of the struct held by the list, changing it alone
                    // would not reach the list; assigning it back stores the new mode and makes
                    // the row update.
                    ProfileObjectView.Items[i] = item;
                    break;
                }

            }
        }

        private void ProfileSelectionList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (ProfileSelectionList.SelectedIndex > -1)
            {                
                DataRowView row = ProfileSelectionList.Items[ProfileSelectionList.SelectedIndex] 
                    as DataRowView;
                // The profile key is read from the selected row's key column, whose name
                // LoadProfiles took from the add-in.
                int ProfileKey = Convert.ToInt32(row[ProfileSelectionList.SelectedValuePath]);
                // Rebuilding from ReprModeObjects resets the shared combos, so edits that were not
                // saved for the previous profile no longer show in the list.
                LoadProfileObjects(ProfileKey);
                
            }
        }

        private void SaveDefaultProfile(int key)
        {
            AstorCurrentAddIn.Instance.SetDefaultReprModeProfileKey(key);
        }

        private void NewProfile_Click(object sender, RoutedEventArgs e)
        {
            CreateNewProfile();
        }

        private void SaveProfile_Click(object sender, RoutedEventArgs e)
        {
            // Saves under whatever profile is currently selected and then clears isChanged, so
            // closing afterwards asks nothing.
            int ProfileKey = Convert.ToInt32(ProfileSelectionList.SelectedValue);
            SaveProfileObjects(ProfileKey);
            isChanged = false;
        }

        private void DefaultProfile_Click(object sender, RoutedEventArgs e)
        {
            // Stores the selected profile's key as the default, which SetDefaultProfile reads the
            // next time the dialog opens.
            int key = Convert.ToInt32(ProfileSelectionList.SelectedValue);
            SaveDefaultProfile(key);
        }

        private void CloseMgr_Click(object sender, RoutedEventArgs e)
        {
            // Without unsaved changes the window closes with no prompt; answering No discards the
            // list's edits, and the window closes in both cases.
            if (isChanged)
            {
                string text = AstCrtlDb.Instance.readGUI_PRP(130022);
                string caption = "";
                if (System.Windows.MessageBox.Show(text, caption,
                    System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    int ProfileKey = Convert.ToInt32(ProfileSelectionList.SelectedValue);
                    SaveProfileObjects(ProfileKey);
                }
            }
            this.Close();
        }

        private void DeleteCurrentProfile_Click(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation only when a profile is selected. After deletion, DeleteProfile
            // reloads the list and selects the default or the first profile.
            if (ProfileSelectionList.SelectedValue != null)
            {
                string value = ProfileSelectionList.SelectedValue.ToString();
                string text = AstCrtlDb.Instance.readGUI_PRP(121005);
                string caption = AstCrtlDb.Instance.readGUI_PRP(121004);
                if (System.Windows.MessageBox.Show(text, caption, 
                    System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    DeleteProfile();
                }
            }
        }

        private void SortListViewAlphabetically()
        {
            // Important! Force a re-sort as adding the object doesn't
            // refresh the sort order (probably a bug?)           
            //https://stackoverflow.com/questions/7910614/wpf-listview-send-item-to-bottom-of-list

            ICollectionView view = CollectionViewSource.GetDefaultView(ProfileObjectView.Items);

            if (view != null)
            {
                // Clearing first keeps sort descriptions from piling up across repeated loads;
                // Refresh then reorders the rows just added.
                view.SortDescriptions.Clear();
                SortDescription sd = new SortDescription("Name", ListSortDirection.Ascending);
                view.SortDescriptions.Add(sd);
                view.Refresh();
            }


        }


    }
}
