/*
 * Draws a small clickable shape, btnMinimize, that plays one of four roles depending on which
 * constructor built it: toggling a sidebar between minimized and expanded, deleting a palette
 * item, deleting a palette category only when it is empty, or opening a menu of new items to add.
 * The role comes from which of m_SideBar, m_PaletteItem, m_PaletteCategory or m_NewPaletteItemCtrl
 * is set. UpdateMinimizeButton picks the icon from those same fields, and the mouse-down handler
 * checks them in the order item, category, add control, then sidebar. In the add role,
 * UpdateContextMenu builds menu entries whose Tag strings the click handler maps back to
 * NewItemType before calling PaletteWindow.AddNewItem.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Advance.AdvSettings;
using Advance.AdvTranslations;
using Image = System.Windows.Controls.Image;
using MenuItem = System.Windows.Controls.MenuItem;
using Rectangle = System.Windows.Shapes.Rectangle;
using UserControl = System.Windows.Controls.UserControl;

namespace Advance.AdvPalette
{
    /// <summary>
    /// Interaction logic for HideButton.xaml
    /// </summary>
    public partial class HideButton : UserControl
    {
        /// <summary>
        /// Set only by the sidebar constructor; when it is null and no add control is set,
        /// UpdateMinimizeButton treats the button as a delete button.
        /// </summary>
        private SideBarCtrl m_SideBar;
        private PaletteWindow m_PaletteWindow;
        private PaletteItem m_PaletteItem;
        private PaletteCategory m_PaletteCategory;
        /// <summary>
        /// Set only by the add-control constructor; only this role gets a context menu.
        /// </summary>
        private NewPaletteItemCtrl m_NewPaletteItemCtrl;

        /// <summary>
        /// Kinds of item the add menu can request; kNone reaches AddNewItem when the sender is not
        /// a MenuItem or its Tag matches no case.
        /// </summary>
        public enum NewItemType
        {
            kCommand,
            kSeparator,
            kRowEnder,
            kCategory,
            kNone
        };

        /// <summary>
        /// The setter can rebind the category after construction, but the icon changes only when
        /// UpdateMinimizeButton is called again.
        /// </summary>
        public PaletteCategory PaletteCategory
        {
            get => m_PaletteCategory;
            set => m_PaletteCategory = value;
        }

        /// <summary>
        /// Each constructor stores its role field and the window, then sets the icon; any exception
        /// after InitializeComponent is swallowed, which can leave the button without an image.
        /// </summary>
        public HideButton(SideBarCtrl sb, PaletteWindow pw)
        {
            InitializeComponent();

            try
            {
                m_SideBar = sb;
                m_PaletteWindow = pw;

                UpdateMinimizeButton();
            }
            catch (Exception)
            {
            }
        }

        public HideButton(PaletteWindow pw, PaletteItem pi)
        {
            InitializeComponent();

            try
            {
                m_PaletteItem = pi;
                m_PaletteWindow = pw;

                UpdateMinimizeButton();
            }
            catch (Exception)
            {
            }
        }

        public HideButton(PaletteWindow pw, PaletteCategory pc)
        {
            InitializeComponent();

            try
            {
                m_PaletteCategory = pc;
                m_PaletteWindow = pw;

                UpdateMinimizeButton();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only this role builds the context menu; the other roles reach the branch of
        /// UpdateContextMenu that removes the menu if they call it.
        /// </summary>
        public HideButton(PaletteWindow pw, NewPaletteItemCtrl pic)
        {
            InitializeComponent();

            try
            {
                m_NewPaletteItemCtrl = pic;
                m_PaletteWindow = pw;

                UpdateMinimizeButton();
                UpdateContextMenu();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clears the items before rebuilding so that toggling IsCategory on the owning control
        /// swaps between the item entries and the single Category entry without duplicating them.
        /// </summary>
        public void UpdateContextMenu()
        {
            if (m_NewPaletteItemCtrl != null)
            {
                ButtonContextMenu.Items.Clear();

                // AdvTranslations
                string sXMLPath = m_PaletteWindow.DataPath + Path.DirectorySeparatorChar + m_PaletteWindow.PromptsXML + ".xml";
                // The prompts file is registered before any ReadPrompt call so the headers below
                // can be read from it; each call passes a key and an English text.
                Translations.AddResource(sXMLPath);

                // One string is passed by ref to every ReadPrompt call and then assigned to each
                // entry's Header.
                string sPrompt = "";
                // FindResource throws if the style key is missing, and the constructor's catch
                // then leaves the menu partly built.
                var m_ItemStyle = (Style) FindResource("MenuItemStyle");

                if (m_NewPaletteItemCtrl.IsCategory == false)
                {
                    MenuItem NewMenuItem = new MenuItem();
                    Translations.ReadPrompt(m_PaletteWindow.PromptsXML, "UXPalette_3", "Command", ref sPrompt);
                    NewMenuItem.Header = sPrompt;
                    NewMenuItem.Tag = "Command";
                    NewMenuItem.Click += NewPaletteItem_ContextMenuClick;
                    NewMenuItem.MouseEnter += NewPaletteItem_ContextMenuMouseEnter;
                    NewMenuItem.MouseLeave += NewPaletteItem_ContextMenuMouseLeave;
                    NewMenuItem.Style = m_ItemStyle;
                    ButtonContextMenu.Items.Add(NewMenuItem);

                    // The PickList display style offers only Command; other styles also get
                    // Separator and Row ender, added after Command in that order.
                    if (m_PaletteWindow.PaletteData.PaletteDisplayStyle != (int)Advance.AdvPalette.PaletteDisplayStyle.PickList)
                    {
                        MenuItem NewMenuSeparatorItem = new MenuItem();
                        Translations.ReadPrompt(m_PaletteWindow.PromptsXML, "UXPalette_4", "Separator", ref sPrompt);
                        NewMenuSeparatorItem.Header = sPrompt;
                        NewMenuSeparatorItem.Tag = "Separator";
                        NewMenuSeparatorItem.Click += NewPaletteItem_ContextMenuClick;
                        NewMenuSeparatorItem.MouseEnter += NewPaletteItem_ContextMenuMouseEnter;
                        NewMenuSeparatorItem.MouseLeave += NewPaletteItem_ContextMenuMouseLeave;
                        NewMenuSeparatorItem.Style = m_ItemStyle;

                        MenuItem NewMenuRowEnderItem = new MenuItem();
                        Translations.ReadPrompt(m_PaletteWindow.PromptsXML, "UXPalette_5", "Row ender", ref sPrompt);
                        NewMenuRowEnderItem.Header = sPrompt;
                        NewMenuRowEnderItem.Tag = "RowEnder";
                        NewMenuRowEnderItem.Click += NewPaletteItem_ContextMenuClick;
                        NewMenuRowEnderItem.MouseEnter += NewPaletteItem_ContextMenuMouseEnter;
                        NewMenuRowEnderItem.MouseLeave += NewPaletteItem_ContextMenuMouseLeave;
                        NewMenuRowEnderItem.Style = m_ItemStyle;

                        ButtonContextMenu.Items.Add(NewMenuSeparatorItem);
                        ButtonContextMenu.Items.Add(NewMenuRowEnderItem);
                    }
                }
                else
                {
                    MenuItem NewMenuCategoryItem = new MenuItem();
                    Translations.ReadPrompt(m_PaletteWindow.PromptsXML, "UXPalette_16", "Category", ref sPrompt);
                    NewMenuCategoryItem.Header = sPrompt;
                    NewMenuCategoryItem.Tag = "Category";
                    NewMenuCategoryItem.Click += NewPaletteItem_ContextMenuClick;
                    NewMenuCategoryItem.MouseEnter += NewPaletteItem_ContextMenuMouseEnter;
                    NewMenuCategoryItem.MouseLeave += NewPaletteItem_ContextMenuMouseLeave;
                    NewMenuCategoryItem.Style = m_ItemStyle;
                    ButtonContextMenu.Items.Add(NewMenuCategoryItem);
                }

                // Rebuilding closes the menu; a left click opens it in
                // btnMinimize_MouseLeftButtonDown.
                ContextMenu.IsOpen = false;
            }
            else
            {
                ContextMenu = null; // Don't show context menu
            }
        }

        /// <summary>
        /// Shows the Add icon on the entry under the pointer, and the leave handler clears it, so
        /// at most one entry shows an icon at a time; the exact type check ignores subclasses of
        /// MenuItem.
        /// </summary>
        private void NewPaletteItem_ContextMenuMouseEnter(object sender, MouseEventArgs e)
        {
            if (sender != null && sender.GetType() == typeof(MenuItem))
            {
                ((MenuItem) sender).Icon = GetContextMenuPicture();
            }
        }

        private void NewPaletteItem_ContextMenuMouseLeave(object sender, MouseEventArgs e)
        {
            if (sender != null && sender.GetType() == typeof(MenuItem))
            {
                ((MenuItem) sender).Icon = null;
            }
        }

        /// <summary>
        /// A new Image is built on every hover, because a WPF element can have only one visual
        /// parent and so cannot sit in two menu items at once.
        /// </summary>
        private static Image GetContextMenuPicture()
        {
            ImageSource imgSource = BitmapUtils.GetImageFromAppResources("Add.png");

            return new Image
            {
                Stretch = Stretch.Fill,
                Height = 14,
                Width = 14,
                Source = imgSource
            };
        }

        /// <summary>
        /// The branch order matters: the final sidebar branch dereferences m_SideBar, so every
        /// non-sidebar button has to match one of the earlier branches.
        /// </summary>
        private void btnMinimize_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (m_PaletteItem != null)
            {
                m_PaletteWindow.DeletePaletteItem(m_PaletteItem);
            }
            else if (m_PaletteCategory != null)
            {
                // Only an empty category is deleted; the second check reads the count again, so a
                // category with 3 items skips deletion and shows the UXPalette_15 warning instead.
                if (m_PaletteCategory.Items.Count == 0)
                {
                    m_PaletteWindow.DeletePaletteCategory(m_PaletteCategory);
                }

                if (m_PaletteCategory.Items.Count > 0)
                {
                    string sPrompt = "";
                    Translations.ReadPrompt(m_PaletteWindow.PromptsXML, "UXPalette_15",
                        "Only empty categories can be deleted!", ref sPrompt);
                    MessageBox.Show(sPrompt, "", MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                e.Handled = true; // In order to not initiate a drag - causes exception.
            }
            else if (m_NewPaletteItemCtrl != null)
            {
                // Left click opens the same menu that UpdateContextMenu built, so adding an item
                // does not need a right click.
                ContextMenu.IsOpen = true;
            }
            else
            {
                // The new state is the inverse of the current one, and the icon is then re-read
                // from m_SideBar.IsMinimized, so it follows whatever state MinimizeSideBar has
                // left.
                bool isMinimized = !m_SideBar.IsMinimized;
                m_PaletteWindow.MinimizeSideBar(isMinimized);
                UpdateMinimizeButton();

                e.Handled = true; // In order to not initiate a drag - causes exception.
            }
        }

        private void NewPaletteItem_ContextMenuClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (m_NewPaletteItemCtrl != null)
                {
                    // The menu is closed before AddNewItem runs, and kNone is kept when no tag
                    // matches; AddNewItem is still called in that case.
                    ContextMenu.IsOpen = false;
                    NewItemType iType = NewItemType.kNone;

                    if (sender != null && sender.GetType() == typeof(MenuItem))
                    {
                        var mi = (MenuItem) sender;

                        if (mi.Tag != null)
                        {
                            // These strings must match the Tags set in UpdateContextMenu exactly,
                            // because the switch compares them case-sensitively.
                            switch (mi.Tag.ToString())
                            {
                                case "Command":
                                    iType = NewItemType.kCommand;
                                    break;
                                case "Separator":
                                    iType = NewItemType.kSeparator;
                                    break;
                                case "RowEnder":
                                    iType = NewItemType.kRowEnder;
                                    break;
                                case "Category":
                                    iType = NewItemType.kCategory;
                                    break;
                            }
                        }
                    }

                    m_PaletteWindow.AddNewItem(iType);
                }
            }
            catch (Exception)
            {
            }
        }

        private void btnMinimize_MouseEnter(object sender, MouseEventArgs e)
        {
            // Shifting the shape 0.7 pixels up and left while hovered gives a small lift, which
            // the leave handler resets to 0,0.
            btnMinimize.RenderTransform = new TranslateTransform(-0.7, -0.7);
        }

        private void btnMinimize_MouseLeave(object sender, MouseEventArgs e)
        {
            btnMinimize.RenderTransform = new TranslateTransform(0, 0);
        }

        /// <summary>
        /// WPF rejects a negative or infinite Width with an exception, which is swallowed here, so
        /// the previous width stays.
        /// </summary>
        public void SetWidth(double dWidth)
        {
            try
            {
                Width = dWidth;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each branch pairs an image with a ScaleTransform centred on a fixed point, for example
        /// ScaleX 0.7 with CenterX 9 shrinks the image toward x = 9 and keeps that point in place.
        /// </summary>
        public void UpdateMinimizeButton()
        {
            if (m_NewPaletteItemCtrl != null)
            {
                var imgbr = new ImageBrush(BitmapUtils.GetImageFromAppResources("Add.png"));
                var scale = new ScaleTransform();
                scale.ScaleX = 0.7;
                scale.ScaleY = 0.7;
                scale.CenterX = 9;
                scale.CenterY = 9;
                imgbr.Transform = scale;
                btnMinimize.Fill = imgbr;
                btnMinimize.Margin = new Thickness(0, 0, 0, 0);
            }
            else if (m_SideBar == null) // Delete Button
            {
                var imgbr = new ImageBrush(BitmapUtils.GetImageFromAppResources("Delete.png"));
                // A non-empty category shows the inactive image, matching the click handler's
                // refusal to delete it; the image changes only when this method runs again.
                if (m_PaletteCategory != null && m_PaletteCategory.Items.Count > 0)
                {
                    imgbr = new ImageBrush(BitmapUtils.GetImageFromAppResources("DeleteInactive.png"));
                }

                var scale = new ScaleTransform();
                scale.ScaleX = 0.6;
                scale.ScaleY = 0.6;
                scale.CenterX = 9;
                scale.CenterY = 9;
                imgbr.Transform = scale;
                btnMinimize.Fill = imgbr;
                btnMinimize.Margin = new Thickness(0, 0, 0, 0);
            }
            else if (m_SideBar.IsMinimized)
            {
                var imgbr = new ImageBrush(BitmapUtils.GetImageFromAppResources("Right.png"));
                // With Stretch.None the arrow is drawn at its own size instead of filling the
                // shape, so the 0.7 × 0.6 scale applies to that size.
                imgbr.Stretch = Stretch.None;
                var scale = new ScaleTransform();
                scale.ScaleX = 0.7;
                scale.ScaleY = 0.6;
                scale.CenterX = 8;
                scale.CenterY = 8;
                imgbr.Transform = scale;
                btnMinimize.Fill = imgbr;
                btnMinimize.Margin = new Thickness(0, 0, 0, 0);
            }
            else
            {
                var imgbr = new ImageBrush(BitmapUtils.GetImageFromAppResources("Left.png"));
                imgbr.Stretch = Stretch.None;
                var scale = new ScaleTransform();
                scale.ScaleX = 0.7;
                scale.ScaleY = 0.6;
                scale.CenterX = 4;
                scale.CenterY = 8;
                imgbr.Transform = scale;
                btnMinimize.Fill = imgbr;
                btnMinimize.Margin = new Thickness(0, 0, 0, 0);
            }
        }
    }
}
