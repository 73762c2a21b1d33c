/*
 * Runs a borderless WPF dialog that gathers a name, command, picture, preview picture and
 * description for a new palette item or category. The constructor takes its translated prompts,
 * colors, opacities and background image from the owning PaletteWindow, and it hides rows that do
 * not apply to the item type or display style. Text box events route through SaveVals into private
 * string fields, which the public properties expose. The picture fields are filled by a
 * sample-picture dialog or a file dialog instead. OK checks the required fields and then sets
 * DialogResult to true; Cancel, the close glyph and Escape set it to false.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using Advance.AdvTranslations;

namespace Advance.AdvPalette
{
    public partial class NewItemWindow : System.Windows.Window
    {
        /// <summary>
        /// Source of DataPath, PromptsXML, GeneralSettings, PaletteData and BitmapUtils for every
        /// handler; it is assigned inside the constructor's try block, after the four style
        /// lookups.
        /// </summary>
        private PaletteWindow m_PaletteWindow = null;
        /// <summary>
        /// Normal style, applied by SaveVals once a text field is non-empty; the grayed pair is
        /// used for the picture boxes, and the red-border pair is applied by btnOk_Click to mark
        /// empty required fields.
        /// </summary>
        private Style m_TextBoxStyle;
        private Style m_TextBoxStyleGrayed;
        private Style m_TextBoxStyleRed;
        private Style m_TextBoxStyleGrayedRed;

        public string ItemName
        {
            get {return m_sName;}
            set {m_sName = value;}
        }
        public string Command
        {
            get {return m_sCommand;}
            set {m_sCommand = value;}
        }
        /// <summary>
        /// Returns the full path rather than the short name shown in tbIconValue: either a file
        /// path from the browse dialog or a name such as Samples.Sample3.png from the sample
        /// picker.
        /// </summary>
        public string PicturePath
        {
            get {return m_sPictureFullPath;}
            set {m_sPictureFullPath = value;}
        }
        /// <summary>
        /// May be replaced with StartPicture.gif by btnOk_Click when display style is 1 and no
        /// preview picture was chosen.
        /// </summary>
        public string PreviewPicturePath
        {
            get { return m_sPicturePreviewFullPath; }
            set { m_sPicturePreviewFullPath = value; }
        }
        public string Description
        {
            get { return m_sDescription; }
            set { m_sDescription = value; }
        }
        /// <summary>
        /// Resets every string field to empty and the item type to kNone before
        /// InitializeComponent, so String.IsNullOrEmpty checks start from a known state even if the
        /// setup that follows stops early.
        /// </summary>
        public NewItemWindow(PaletteWindow pw, HideButton.NewItemType itemType)
        {
            m_sName = "";
            m_sCommand = "";
            m_sPicture = "";
            m_sPictureFullPath = "";
            m_sPicturePreview = "";
            m_sPicturePreviewFullPath = "";
            m_sDescription = "";
            m_ItemType = HideButton.NewItemType.kNone;
            InitializeComponent();
            // All setup after InitializeComponent sits in one try with an empty catch; the first
            // exception, such as a missing style resource or an unparsable color string, skips
            // every remaining step, and the window shows with whatever was applied so far.
            try
            {
                m_TextBoxStyle = (System.Windows.Style)FindResource("TextBoxStyle");
                m_TextBoxStyleGrayed = (System.Windows.Style)FindResource("TextBoxStyleGrayed");
                m_TextBoxStyleGrayedRed = (System.Windows.Style)FindResource("TextBoxStyleGrayedRedBorder");
                m_TextBoxStyleRed = (System.Windows.Style)FindResource("TextBoxStyleRedBorder");
                m_PaletteWindow = pw;
                m_ItemType = itemType;
                //Set strings from language XML file 
                string sXMLFolder = m_PaletteWindow.DataPath;
                // Registers PromptsXML.xml from DataPath, so the ReadPrompt calls below can look
                // up prompts under the PromptsXML name.
                Translations.AddResource(sXMLFolder + Path.DirectorySeparatorChar + m_PaletteWindow.PromptsXML + ".xml");
                // xx is reused for every prompt; the OK and Cancel captions change only when
                // ReadPrompt returns true, so otherwise they keep their XAML content, while later
                // calls pass English text and assign xx unconditionally.
                string xx = "";
                if (Translations.ReadPrompt(m_PaletteWindow.PromptsXML, "UXGeneral_1", ref xx))
                    btnOk.Content=xx;
                if (Translations.ReadPrompt(m_PaletteWindow.PromptsXML, "UXGeneral_2", ref xx))
                    btnCancel.Content = xx;
                Translations.ReadPrompt(m_PaletteWindow.PromptsXML, "UXPalette_7",
                        "Browse", ref xx);
                btnBrowseFolder.ToolTip = xx;
                btnBrowseFolderPreview.ToolTip = xx;
                Translations.ReadPrompt(m_PaletteWindow.PromptsXML, "UXPalette_8",
                        "Samples", ref xx);
                btnSelectPicture.ToolTip = xx;
                btnSelectPicturePreview.ToolTip = xx;
                // The title prompt depends on the item type: UXPalette_17 for a category,
                // UXPalette_9 for anything else.
                if (m_ItemType == HideButton.NewItemType.kCategory)
                {
                    Translations.ReadPrompt(m_PaletteWindow.PromptsXML, "UXPalette_17", "Add new palette category", ref xx);
                }
                else
                {
                    Translations.ReadPrompt(m_PaletteWindow.PromptsXML, "UXPalette_9", "Add new palette item", ref xx);
                }
                tbTitle.Text = xx;
                Translations.ReadPrompt(m_PaletteWindow.PromptsXML, "UXPalette_10",
                        "Name:", ref xx);
                tbName.Text = xx;
                Translations.ReadPrompt(m_PaletteWindow.PromptsXML, "UXPalette_11",
                        "Picture:", ref xx);
                tbIcon.Text = xx;
                Translations.ReadPrompt(m_PaletteWindow.PromptsXML, "UXPalette_12",
                        "Command:", ref xx);
                tbCommand.Text = xx;
                Translations.ReadPrompt(m_PaletteWindow.PromptsXML, "UXPalette_13",
                        "Preview picture:", ref xx);
                tbIconPreview.Text = xx;
                Translations.ReadPrompt(m_PaletteWindow.PromptsXML, "UXPalette_14",
                        "Description:", ref xx);
                tbPreview.Text = xx;
                btnCloseDialog.Fill=new ImageBrush(BitmapUtils.GetImageFromAppResources("Close.png"));
                // One brush is shared by both browse buttons; the 0.8 scale is centred at (9,9),
                // which shrinks the folder icon around that point.
                ImageBrush ib = new ImageBrush(BitmapUtils.GetImageFromAppResources("Folder.png"));
                ib.Stretch = System.Windows.Media.Stretch.Uniform;
                ScaleTransform st = new ScaleTransform();
                st.ScaleX = 0.8;
                st.ScaleY = 0.8;
                st.CenterX = 9;
                st.CenterY = 9;
                ib.Transform = st;
                btnBrowseFolder.Fill = ib;
                btnBrowseFolderPreview.Fill = ib;
                // The same ScaleTransform object st is set to 0.9 and attached to the
                // sample-picture brush, which both sample buttons share.
                ib = new ImageBrush(BitmapUtils.GetImageFromAppResources("SelectPicture.png"));
                ib.Stretch = System.Windows.Media.Stretch.Uniform;
                st.ScaleX = 0.9;
                st.ScaleY = 0.9;
                ib.Transform = st;
                btnSelectPicture.Fill = ib;
                btnSelectPicturePreview.Fill = ib;
                tbNameValue.Text = "";
                tbCommandValue.Text = "";
                tbIconValue.Text = "";
                tbIconPreviewValue.Text = "";
                tbPreviewValue.Text = "";
                SolidColorBrush colorText = new SolidColorBrush();
                // Label foreground, panel and background colors come from GeneralSettings strings
                // parsed by ColorConverter; each SolidColorBrush is assigned to several elements.
                colorText.Color = (Color)ColorConverter.ConvertFromString(m_PaletteWindow.GeneralSettings.TextColor);
                tbName.Foreground = colorText;
                tbCommand.Foreground = colorText;
                tbIcon.Foreground = colorText;
                tbIconPreview.Foreground = colorText;
                tbPreview.Foreground = colorText;
                S1.Foreground = colorText;
                S2.Foreground = colorText;
                S3.Foreground = colorText;
                S4.Foreground = colorText;
                S5.Foreground = colorText;
                 SolidColorBrush colorBkg = new SolidColorBrush();
                colorBkg.Color = (Color)ColorConverter.ConvertFromString(m_PaletteWindow.GeneralSettings.PaletteItemBkgColor);
                rcBackground2.Fill = colorBkg;
                SolidColorBrush colorBkg2 = new SolidColorBrush();
                colorBkg2.Color = (Color)ColorConverter.ConvertFromString(m_PaletteWindow.GeneralSettings.BkgColor);
                rcBkgItemsColor.Fill = colorBkg2;
                System.Windows.Media.Imaging.BitmapImage bi = null;
                // The background image is taken from PreviewResourceDll only when display style is
                // 1 and that name is non-empty; otherwise ResourceDll is used, and a null image
                // leaves rcBkgItemsImage unfilled.
                if (m_PaletteWindow.PaletteData.PaletteDisplayStyle == 1
                    && !String.IsNullOrEmpty(m_PaletteWindow.PaletteData.PreviewResourceDll))
                    bi = m_PaletteWindow.BitmapUtils.GetImage(m_PaletteWindow.PaletteData.Image, 
                        m_PaletteWindow.PaletteData.PreviewResourceDll, true);
                else
                    bi = m_PaletteWindow.BitmapUtils.GetImage(m_PaletteWindow.PaletteData.Image, 
                        m_PaletteWindow.PaletteData.ResourceDll, true);
                if (bi != null)
                    rcBkgItemsImage.Fill = new ImageBrush(bi);
                // The separator gradient runs from white at the centre to the palette background
                // color.
                System.Windows.Media.RadialGradientBrush rget = new RadialGradientBrush(System.Windows.Media.Colors.White, (Color)ColorConverter.ConvertFromString(m_PaletteWindow.GeneralSettings.BkgColor));
                eSeparator1.Fill = rget;
                eSeparator1.Opacity = m_PaletteWindow.GeneralSettings.PaletteItemOpacity;
                rcBkgItemsColor.Opacity = m_PaletteWindow.GeneralSettings.Opacity;
                rcBackground2.Opacity = m_PaletteWindow.GeneralSettings.PaletteItemOpacity;
                rcBkgItemsImage.Opacity = m_PaletteWindow.GeneralSettings.Opacity;
                S4.Visibility = System.Windows.Visibility.Hidden;
                S5.Visibility = System.Windows.Visibility.Hidden;
                // The preview picture and description rows stay visible only for a non-category
                // item in display style 1. GridUnitType.Auto ignores the 20, so the rows size to
                // their content.
                if (m_PaletteWindow.PaletteData.PaletteDisplayStyle != 1 ||
                    m_ItemType == HideButton.NewItemType.kCategory)
                {
                    PreviewRow1.Height = new GridLength(20, GridUnitType.Auto);
                    PreviewRow2.Height = new GridLength(20, GridUnitType.Auto);
                    PreviewRow3.Height = new GridLength(20, GridUnitType.Auto);
                    PreviewRow4.Height = new GridLength(20, GridUnitType.Auto);
                    eSeparator1.Visibility = System.Windows.Visibility.Hidden;
                    tbIconPreview.Visibility = System.Windows.Visibility.Hidden;
                    tbIconPreviewValue.Visibility = System.Windows.Visibility.Hidden;
                    backgroundBtn3.Visibility = System.Windows.Visibility.Hidden;
                    backgroundBtn4.Visibility = System.Windows.Visibility.Hidden;
                    btnBrowseFolderPreview.Visibility = System.Windows.Visibility.Hidden;
                    btnSelectPicturePreview.Visibility = System.Windows.Visibility.Hidden;
                    tbPreview.Visibility = System.Windows.Visibility.Hidden;
                    tbPreviewValue.Visibility = System.Windows.Visibility.Hidden;
                    ScrollPreviewText.Visibility = System.Windows.Visibility.Hidden;
                    this.Height = 300;
                }
                // A category also satisfies the condition above; this block runs after it, so its
                // height of 200 overrides the 300 set there, and the command row is hidden as
                // well.
                if (m_ItemType == HideButton.NewItemType.kCategory)
                {
                    S3.Visibility = System.Windows.Visibility.Hidden;
                    CommandRow.Height = new GridLength(20, GridUnitType.Auto);
                    tbCommand.Visibility = System.Windows.Visibility.Hidden;
                    tbCommandValue.Visibility = System.Windows.Visibility.Hidden;
                    ScrollText.Visibility = System.Windows.Visibility.Hidden;
                    this.Height = 200;
                }
            }
            catch(Exception)
            {
            }
        }

        private String m_sName;
        private String m_sCommand;
        private String m_sPicture;
        private String m_sPictureFullPath;
        private String m_sPicturePreview;
        private String m_sPicturePreviewFullPath;
        private String m_sDescription;
        private HideButton.NewItemType m_ItemType;

        /// <summary>
        /// Shared by both sample buttons, which are told apart by sender. This window hides while
        /// the owned SamplePicturesWindow is shown modally, and it is shown modally again
        /// afterwards whether or not a picture was chosen. For SampleImageIndex 3 the short name
        /// becomes Sample3.png and the full path becomes Samples.Sample3.png.
        /// </summary>
        private void btnSelectPicture_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Hide();
                SamplePicturesWindow spw = new SamplePicturesWindow(m_PaletteWindow, m_PaletteWindow.DataPath);
                spw.Owner = this;
                bool? result = spw.ShowDialog();
                if (result == true)
                {
                    if (sender == btnSelectPicture)
                    {
                        m_sPicture = "Sample" + spw.CurrentSamplePicture.SampleImageIndex.ToString() + ".png";
                        m_sPictureFullPath = "Samples.Sample" + spw.CurrentSamplePicture.SampleImageIndex.ToString() + ".png";
                        tbIconValue.Text = m_sPicture;
                    }
                    else
                    {
                        m_sPicturePreview = "Sample" + spw.CurrentSamplePicture.SampleImageIndex.ToString() + ".png";
                        m_sPicturePreviewFullPath = "Samples.Sample" + spw.CurrentSamplePicture.SampleImageIndex.ToString() + ".png";
                        tbIconPreviewValue.Text = m_sPicturePreview;
                    }
                }
                this.ShowDialog();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shared by both browse buttons. The full file path goes into the path field, and only the
        /// file name goes into the text box; for example, a path ending in logo.png shows logo.png.
        /// m_sPicture and m_sPicturePreview are not assigned here but only through SaveVals when
        /// the box raises a text event. A cancelled dialog changes nothing.
        /// </summary>
        private void btnBrowseFolder_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDlgActions = new System.Windows.Forms.OpenFileDialog();
            openFileDlgActions.Filter = "Pictures|*.png;*.jpg;*.jpeg;*.bmp";
            openFileDlgActions.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            openFileDlgActions.Multiselect = false;
            openFileDlgActions.CheckFileExists = true;
            if (openFileDlgActions.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (sender == btnBrowseFolder)
                {
                    m_sPictureFullPath = openFileDlgActions.FileName;
                    tbIconValue.Text = Path.GetFileName(openFileDlgActions.FileName);
                }
                else
                {
                    m_sPicturePreviewFullPath = openFileDlgActions.FileName;
                    tbIconPreviewValue.Text = Path.GetFileName(openFileDlgActions.FileName);
                }
            }
        }

        /// <summary>
        /// All three text box events funnel into SaveVals, so a value is captured on every edit, on
        /// Return or Tab, and on leaving the box.
        /// </summary>
        private void tbValueGeneral_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            SaveVals(sender);
        }
        // Key handler for textboxes
        private void tbValueGeneral_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if ((e.Key == Key.Return) || (e.Key == Key.Tab))
            {
                SaveVals(sender);
            }
        }
        // When the textbox loses the focus the value is saved
        private void tbValueGeneral_LostFocus(object sender, RoutedEventArgs e)
        {
            SaveVals(sender);
        }
        /// <summary>
        /// Copies the sender's text into its matching field and trims trailing newlines from
        /// command and description. For example, "run\n\n" is stored as "run".
        /// </summary>
        private void SaveVals(object sender)
        {
            if (sender == tbNameValue)
                m_sName = tbNameValue.Text;
            else if (sender == tbCommandValue)
                m_sCommand = tbCommandValue.Text.TrimEnd('\n');
            else if (sender == tbPreviewValue)
                m_sDescription = tbPreviewValue.Text.TrimEnd('\n');
            else if (sender == tbIconValue)
                m_sPicture = tbIconValue.Text;
            else if (sender == tbIconPreviewValue)
                m_sPicturePreview = tbIconPreviewValue.Text;
            //Styles
            if (!String.IsNullOrEmpty(m_sName))
                    tbNameValue.Style = m_TextBoxStyle;
            if (!String.IsNullOrEmpty(m_sCommand))
                    tbCommandValue.Style = m_TextBoxStyle;
            if (!String.IsNullOrEmpty(m_sDescription))
                    tbPreviewValue.Style = m_TextBoxStyle;
            if (!String.IsNullOrEmpty(m_sPicture))
                tbIconValue.Style = m_TextBoxStyleGrayed;
            if (!String.IsNullOrEmpty(m_sPicturePreview))
                tbIconPreviewValue.Style = m_TextBoxStyleGrayed;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Name and picture are required for every type, and a command is also required for
                // anything that is not a category; description and preview picture are optional.
                // For example, a category named Tools with a picture and no command passes.
                if ((m_ItemType != HideButton.NewItemType.kCategory && !String.IsNullOrEmpty(m_sName) &&
                    !String.IsNullOrEmpty(m_sCommand) && !String.IsNullOrEmpty(m_sPicture)) ||
                    (m_ItemType == HideButton.NewItemType.kCategory && !String.IsNullOrEmpty(m_sName) &&
                    !String.IsNullOrEmpty(m_sPicture)))
                {
                    // Tests the short preview name, not the full path, and supplies
                    // StartPicture.gif only in display style 1.
                    if (String.IsNullOrEmpty(m_sPicturePreview) && 
                        m_PaletteWindow.PaletteData.PaletteDisplayStyle == 1)
                    {
                        m_sPicturePreviewFullPath = "StartPicture.gif";
                    }
                    // Setting DialogResult on a modally shown window also closes it; an
                    // InvalidOperationException, raised when the window was not shown modally, is
                    // swallowed by the catch.
                    DialogResult = true;
                    this.Close();
                }
                else
                {
                    // On failure the translated prompt is shown, and each empty required field is
                    // marked with a red-border style; the picture box uses the grayed variant.
                    String xx = "";
                    Translations.ReadPrompt(m_PaletteWindow.PromptsXML, "UXPalette_6",
                        "All (*) must be completed!", ref xx);
                    MessageBox.Show(xx);
                    if (String.IsNullOrEmpty(m_sName))
                        tbNameValue.Style = m_TextBoxStyleRed;
                    if (String.IsNullOrEmpty(m_sCommand))
                        tbCommandValue.Style = m_TextBoxStyleRed;
                    if (String.IsNullOrEmpty(m_sPicture))
                        tbIconValue.Style = m_TextBoxStyleGrayedRed;
                }
            }
            catch (Exception)
            {
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same close path as the close glyph and the Escape key: DialogResult false, then
                // Close, with exceptions swallowed.
                DialogResult = false;
                this.Close();
            }
            catch (Exception)
            {
            }
        }

        private void StackPanel_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove lets the user move the borderless window by dragging this panel with the
            // left mouse button held.
            this.DragMove();
        }

        private void btnCloseDialog_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hover feedback moves the glyph 2 pixels up and to the left; MouseLeave resets it to
            // (0,0).
            btnCloseDialog.RenderTransform = new TranslateTransform(-2, -2);
        }

        private void btnCloseDialog_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btnCloseDialog.RenderTransform = new TranslateTransform(0, 0);
        }

        private void btnCloseDialog_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                DialogResult = false;
                this.Close();
            }
            catch (Exception)
            {
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Sizes the title to the space left beside the close glyph once actual widths are
            // known. For example, 400 - 20 - 5 - 10 - 10 - 5 = 350 for a 400-wide window, a
            // 20-wide glyph with left margin 5, and title margins of 10 each.
            tbTitle.Width = this.ActualWidth - btnCloseDialog.ActualWidth - btnCloseDialog.Margin.Left - tbTitle.Margin.Left - tbTitle.Margin.Right - 5;
        }

        private void btnBrowseFolder_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Shared hover handler for both browse buttons; any sender other than btnBrowseFolder
            // is treated as the preview button.
            if (sender == btnBrowseFolder)
                btnBrowseFolder.RenderTransform = new TranslateTransform(-2, -2);
            else
                btnBrowseFolderPreview.RenderTransform = new TranslateTransform(-2, -2);
        }

        private void btnBrowseFolder_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (sender == btnBrowseFolder)
                btnBrowseFolder.RenderTransform = new TranslateTransform(0, 0);
            else
                btnBrowseFolderPreview.RenderTransform = new TranslateTransform(0, 0);
        }

        private void btnSelectPicture_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Same pattern for the sample buttons: any sender other than btnSelectPicture moves
            // the preview button.
            if (sender == btnSelectPicture)
                btnSelectPicture.RenderTransform = new TranslateTransform(-2, -2);
            else
                btnSelectPicturePreview.RenderTransform = new TranslateTransform(-2, -2);
        }

        private void btnSelectPicture_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (sender == btnSelectPicture)
                btnSelectPicture.RenderTransform = new TranslateTransform(0, 0);
            else
                btnSelectPicturePreview.RenderTransform = new TranslateTransform(0, 0);
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Escape is handled, on key release, and it cancels the dialog in the same way as
            // the Cancel button.
            switch (e.Key)
            {
                case Key.Escape:
                    try
                    {
                        DialogResult = false;
                        this.Close();
                    }
                    catch (Exception)
                    {
                    }
                    break;
                default:
                    break;
            }
        }

    }
}
