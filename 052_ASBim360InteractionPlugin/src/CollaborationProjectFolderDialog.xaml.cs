using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ASBim360InteractionPlugin
{
    /// <summary>
    /// Interaction logic for CollaborationProjectFolderDialog.xaml
    /// </summary>
    public partial class CollaborationProjectFolderDialog : System.Windows.Window
    {
        List<Bim360Container> _accounts;
        Bim360Container _currAccount;
        Bim360Container _currProject;

        public Bim360Container CurrentAccount
        {
            get { return _currAccount; }
            private set
            {
                _currAccount = value;
                if (_currAccount != null)
                {
                    // Setting SelectedItem raises ProjectsComboBox_SelectionChanged, which fills
                    // the folder tree for the first project.
                    ProjectsComboBox.ItemsSource = _currAccount.ChildItems;
                    if (_currAccount.ChildItems.Count() != 0)
                    {
                        ProjectsComboBox.SelectedItem = _currAccount.ChildItems.First();
                    }
                    else
                    {
                        ProjectsComboBox.SelectedItem = null;
                    }
                }
            }
        }

        public Bim360Container CurrentProject
        {
            get { return _currProject; }
            private set
            {
                _currProject = value;
                // Cleared before the null check so choosing no project also empties the tree.
                FoldersTreeView.Items.Clear();
                if (_currProject != null)
                {
                    foreach (Bim360Container itemContainer in CurrentProject.ChildItems)
                    {
                        FoldersTreeView.Items.Add(CreateTreeItem(itemContainer));
                    }
                }
            }
        }

        public CollaborationProjectFolderDialog(List<Bim360Container> accounts)
        {
            _accounts = accounts;
            InitializeComponent();

            // in some cases, since we are no longer opened in AutoCAD, ShowDialog will rely
            // on a default owner window, this ensures that the newly opened dialog is brought
            // to the top. Previously we had a similar issue when we got called from a dialog
            // that still belonged to AutoCAD. In that case, even though a dialog was shown
            // it got hidden behind the AutoCAD main window. There are some cases still left
            // where the dialog doesn't display at all, but we can't solve that with certainty.
            System.Windows.Interop.WindowInteropHelper wih = 
                new System.Windows.Interop.WindowInteropHelper(this);
            // Owner is set before ShowDialog so the dialog stays in front of the host main window.
            wih.Owner = Globals.CollaborationDialogHandle;

            // nothing to do if list is empty
            if (_accounts == null || _accounts.Count == 0) return;

            // Sorted by name so the first account, selected here, is the alphabetically first one.
            _accounts = _accounts.OrderBy(o => o.Name).ToList();
            AccountsComboBox.ItemsSource = _accounts;
            // Selecting the account cascades through CurrentAccount to projects and folders during
            // construction.
            AccountsComboBox.SelectedItem = _accounts.First();

            ChooseBIMFolderLabel.Content = Globals.ChooseBimFolderPrompt;
            UploadButton.Content = Globals.UploadProjPrompt;
            ChooseBIMAccountLabel.Content = Globals.ChooseBimAccountPrompt;
            ChooseBIMProjectLabel.Content = Globals.ChooseBimProjectPrompt;
            this.Title = Globals.CollabForASPrompt;
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs args)
        {
            TreeViewItem selectedTreeViewItem = FoldersTreeView.SelectedItem as TreeViewItem;
            Bim360Container bim360Container = null;
            if (selectedTreeViewItem != null)
            {
                Bim360Container selectedItemOfTreeViewItem = selectedTreeViewItem.Tag as Bim360Container;
                if (selectedItemOfTreeViewItem != null)
                {
                    // Copies the container so the published object keeps its state after the
                    // dialog closes.
                    bim360Container = new Bim360Container(selectedItemOfTreeViewItem);
                }
            }

            // Closes before publishing; with no folder selected null is passed on.
            Close();
            Utils.PublishToBim360(bim360Container);
        }

        private void AccountsComboBox_SelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            object selectedAcc = (sender as ComboBox).SelectedItem;
            CurrentAccount = selectedAcc as Bim360Container;
        }

        private void ProjectsComboBox_SelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            object selectedProj = (sender as ComboBox).SelectedItem;
            CurrentProject = selectedProj as Bim360Container;
        }

        private TreeViewItem CreateTreeItem(object obj)
        {
            TreeViewItem item = new TreeViewItem();
            Bim360Container itemContainer = null;
            if (obj is Bim360Container)
            {
                itemContainer = obj as Bim360Container;
            }
            if (itemContainer != null)
            {
                item.Header = itemContainer.Item.Name;
                item.Tag = itemContainer;
                // A placeholder string child makes the expander arrow appear;
                // TreeViewItem_Expanded replaces it with real children on first expand.
                item.Items.Add("Loading...");
            }

            return item;
        }

        public void TreeViewItem_Expanded(object sender, RoutedEventArgs args)
        {
            // Expanded bubbles, so Source is the item actually expanded, not the sender.
            TreeViewItem item = args.Source as TreeViewItem;
            Mouse.OverrideCursor = Cursors.Wait;

            // replace the dummy item with the necessary child items, in case
            // this treeview item doesn't have the proper children
            if (item.Items.Count == 1 && item.Items[0] is string)
            {
                item.Items.Clear();
                Bim360Container containerItem = null;
                if (item.Tag is Bim360Container)
                {
                    containerItem = item.Tag as Bim360Container;
                }
                if (containerItem != null)
                {
                    foreach (Bim360Container childItemContainer in containerItem.ChildItems)
                    {
                        item.Items.Add(CreateTreeItem(childItemContainer));
                    }
                }
            }
            
            // Not reset in a finally block, so an exception from ChildItems leaves the wait cursor
            // on.
            Mouse.OverrideCursor = null;
        }

        private void FoldersTreeView_SelectedItemChanged(
            object sender, RoutedPropertyChangedEventArgs<object> args)
        {
            // make sure we have a selected item
            if (args != null && args.NewValue != null)
            {
                TreeViewItem treeViewItem = args.NewValue as TreeViewItem;
                if (treeViewItem != null)
                {
                    if (treeViewItem.Tag is Bim360Container)
                    {
                        Bim360Container containerItem = treeViewItem.Tag as Bim360Container;
                        
                        // only set once, speeds things up
                        if (!containerItem.IsFolderAccessSet)
                        {
                            Mouse.OverrideCursor = Cursors.Wait;
                            // set the folder access
                            containerItem.FolderAccess = Utils.CheckFolderAccess(
                                containerItem.Item);

                            containerItem.IsFolderAccessSet = true;
                            Mouse.OverrideCursor = null;
                        }

                        // enable Upload button if we have access to the selected folder
                        bool bEnableUpload = (containerItem.FolderAccess == eFolderAccess.kOk);

                        // show notification
                        ShowAccessDeniedNotification(!bEnableUpload, containerItem.FolderAccess);
                        UploadButton.IsEnabled = bEnableUpload;
                    }
                }
            }
            else
            {
                // Hide the description and details labels.
                UploadButton.IsEnabled = false;
                ShowAccessDeniedNotification(false);
            }
        }

        private void ShowAccessDeniedNotification(bool bShow, eFolderAccess folderAccess = 
            eFolderAccess.kNoAccess)
        {
            // The default kNoAccess only applies when hiding, where the text is not updated.
            Visibility vis = (bShow) ? Visibility.Visible : Visibility.Collapsed;

            UserNotificationGrid.Visibility = vis;
            AccessDeniedImage.Visibility = vis;

            if (bShow)
            {
                SetUserNotificationGridContent(
                    Globals.ConvertFolderAccessToString(folderAccess));
            }
        }

        private void SetUserNotificationGridContent(string text)
        {
            UserNotificationContent.Text = text;
        }
    }
}
