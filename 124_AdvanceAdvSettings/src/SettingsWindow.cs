/*
 * Shows a WPF dialog for editing the appearance values held in a SettingsData object: overall,
 * item, category and title-bar opacity, four colors, item and category sizes, and the palette
 * column count. The constructors copy the settings into private working fields, fill the value
 * boxes and preview swatches from them, and read translated label texts. Edits then go only into
 * the working fields. Number boxes are filtered and range-checked, color boxes are parsed, and
 * out-of-range or unparsable text gets a red-bordered style while the field keeps its last good
 * value. OK copies any differing working value back into the SettingsData and serializes it to the
 * XML path only when something changed. Cancel, the close button and Escape end the dialog with a
 * false result and write nothing.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Advance.AdvTranslations;

namespace Advance.AdvSettings
{
    /// <summary>
    /// Interaction logic for SettingsWindow.xaml
    /// </summary>
    public partial class SettingsWindow : Window
    {
        /// <summary>
        /// Path that btnOk_Click passes to SettingsData.Serialize. It is not used for reading.
        /// </summary>
        private string m_strXmlPath = "";
        /// <summary>
        /// The caller's settings object. It is read in InitializeControls and written only in
        /// btnOk_Click, so Cancel leaves it untouched.
        /// </summary>
        private SettingsData m_SettingsData;

        /// <summary>
        /// Working copies of each editable value. These initial defaults are replaced from
        /// m_SettingsData in InitializeControls. Later they change only when input passes the range
        /// or parse checks below.
        /// </summary>
        private double m_dOpacity = .05;
        private double m_dItemOpacity = .2;
        private double m_dCategoryOpacity = .3;
        private double m_dTitleBarOpacity = 1;
        private Color m_TextColor;
        private Color m_BackgroundColor;
        private Color m_ItemColor;
        private Color m_CategoryColor;
        private double m_dItemWidth = 50;
        private double m_dItemHeight = 50;
        private double m_dCategoryWidth = 35;
        private double m_dCategoryHeight = 35;
        private int m_nNoColumns = 2;

        /// <summary>
        /// Normal and red-bordered text box styles. They are looked up once by resource key and
        /// swapped onto a box to show whether its current text is accepted.
        /// </summary>
        private Style m_TextBoxStyle;
        private Style m_TextBoxStyleRed;

        /// <summary>
        /// Serves three roles: the base name of the prompts file ("UXPrompts.xml"), the resource
        /// key passed to Translations.ReadPrompt, and the initial phrase.
        /// </summary>
        private string m_sPromptsXML = "UXPrompts";

        /// <summary>
        /// Uses the settings XML path as the prompts path as well, so the prompts file is looked
        /// for in the same directory as the settings file.
        /// </summary>
        public SettingsWindow(SettingsData sd, string xmlPath, BitmapImage backgroundImage)
        {
            this.InitializeComponent();

            m_strXmlPath = xmlPath;
            m_SettingsData = sd;

            InitializeControls(backgroundImage, xmlPath);
        }
        /// <summary>
        /// Same as the other constructor, except that the prompts file is looked for in the
        /// directory of promptsPath instead of next to the settings XML.
        /// </summary>
        public SettingsWindow(SettingsData sd, string xmlPath, string promptsPath, BitmapImage backgroundImage)
        {
            this.InitializeComponent();

            m_strXmlPath = xmlPath;
            m_SettingsData = sd;

            InitializeControls(backgroundImage, promptsPath);
        }

        /// <summary>
        /// InitializeComponent must already have run: this method reaches named controls and window
        /// resources that exist only after it.
        /// </summary>
        private void InitializeControls(BitmapImage backgroundImage, string promptsPath)
        {
            try
            {
                // FindResource throws when the key is missing. That exception lands in the catch
                // below before any working field is loaded.
                m_TextBoxStyle = (Style)this.FindResource("TextBoxStyle");
                m_TextBoxStyleRed = (Style)this.FindResource("TextBoxStyleRedBorder");
                
                m_dOpacity = m_SettingsData.Opacity; 
                m_dItemOpacity = m_SettingsData.PaletteItemOpacity; 
                m_dCategoryOpacity = m_SettingsData.PaletteCategoryOpacity;
                m_dTitleBarOpacity = m_SettingsData.PaletteTitleBarOpacity;
                // ColorConverter accepts hex forms such as "#FF102030" and color names such as
                // "Red". Text it cannot parse throws and ends initialization at this step.
                m_TextColor = (Color)ColorConverter.ConvertFromString(m_SettingsData.TextColor);
                m_ItemColor = (Color)ColorConverter.ConvertFromString(m_SettingsData.PaletteItemBkgColor);
                m_BackgroundColor = (Color)ColorConverter.ConvertFromString(m_SettingsData.BkgColor);
                m_CategoryColor = (Color)ColorConverter.ConvertFromString(m_SettingsData.PaletteCategoryBkgColor);
                m_dItemWidth = m_SettingsData.PaletteItemWidth; 
                m_dItemHeight = m_SettingsData.PaletteItemHeight; 
                m_dCategoryWidth = m_SettingsData.PaletteCategoryWidth; 
                m_dCategoryHeight = m_SettingsData.PaletteCategoryHeight; 
                m_nNoColumns = m_SettingsData.PaletteItemColumns;

                // A single brush runs from white at the centre to the background color at the
                // edge. It is shared by all four separators, which take the item opacity rather
                // than their own value.
                RadialGradientBrush rb = new RadialGradientBrush(Colors.White, m_BackgroundColor);

                eSeparator1.Fill = rb;
                eSeparator1.Opacity = m_SettingsData.PaletteItemOpacity;
                eSeparator2.Fill = rb;
                eSeparator2.Opacity = m_SettingsData.PaletteItemOpacity;
                eSeparator3.Fill = rb;
                eSeparator3.Opacity = m_SettingsData.PaletteItemOpacity;
                eSeparator4.Fill = rb;
                eSeparator4.Opacity = m_SettingsData.PaletteItemOpacity;

                // Numbers are formatted with the current culture, so 0.5 may show as "0,5". The
                // later double.TryParse calls use the same culture and read it back.
                tbOpacityValue.Text = m_dOpacity.ToString();
                tbItemOpacityValue.Text = m_dItemOpacity.ToString();
                tbCategoryOpacityValue.Text = m_dCategoryOpacity.ToString();
                tbTitleBarOpacityValue.Text = m_dTitleBarOpacity.ToString();
                tbBackColorValue.Text = m_BackgroundColor.ToString();
                tbItemColorValue.Text = m_ItemColor.ToString();
                tbCategoryColorValue.Text = m_CategoryColor.ToString();
                tbTextColorValue.Text = m_TextColor.ToString();
                tbCategoryHeightValue.Text = m_dCategoryHeight.ToString();
                tbCategoryWidthValue.Text = m_dCategoryWidth.ToString();
                tbItemHeightValue.Text = m_dItemHeight.ToString();
                tbItemWidthValue.Text = m_dItemWidth.ToString();
                tbNoColumnsValue.Text = m_nNoColumns.ToString();

                // Builds the help text from the same 0.05 lower bound that the opacity checks use,
                // e.g. "0.05-1". If the bound changes there, it must change here too.
                double dOpacityMin = .05;
                tbOpacityDimHelp.Text = dOpacityMin.ToString() + @"-1";

                // One shared brush colors every label. The labels are set only here, so later
                // text-color edits repaint the rcColorText swatch but not these labels.
                SolidColorBrush scBrush = new SolidColorBrush();
                scBrush.Color = m_TextColor;
                rcColorText.Fill = scBrush;
                tbOpacity.Foreground = scBrush;
                tbOpacityDimHelp.Foreground = scBrush;
                tbItemOpacity.Foreground = scBrush;
                tbCategoryOpacity.Foreground = scBrush;
                tbTitleBarOpacity.Foreground = scBrush;
                tbBackColor.Foreground = scBrush;
                tbItemColor.Foreground = scBrush;
                tbCategoryColor.Foreground = scBrush;
                tbTextColor.Foreground = scBrush;
                tbCategoryHeight.Foreground = scBrush;
                tbCategoryDimHelp.Foreground = scBrush;
                tbCategoryWidth.Foreground = scBrush;
                tbItemHeight.Foreground = scBrush;
                tbItemDimHelp.Foreground = scBrush;
                tbItemWidth.Foreground = scBrush;
                tbNoColumns.Foreground = scBrush;
                tbNoColumnsHelp.Foreground = scBrush;

                // These swatches are built from the same setting strings as the working colors
                // above, so each preview starts out equal to its field.
                SolidColorBrush scBrushItems = new SolidColorBrush();
                scBrushItems.Color = (Color)ColorConverter.ConvertFromString(m_SettingsData.PaletteItemBkgColor);
                rcItemColor.Fill = scBrushItems;
                rcBackground2.Fill = scBrushItems;
                SolidColorBrush scBrushCategory = new SolidColorBrush();
                scBrushCategory.Color = (Color)ColorConverter.ConvertFromString(m_SettingsData.PaletteCategoryBkgColor);
                rcCategoryColor.Fill = scBrushCategory;
                SolidColorBrush scBrushBkgrnd = new SolidColorBrush();
                scBrushBkgrnd.Color = (Color)ColorConverter.ConvertFromString(m_SettingsData.BkgColor);
                rcBkgItemsColor.Fill = scBrushBkgrnd;
                rcBackColor.Fill = scBrushBkgrnd;

                // With no image, rcBkgItemsImage keeps whatever fill the window markup gives it.
                if (backgroundImage != null)
                {
                    ImageBrush ibBkgrnd = new ImageBrush(backgroundImage);
                    rcBkgItemsImage.Fill = ibBkgrnd;
                }
                
                // The preview stacks a color layer and an image layer, both at the overall
                // opacity, so together they show how the saved background will look.
                rcBkgItemsColor.Opacity = m_SettingsData.Opacity;
                rcBackground2.Opacity = m_SettingsData.PaletteItemOpacity;
                rcBkgItemsImage.Opacity = m_SettingsData.Opacity;
                rcTitleBackground.Opacity = m_SettingsData.PaletteTitleBarOpacity;

                // One image brush is shared by all four color buttons.
                ImageBrush ibAdd = new ImageBrush(GetImageFromAppResources("Colors.png"));
                ImageBrush ibClose = new ImageBrush(GetImageFromAppResources("Close.png"));

                btnCloseSettings.Fill = ibClose;

                btnBackColor.Fill = ibAdd;
                btnItemColor.Fill = ibAdd;
                btnTextColor.Fill = ibAdd;
                btnCategoryColor.Fill = ibAdd;
                // Runs last, so an exception here still disables OK even though every working
                // field has already been loaded.
                ReadControlsPrompts(promptsPath);
            }
            catch (Exception ex)
            {
                // The working fields are incomplete, so OK must not write them over the settings.
                btnOk.IsEnabled = false;
            }
        }

        /// <summary>
        /// Points Translations at "UXPrompts.xml" in the directory of promptsPath. It then replaces
        /// each label or button text whose key has a phrase, and leaves the markup text in place
        /// for any key without one.
        /// </summary>
        private void ReadControlsPrompts(string promptsPath)
        {
            // For "cfg\settings.xml" this gives "cfg", so the file becomes "cfg\UXPrompts.xml". A
            // bare file name gives an empty directory, which yields a path that starts with the
            // separator.
            string sPromptsXMLPath = System.IO.Path.GetDirectoryName(promptsPath);

            Advance.AdvTranslations.Translations.AddResource(sPromptsXMLPath + System.IO.Path.DirectorySeparatorChar
                 + m_sPromptsXML + ".xml");

            // One variable is reused for every lookup. A control is assigned only when ReadPrompt
            // returns true, so a phrase from an earlier key is never applied to the wrong control.
            String sPhrase = m_sPromptsXML;
            if (Translations.ReadPrompt(m_sPromptsXML, "UXGeneral_1", ref sPhrase))
            {
                btnOk.Content = sPhrase;              
            }
            if (Translations.ReadPrompt(m_sPromptsXML, "UXGeneral_2", ref sPhrase))
            {
                btnCancel.Content = sPhrase;
            }
            if (Translations.ReadPrompt(m_sPromptsXML, "UXSettings_1", ref sPhrase))
            {
                tbTitle.Text = sPhrase;
            }
            if (Translations.ReadPrompt(m_sPromptsXML, "UXSettings_2", ref sPhrase))
            {
                tbOpacity.Text = sPhrase;
            }
            if (Translations.ReadPrompt(m_sPromptsXML, "UXSettings_3", ref sPhrase))
            {
                tbItemOpacity.Text = sPhrase;
            }
            if (Translations.ReadPrompt(m_sPromptsXML, "UXSettings_4", ref sPhrase))
            {
                tbCategoryOpacity.Text = sPhrase;
            }
            // The title-bar label uses key UXSettings_15, not the next number in sequence. Keep
            // this pairing when renumbering the keys.
            if (Translations.ReadPrompt(m_sPromptsXML, "UXSettings_15", ref sPhrase))
            {
                tbTitleBarOpacity.Text = sPhrase;
            }
            if (Translations.ReadPrompt(m_sPromptsXML, "UXSettings_5", ref sPhrase))
            {
                tbBackColor.Text = sPhrase;
            }
            if (Translations.ReadPrompt(m_sPromptsXML, "UXSettings_6", ref sPhrase))
            {
                tbTextColor.Text = sPhrase;
            }
            if (Translations.ReadPrompt(m_sPromptsXML, "UXSettings_7", ref sPhrase))
            {
                tbItemColor.Text = sPhrase;
            }
            if (Translations.ReadPrompt(m_sPromptsXML, "UXSettings_8", ref sPhrase))
            {
                tbCategoryColor.Text = sPhrase;
            }
            if (Translations.ReadPrompt(m_sPromptsXML, "UXSettings_9", ref sPhrase))
            {
                tbCategoryHeight.Text = sPhrase;
            }
            if (Translations.ReadPrompt(m_sPromptsXML, "UXSettings_10", ref sPhrase))
            {
                tbCategoryWidth.Text = sPhrase;
            }
            if (Translations.ReadPrompt(m_sPromptsXML, "UXSettings_11", ref sPhrase))
            {
                tbItemHeight.Text = sPhrase;
            }
            if (Translations.ReadPrompt(m_sPromptsXML, "UXSettings_12", ref sPhrase))
            {
                tbItemWidth.Text = sPhrase;
            }
            if (Translations.ReadPrompt(m_sPromptsXML, "UXSettings_13", ref sPhrase))
            {
                tbNoColumns.Text = sPhrase;
            }
        }

        /// <summary>
        /// Loads an embedded image by file name. The manifest name is built as
        /// "Advance.AdvSettings.Resources." plus the name, e.g. "Close.png" becomes
        /// "Advance.AdvSettings.Resources.Close.png".
        /// </summary>
        public static BitmapImage GetImageFromAppResources(string image)
        {
            BitmapImage BackImg = new BitmapImage();
            try
            {
                BackImg.BeginInit();
                // GetManifestResourceStream returns null when no resource has that exact name.
                // EndInit then throws, and the catch below swallows it.
                BackImg.StreamSource = Assembly.GetExecutingAssembly().GetManifestResourceStream("Advance.AdvSettings.Resources." + image);
                BackImg.EndInit();
            }
            catch (Exception ex)
            {
            }
            // Returned whether or not loading succeeded, so callers always receive a BitmapImage
            // object and never null.
            return BackImg;
        }

        /// <summary>
        /// A hover effect: the close button moves 2 pixels up and left while the pointer is over
        /// it, and MouseLeave puts it back at (0,0).
        /// </summary>
        private void btnCloseSettings_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btnCloseSettings.RenderTransform = new TranslateTransform(-2, -2);
        }

        private void btnCloseSettings_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            btnCloseSettings.RenderTransform = new TranslateTransform(0, 0);
        }

        /// <summary>
        /// On a window opened with ShowDialog, setting DialogResult already closes it. If the
        /// window was not shown modally, the setter throws, Close is skipped and the catch swallows
        /// the exception.
        /// </summary>
        private void btnCloseSettings_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DialogResult = false;
                Close();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Lets the user drag the window by this panel. DragMove needs the left button held down,
        /// which is true inside this handler.
        /// </summary>
        private void StackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded because ActualWidth is 0 before layout. The title takes the window
            // width minus the close button's width and horizontal margins, its own margins and 2.
            // Example: 300 − 20 − (5+5) − (4+4) − 2 = 260.
            tbTitle.Width = this.ActualWidth - btnCloseSettings.ActualWidth - btnCloseSettings.Margin.Left -
                btnCloseSettings.Margin.Right - tbTitle.Margin.Left - tbTitle.Margin.Right - 2;
        }

        /// <summary>
        /// Filters a numeric box's text as it changes and, when the text is valid, updates the
        /// matching working field. Invalid text only turns the box red and leaves the field at its
        /// last accepted value, which is what OK will save.
        /// </summary>
        private void tbValueGeneral_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;

            // The caret position is saved before the text is rewritten, because assigning Text
            // moves the caret.
            int nCursorPos = tb.SelectionStart;

            string sText = string.Empty;
            // Boxes other than the column box keep punctuation, so separators such as '.' and ','
            // and a '-' survive. Example: "1a.5" becomes "1.5".
            if (sender != tbNoColumnsValue)
            {
                foreach (char c in tb.Text.ToCharArray())
                {
                    if (char.IsDigit(c)
                        || char.IsControl(c)
                        || char.IsPunctuation(c)
                       )
                        sText += c;
                }
            }
            else
            {
                // The column count keeps digits and control characters only, so "2." becomes "2".
                foreach (char c in tb.Text.ToCharArray())
                {
                    if (char.IsDigit(c)
                        || char.IsControl(c)
                       )
                        sText += c;
                }
            }
            // Assigning changed text raises TextChanged again. On that nested pass nothing is left
            // to strip, so the text stays the same.
            tb.Text = sText;
            // Clamps the saved caret to the shortened text. Example: "12x" with the caret at 3
            // becomes "12" with the caret at 2.
            tb.SelectionStart = nCursorPos <= tb.Text.Length ? nCursorPos : tb.Text.Length;

            SolidColorBrush scBrush = new SolidColorBrush();
            scBrush.Color = Colors.Black;
            SolidColorBrush scBrushRed = new SolidColorBrush();
            scBrushRed.Color = Colors.Red;

            // Each branch accepts its own inclusive range: columns 1–4, opacities 0.05–1, category
            // sizes 30–100, item sizes 40–150. Parsing uses the current culture.
            double dValue = 0;
            if (sender == tbNoColumnsValue)
            {
                int nValue = 0;
                // Example: "5" parses but lies outside 1–4, so the box turns red and m_nNoColumns
                // keeps its previous value.
                if (int.TryParse(tbNoColumnsValue.Text, out nValue) && (nValue >= 1 && nValue <= 4))
                {
                    m_nNoColumns = nValue;
                    tbNoColumnsValue.Style = m_TextBoxStyle;
                }
                else
                {
                    tbNoColumnsValue.Style = m_TextBoxStyleRed;
                }
                return;
            }
            else if (sender == tbOpacityValue)
            {
                // Example: "0.01" falls below 0.05, so the box turns red and m_dOpacity is not
                // changed.
                if (double.TryParse(tbOpacityValue.Text, out dValue) && (dValue >= .05 && dValue <= 1))
                {
                    m_dOpacity = dValue;
                    tbOpacityValue.Style = m_TextBoxStyle;
                }
                else
                {
                    tbOpacityValue.Style = m_TextBoxStyleRed;
                }
                return;
            }
            else if (sender == tbItemOpacityValue)
            {
                if (double.TryParse(tbItemOpacityValue.Text, out dValue) && (dValue >= .05 && dValue <= 1))
                {
                    m_dItemOpacity = dValue;
                    tbItemOpacityValue.Style = m_TextBoxStyle;
                }
                else
                {
                    tbItemOpacityValue.Style = m_TextBoxStyleRed;
                }
                return;
            }
            else if (sender == tbCategoryOpacityValue)
            {
                if (double.TryParse(tbCategoryOpacityValue.Text, out dValue) && (dValue >= .05 && dValue <= 1))
                {
                    m_dCategoryOpacity = dValue;
                    tbCategoryOpacityValue.Style = m_TextBoxStyle;
                }
                else
                {
                    tbCategoryOpacityValue.Style = m_TextBoxStyleRed;
                }
                return;
            }
            else if (sender == tbTitleBarOpacityValue)
            {
                if (double.TryParse(tbTitleBarOpacityValue.Text, out dValue) && (dValue >= .05 && dValue <= 1))
                {
                    m_dTitleBarOpacity = dValue;
                    tbTitleBarOpacityValue.Style = m_TextBoxStyle;
                }
                else
                {
                    tbTitleBarOpacityValue.Style = m_TextBoxStyleRed;
                }
                return;
            }
            else if (sender == tbCategoryHeightValue)
            {
                // Both category sizes share the 30–100 range, so "25" or "120" is rejected.
                if (double.TryParse(tbCategoryHeightValue.Text, out dValue) && (dValue >= 30 && dValue <= 100))
                {
                    m_dCategoryHeight = dValue;
                    tbCategoryHeightValue.Style = m_TextBoxStyle;
                }
                else
                {
                    tbCategoryHeightValue.Style = m_TextBoxStyleRed;
                }
                return;
            }
            else if (sender == tbCategoryWidthValue)
            {
                if (double.TryParse(tbCategoryWidthValue.Text, out dValue) && (dValue >= 30 && dValue <= 100))
                {
                    m_dCategoryWidth = dValue;
                    tbCategoryWidthValue.Style = m_TextBoxStyle;
                }
                else
                {
                    tbCategoryWidthValue.Style = m_TextBoxStyleRed;
                }
                return;
            }
            else if (sender == tbItemHeightValue)
            {
                // Both item sizes share the 40–150 range, so "200" is rejected.
                if (double.TryParse(tbItemHeightValue.Text, out dValue) && (dValue >= 40 && dValue <= 150))
                {
                    m_dItemHeight = dValue;
                    tbItemHeightValue.Style = m_TextBoxStyle;
                }
                else
                {
                    tbItemHeightValue.Style = m_TextBoxStyleRed;
                }
                return;
            }
            else if (sender == tbItemWidthValue)
            {
                if (double.TryParse(tbItemWidthValue.Text, out dValue) && (dValue >= 40 && dValue <= 150))
                {
                    m_dItemWidth = dValue;
                    tbItemWidthValue.Style = m_TextBoxStyle;
                }
                else
                {
                    tbItemWidthValue.Style = m_TextBoxStyleRed;
                }
                return;
            }
        }

        /// <summary>
        /// Commits a numeric box when the user presses Return or Tab, using the same check as
        /// losing focus.
        /// </summary>
        private void tbValueGeneral_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Return) ||
                (e.Key == Key.Tab))
            {
                CheckTextBoxValue(sender);
            }
        }

        /// <summary>
        /// Commits a numeric box when the user leaves it, so a rejected value does not stay on
        /// screen.
        /// </summary>
        private void tbValueGeneral_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckTextBoxValue(sender);
        }

        /// <summary>
        /// Rewrites the box with its working field. Out-of-range text therefore snaps back to the
        /// last accepted value, and accepted text is shown again in its canonical form. Example:
        /// item width "200" becomes "50" if 50 was the last good value, and "0.50" becomes "0.5".
        /// </summary>
        private void CheckTextBoxValue(object sender)
        {
            double dValue = 0;
            // The exact-type test rejects TextBox subclasses. Text that does not parse as a
            // double, such as an empty box, leaves everything as it is, including the red style.
            if (sender != null && 
                sender.GetType() == typeof(TextBox) && 
                double.TryParse(((TextBox)sender).Text, out dValue))
            {
                if (sender == tbNoColumnsValue)
                {
                    int nValue = 1;
                    if (int.TryParse(tbNoColumnsValue.Text, out nValue) && (nValue >= 1 && nValue <= 4))
                    {
                        m_nNoColumns = nValue;
                    }
                    // The box always receives the current field value, whether the new text was
                    // taken or refused.
                    tbNoColumnsValue.Text = m_nNoColumns.ToString();
                }
                else if (sender == tbOpacityValue)
                {
                    if (dValue >= .05 && dValue <= 1)
                    {
                        m_dOpacity = dValue;
                    }
                    tbOpacityValue.Text = m_dOpacity.ToString();
                }
                else if (sender == tbItemOpacityValue)
                {
                    if (dValue >= .05 && dValue <= 1)
                    {
                        m_dItemOpacity = dValue;
                    }
                    tbItemOpacityValue.Text = m_dItemOpacity.ToString();
                }
                else if (sender == tbCategoryOpacityValue)
                {
                    if (dValue >= .05 && dValue <= 1)
                    {
                        m_dCategoryOpacity = dValue;
                    }
                    tbCategoryOpacityValue.Text = m_dCategoryOpacity.ToString();
                }
                else if (sender == tbTitleBarOpacityValue)
                {
                    if (dValue >= .05 && dValue <= 1)
                    {
                        m_dTitleBarOpacity = dValue;
                    }
                    tbTitleBarOpacityValue.Text = m_dTitleBarOpacity.ToString();
                }
                else if (sender == tbCategoryHeightValue)
                {
                    if (dValue >= 30 && dValue <= 100)
                    {
                        m_dCategoryHeight = dValue;
                    }
                    tbCategoryHeightValue.Text = m_dCategoryHeight.ToString();
                }
                else if (sender == tbCategoryWidthValue)
                {
                    if (dValue >= 30 && dValue <= 100)
                    {
                        m_dCategoryWidth = dValue;
                    }
                    tbCategoryWidthValue.Text = m_dCategoryWidth.ToString();
                }
                else if (sender == tbItemHeightValue)
                {
                    if (dValue >= 40 && dValue <= 150)
                    {
                        m_dItemHeight = dValue;
                    }
                    tbItemHeightValue.Text = m_dItemHeight.ToString();
                }
                else if (sender == tbItemWidthValue)
                {
                    if (dValue >= 40 && dValue <= 150)
                    {
                        m_dItemWidth = dValue;
                    }
                    tbItemWidthValue.Text = m_dItemWidth.ToString();
                }
            }
        }

        /// <summary>
        /// Starts the Windows Forms color picker at the current text color by copying its ARGB
        /// channels. The result replaces only the swatch and the box text, while m_TextColor is
        /// assigned only by tbTextColorValue_TextChanged and InitializeControls.
        /// </summary>
        private void btnTextColor_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.ColorDialog cdColor = new System.Windows.Forms.ColorDialog();

            cdColor.Color = System.Drawing.Color.FromArgb(
                m_TextColor.A, m_TextColor.R, m_TextColor.G, m_TextColor.B);
            if (cdColor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Converts the picked System.Drawing color back into a WPF Color channel by
                // channel. Its ToString gives the "#AARRGGBB" text written to the box.
                Color cTextColor = Color.FromArgb(
                    cdColor.Color.A, cdColor.Color.R, cdColor.Color.G, cdColor.Color.B);

                SolidColorBrush scBrush = new SolidColorBrush();
                scBrush.Color = cTextColor;
                rcColorText.Fill = scBrush;
                tbTextColorValue.Text = cTextColor.ToString();
            }
        }

        /// <summary>
        /// Works the same way for the background color: it starts from m_BackgroundColor and writes
        /// the result to rcBackColor and tbBackColorValue.
        /// </summary>
        private void btnBackColor_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.ColorDialog cdColor = new System.Windows.Forms.ColorDialog();

            cdColor.Color = System.Drawing.Color.FromArgb(
                m_BackgroundColor.A, m_BackgroundColor.R, m_BackgroundColor.G, m_BackgroundColor.B);
            if (cdColor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Color cBkgrndColor = Color.FromArgb(
                    cdColor.Color.A, cdColor.Color.R, cdColor.Color.G, cdColor.Color.B);

                SolidColorBrush scBrush = new SolidColorBrush();
                scBrush.Color = cBkgrndColor;
                rcBackColor.Fill = scBrush;
                tbBackColorValue.Text = cBkgrndColor.ToString();
            }

            cdColor.Dispose();
        }

        private void btnItemColor_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.ColorDialog cdColor = new System.Windows.Forms.ColorDialog();

            cdColor.Color = System.Drawing.Color.FromArgb(
                m_ItemColor.A, m_ItemColor.R, m_ItemColor.G, m_ItemColor.B);
            if (cdColor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Color cItemColor = Color.FromArgb(
                    cdColor.Color.A, cdColor.Color.R, cdColor.Color.G, cdColor.Color.B);

                SolidColorBrush scBrush = new SolidColorBrush();
                scBrush.Color = cItemColor;
                rcItemColor.Fill = scBrush;
                tbItemColorValue.Text = cItemColor.ToString();
            }

            cdColor.Dispose();
        }

        private void btnCategoryColor_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.ColorDialog cdColor = new System.Windows.Forms.ColorDialog();

            cdColor.Color = System.Drawing.Color.FromArgb(
                m_CategoryColor.A, m_CategoryColor.R, m_CategoryColor.G, m_CategoryColor.B);
            if (cdColor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Color cCategoryColor = Color.FromArgb(
                    cdColor.Color.A, cdColor.Color.R, cdColor.Color.G, cdColor.Color.B);

                SolidColorBrush scBrush = new SolidColorBrush();
                scBrush.Color = cCategoryColor;
                rcCategoryColor.Fill = scBrush;
                tbCategoryColorValue.Text = cCategoryColor.ToString();
            }

            cdColor.Dispose();
        }
        /// <summary>
        /// Parses the box on every change. On success it stores the color, restores the normal
        /// style and repaints the swatch. Partial input such as "#FF" throws, which turns the box
        /// red and leaves m_BackgroundColor unchanged.
        /// </summary>
        private void tbBackColorValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The field is assigned only after a successful parse, so a failed parse never
                // overwrites it.
                m_BackgroundColor = (Color)ColorConverter.ConvertFromString(tbBackColorValue.Text);

                tbBackColorValue.Style = m_TextBoxStyle;

                SolidColorBrush scBrush = new SolidColorBrush();
                scBrush.Color = m_BackgroundColor;
                rcBackColor.Fill = scBrush;
            }
            catch (Exception ex)
            {
                // Only the style changes here. CheckColorValue later restores the text from the
                // field.
                tbBackColorValue.Style = m_TextBoxStyleRed;
            }
        }
        /// <summary>
        /// Same parse-and-preview steps for the text color. Note that the dialog's own labels keep
        /// the brush set in InitializeControls.
        /// </summary>
        private void tbTextColorValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                m_TextColor = (Color)ColorConverter.ConvertFromString(tbTextColorValue.Text);
                tbTextColorValue.Style = m_TextBoxStyle;

                SolidColorBrush scBrush = new SolidColorBrush();
                scBrush.Color = m_TextColor;
                rcColorText.Fill = scBrush;
            }
            catch (Exception ex)
            {
                tbTextColorValue.Style = m_TextBoxStyleRed;
            }
        }

        /// <summary>
        /// Same parse-and-preview steps for the item background color.
        /// </summary>
        private void tbItemColorValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                m_ItemColor = (Color)ColorConverter.ConvertFromString(tbItemColorValue.Text);

                tbItemColorValue.Style = m_TextBoxStyle;

                SolidColorBrush scBrush = new SolidColorBrush();
                scBrush.Color = m_ItemColor;
                rcItemColor.Fill = scBrush;
            }
            catch (Exception ex)
            {
                tbItemColorValue.Style = m_TextBoxStyleRed;
            }
        }
        /// <summary>
        /// Same parse-and-preview steps for the category background color.
        /// </summary>
        private void tbCategoryColorValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                m_CategoryColor = (Color)ColorConverter.ConvertFromString(tbCategoryColorValue.Text);

                tbCategoryColorValue.Style = m_TextBoxStyle;

                SolidColorBrush scBrush = new SolidColorBrush();
                scBrush.Color = m_CategoryColor;
                rcCategoryColor.Fill = scBrush;
            }
            catch (Exception ex)
            {
                tbCategoryColorValue.Style = m_TextBoxStyleRed;
            }
        }

        /// <summary>
        /// Commits a color box when the user presses Return or Tab.
        /// </summary>
        private void tbColorGeneral_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Return) ||
                (e.Key == Key.Tab))
            {
                CheckColorValue(sender);
            }
        }

        private void tbColorGeneral_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckColorValue(sender);
        }

        /// <summary>
        /// Re-parses a color box only to test it. When the text is still unparsable, the box is
        /// reset to the matching working color, which TextChanged then accepts again. Valid text
        /// needs no action, because TextChanged has already stored it.
        /// </summary>
        private void CheckColorValue(object sender)
        {
            if (sender != null && sender.GetType() == typeof(TextBox))
            {
                try
                {
                    // Example: "#GG0000" throws here, so the box goes back to the last good
                    // color's "#AARRGGBB" text.
                    Color cTest = (Color)ColorConverter.ConvertFromString(((TextBox)sender).Text);
                }
                catch (Exception ex)
                {
                    // A box not listed below is left unchanged.
                    if (sender == tbItemColorValue)
                    {
                        tbItemColorValue.Text = m_ItemColor.ToString();
                    }
                    else if (sender == tbCategoryColorValue)
                    {
                        tbCategoryColorValue.Text = m_CategoryColor.ToString();
                    }
                    else if (sender == tbTextColorValue)
                    {
                        tbTextColorValue.Text = m_TextColor.ToString();
                    }
                    else if (sender == tbBackColorValue)
                    {
                        tbBackColorValue.Text = m_BackgroundColor.ToString();
                    }
                    
                }
            }
        }

        /// <summary>
        /// Copies each working value that differs from m_SettingsData into it. Doubles are compared
        /// exactly, and colors are compared as their "#AARRGGBB" strings.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Set by any single difference. It decides whether the settings are serialized and
                // which DialogResult is returned.
                bool bChanged = false;

                if (m_SettingsData.PaletteItemOpacity != m_dItemOpacity)
                {
                    m_SettingsData.PaletteItemOpacity = m_dItemOpacity;
                    bChanged = true;
                }
                if (m_SettingsData.PaletteCategoryOpacity != m_dCategoryOpacity)
                {
                    m_SettingsData.PaletteCategoryOpacity = m_dCategoryOpacity;
                    bChanged = true;
                }
                if (m_SettingsData.PaletteTitleBarOpacity != m_dTitleBarOpacity)
                {
                    m_SettingsData.PaletteTitleBarOpacity = m_dTitleBarOpacity;
                    bChanged = true;
                }
                if (m_SettingsData.Opacity != m_dOpacity)
                {
                    m_SettingsData.Opacity = m_dOpacity;
                    bChanged = true;
                }
                // A stored name such as "Red" differs from "#FFFF0000" as a string. It therefore
                // counts as a change and is rewritten in hex form even though the color is the
                // same.
                if (m_SettingsData.BkgColor != m_BackgroundColor.ToString())
                {
                    m_SettingsData.BkgColor = m_BackgroundColor.ToString();
                    bChanged = true;
                }
                if (m_SettingsData.TextColor != m_TextColor.ToString())
                {
                    m_SettingsData.TextColor = m_TextColor.ToString();
                    bChanged = true;
                }
                if (m_SettingsData.PaletteItemBkgColor != m_ItemColor.ToString())
                {
                    m_SettingsData.PaletteItemBkgColor = m_ItemColor.ToString();
                    bChanged = true;
                }
                if (m_SettingsData.PaletteCategoryBkgColor != m_CategoryColor.ToString())
                {
                    m_SettingsData.PaletteCategoryBkgColor = m_CategoryColor.ToString();
                    bChanged = true;
                }
                if (m_SettingsData.PaletteItemWidth != m_dItemWidth)
                {
                    m_SettingsData.PaletteItemWidth = m_dItemWidth;
                    bChanged = true;
                }
                if (m_SettingsData.PaletteItemHeight != m_dItemHeight)
                {
                    m_SettingsData.PaletteItemHeight = m_dItemHeight;
                    bChanged = true;
                }
                if (m_SettingsData.PaletteCategoryWidth != m_dCategoryWidth)
                {
                    m_SettingsData.PaletteCategoryWidth = m_dCategoryWidth;
                    bChanged = true;
                }
                if (m_SettingsData.PaletteCategoryHeight != m_dCategoryHeight)
                {
                    m_SettingsData.PaletteCategoryHeight = m_dCategoryHeight;
                    bChanged = true;
                }
                if (m_SettingsData.PaletteItemColumns != m_nNoColumns)
                {
                    m_SettingsData.PaletteItemColumns = m_nNoColumns;
                    bChanged = true;
                }

                // Writes to m_strXmlPath only when at least one value changed, and reports true
                // only in that case. If Serialize throws, the catch swallows it and the window
                // stays open, with m_SettingsData already updated in memory.
                if (bChanged)
                {
                    m_SettingsData.Serialize(m_strXmlPath);
                    DialogResult = true;
                }
                else
                {
                    DialogResult = false;
                }
                // Setting DialogResult has already closed a modal dialog by this point.
                Close();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Changes in the working fields are simply dropped, because only btnOk_Click copies them
        /// into m_SettingsData.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DialogResult = false;
                Close();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Escape is handled on key release and behaves like Cancel. Any other key is ignored here.
        /// </summary>
        private void wSettings_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                try
                {
                    DialogResult = false;
                    Close();
                }
                catch (Exception ex) { }
            }
        }
    }
}
