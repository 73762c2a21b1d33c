/*
 * Tree node for the explorer trees whose appearance is driven by a bit set of TreeViewItemStatus
 * flags. The header is a StackPanel built by Utils, with the status image as its first child and
 * the label as its second. The handlers and UpdateAccordingToStatus depend on that order.
 * AddStatus and RemoveStatus redraw only when a flag really changes, and expanding, collapsing and
 * mouse-leave redraw as well. Clicking the image asks the parent tree to switch items with this
 * name on or off, unless the tree reports Ctrl as pressed.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;





using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.DotNetRoots.Units;

namespace Autodesk.AdvanceSteel.ProjectExplorer
{
    public class WPFTreeViewItem: TreeViewItem
    {

        private string tviName;
        private WPFTreeView ParentTree;
        private TreeViewItemType tviType;

        /// <summary>
        /// Bit set of TreeViewItemStatus values cast to int. HasStatus tests for any overlap, so a
        /// value combining two flags is reported present if either bit is set.
        /// </summary>
        private int TVIStatus;

        public WPFTreeViewItem(String sName, WPFTreeView tvParent, TreeViewItemType type)
        {
            tviName = sName;
            ParentTree = tvParent;
            tviType = type;
            // Level items show a display string that Utils derives from the name and the tree,
            // while all others show the name itself. The initial "ViewOn" image is replaced by
            // UpdateAccordingToStatus below.
            if (type == TreeViewItemType.kLevel)
            {
                Header = Utils.CreateStackPanelWithImageAndText(Utils.GetLevelDisplayString(ParentTree, tviName), "ViewOn", ParentTree);
            }
            else
            {
                Header = Utils.CreateStackPanelWithImageAndText(TVIName, "ViewOn", ParentTree);
            }

            if (TreeViewItemType.kFolder == tviType)
            {
                // AddStatus already redraws a folder item. The later UpdateAccordingToStatus call
                // covers other items, whose flags are still zero at this point.
                AddStatus(TreeViewItemStatus.kFolder);
            }

            Thickness margin = new Thickness(0, 1, 0, 1);
            Margin = margin;

            UpdateAccordingToStatus();
            Expanded += WPFTreeViewItem_Expanded;
            Collapsed += WPFTreeViewItem_Collapsed;
            StackPanel SP = Header as StackPanel;
            // The hover handlers are attached to the header panel, not the whole item, so hovering
            // over child items does not recolour this label.
            SP.MouseEnter += WPFTreeViewItem_MouseEnter;
            SP.MouseLeave += WPFTreeViewItem_MouseLeave;
            // MouseLeftButtonUp bubbles, so a click on a child item also reaches its ancestors.
            // The handler marks the event handled once it has acted, which keeps ancestors from
            // toggling as well.
            MouseLeftButtonUp += WPFTreeViewItem_MouseLeftButtonUp;
        }

        void WPFTreeViewItem_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                TextBlock LBL = (Header as StackPanel).Children[1] as TextBlock;

                if (LBL != null)
                {

                    // FindResource throws when the key is missing, and the catch below passes that
                    // to ExceptionHandler.
                    Brush brush = this.FindResource("TreeViewForegroundStyleHover") as Brush;

                    LBL.Foreground = brush;

                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }

        }

        void WPFTreeViewItem_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                TextBlock LBL = (Header as StackPanel).Children[1] as TextBlock;

                if (LBL != null)
                {
                    // Resets the label to black first, then lets the status logic repaint any
                    // selected, marked or read-only colours.
                    LBL.Foreground = Brushes.Black;
                    UpdateAccordingToStatus();
                }
            }
            catch(System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        void WPFTreeViewItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                WPFTreeViewItem TVI = sender as WPFTreeViewItem;
                // Only a click whose source type is named "Image", meaning the status icon,
                // toggles anything. bOn is the opposite of the current kOn flag, and
                // TurnItemsOnOff receives the item's name rather than the item.
                if (TVI != null && e.Source.GetType().Name == "Image" && !WPFParentTree.CtrlPressed)
                {
                    bool bOn = true;
                    if (TVI.HasStatus(TreeViewItemStatus.kOn)) bOn = false;
                    ParentTree.TurnItemsOnOff(TVI.tviName, bOn);
                    e.Handled = true;

                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Marking the event handled stops it from reaching the same handler on ancestor items.
        /// </summary>
        void WPFTreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            UpdateAccordingToStatus();
            e.Handled = true;
        }

        void WPFTreeViewItem_Collapsed(object sender, RoutedEventArgs e)
        {
            UpdateAccordingToStatus();
            e.Handled = true;
        }

        public string TVIName
        {
            get { return tviName; }
            set { tviName = value; }
        }

        public TreeViewItemType TVIType
        {
            get { return tviType; }
            set { tviType = value; }
        }

        public WPFTreeView WPFParentTree
        {
            get
            {
                return ParentTree;
            }

            set
            {
                ParentTree = value;
            }
        }

        /// <summary>
        /// Works on the sender rather than on this item. A folder shows the open icon only when it
        /// is expanded and has children, whereas UpdateAccordingToStatus checks IsExpanded alone.
        /// </summary>
        public void UpdateImage(object sender, RoutedEventArgs e)
        {
            try
            {
                WPFTreeViewItem TVI = sender as WPFTreeViewItem;
                if (TVI != null && TVI.HasStatus(TreeViewItemStatus.kFolder))
                {
                    Image I = (Image)(TVI.Header as StackPanel).Children[0];
                    if (I != null)
                    {
                        if (TVI.IsExpanded && TVI.Items.Count > 0)
                        {
                            I.Source = Utils.GetImageFromResource("FolderOpen", ParentTree);
                        }
                        else
                        {
                            I.Source = Utils.GetImageFromResource("FolderClosed", ParentTree);
                        }

                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Redraws the icon and label from the flags. For a folder, the icon follows expansion and
        /// the label follows kSelected. For other items, kReadOnly wins over kOn when picking the
        /// icon, with structure icons in a structures tree and view icons otherwise.
        /// </summary>
        void UpdateAccordingToStatus()
        {
            try
            {
                StackPanel SP = Header as StackPanel;
                Image I = (Image)SP.Children[0];
                TextBlock LBL = (TextBlock)SP.Children[1];

                if (HasStatus(TreeViewItemStatus.kFolder))
                {
                    if (I != null)
                    {
                        if (IsExpanded)
                        {
                            I.Source = Utils.GetImageFromResource("FolderOpen", ParentTree);
                        }
                        else
                        {
                            I.Source = Utils.GetImageFromResource("FolderClosed", ParentTree);
                        }

                    }
                    if (LBL != null)
                    {
                        if( HasStatus(TreeViewItemStatus.kSelected))
                        {
                            LBL.Background = Brushes.DarkGray;
                            LBL.Foreground = Brushes.White;
                        }
                        else
                        {
                            LBL.Foreground = Brushes.Black;
                            LBL.Background = Brushes.Transparent;
                        }
                        LBL.FontWeight = FontWeights.Normal;

                    }
                }

                else
                {
                    if (I != null)
                    {
                        if (ParentTree.TVType == TreeViewType.kStructures)
                        {
                            if (HasStatus(TreeViewItemStatus.kReadOnly))
                            {
                                I.Source = Utils.GetImageFromResource("StructureReadOnly", ParentTree);
                            }
                            else if (HasStatus(TreeViewItemStatus.kOn))
                            {
                                I.Source = Utils.GetImageFromResource("StructureOn", ParentTree);
                            }
                            else
                            {
                                I.Source = Utils.GetImageFromResource("StructureOff", ParentTree);
                            }
                        }
                        else
                        {
                            if (HasStatus(TreeViewItemStatus.kReadOnly))
                            {
                                I.Source = Utils.GetImageFromResource("ViewReadOnly", ParentTree);
                            }
                            else if (HasStatus(TreeViewItemStatus.kOn))
                            {
                                I.Source = Utils.GetImageFromResource("ViewOn", ParentTree);
                            }
                            else
                            {
                                I.Source = Utils.GetImageFromResource("ViewOff", ParentTree);
                            }
                            // The label block below sets Foreground again in every branch, so its
                            // precedence decides the final colour.
                            if (HasStatus(TreeViewItemStatus.kMarked) && ParentTree.TVType == TreeViewType.kGroup)
                            {
                                LBL.Foreground = Brushes.Red;
                            }
                            else if(HasStatus(TreeViewItemStatus.kReadOnly))
                            {
                                LBL.Foreground = Brushes.DarkGray;
                            }
                            else
                            {
                                LBL.Foreground = Brushes.Black;
                            }

                        }



                    }
                    if (LBL != null)
                    {
                        // Background is reset first so a previously selected item loses its
                        // highlight. Label precedence is kSelected, then kMarked, then kReadOnly;
                        // for example, kMarked together with kReadOnly gives red text.
                        LBL.Background = Brushes.Transparent;
                        if (HasStatus(TreeViewItemStatus.kSelected))
                        {
                            LBL.Background = Brushes.DarkGray;
                            LBL.Foreground = Brushes.White;
                        }
                        else if(HasStatus(TreeViewItemStatus.kMarked))
                        {
                            LBL.Foreground = Brushes.Red;
                        }
                        else if (HasStatus(TreeViewItemStatus.kReadOnly))
                        {
                            LBL.Foreground = Brushes.Gray;
                        }
                        else
                        {
                            LBL.Foreground = Brushes.Black;
                        }

                        // kActive affects only boldness, so it combines with any of the colours
                        // above.
                        if (HasStatus(TreeViewItemStatus.kActive))
                        {
                            LBL.FontWeight = FontWeights.Bold;
                        }
                        else
                        {
                            LBL.FontWeight = FontWeights.Normal;
                        }

                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Redraws only when the flag was absent; adding a flag that is already set does nothing.
        /// </summary>
        public void AddStatus(TreeViewItemStatus status)
        {
            if(!HasStatus(status))
            {
                TVIStatus |= (int)status;
                UpdateAccordingToStatus();
            }
        }
        /// <summary>
        /// Clears the bits with AND NOT. Removing a flag that is not set does nothing and causes no
        /// redraw.
        /// </summary>
        public void RemoveStatus(TreeViewItemStatus status)
        {
            if (HasStatus(status))
            {
                TVIStatus &= ~(int)status;
                UpdateAccordingToStatus();
            }
        }
        public bool HasStatus(TreeViewItemStatus    status)
        {
            return (TVIStatus & (int)status) != 0;
        }
    }
}
