/*
 * A WPF user control that shows one palette entry: the item's image and description, a bitmap
 * cross-fade slideshow while the pointer is over it, a delayed description tooltip, and a
 * favorites icon. A click outside the favorites icon hands the item's command to the parent
 * palette window. When the window reports ItemEditing, the same mouse events drag the item with a
 * render transform and report each stage through MoveItemChanged, while a shake animation and a
 * hide button mark it as removable. The System.Timers timers fire off the UI thread, so their
 * handlers go through Dispatcher.Invoke before touching elements. The slideshow is coordinated
 * through the shared fields m_nBitmapIndex, m_bAnimated, m_bAnimationPaused and m_bRect1FadeOut.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Advance.AdvSettings;
using Animation = System.Windows.Media.Animation;
using System.Threading;
using System.Windows.Threading;
using Advance.Addin;
using System.Windows.Input;
using Mouse = System.Windows.Input.Mouse;
using Timer = System.Timers.Timer;
using ElapsedEventHandler = System.Timers.ElapsedEventHandler;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;

namespace Advance.AdvPalette
{
    /// <summary>
    /// Interaction logic for PaletteListItemCtrl.xaml
    /// </summary>
    public partial class PaletteListItemCtrl : UserControl, IDisposable
    {
        #region Members

        /// <summary>
        /// Fade-out step that takes opacity to 0 over m_nAnimationTime milliseconds. The constant
        /// is declared below, which is allowed because it is a compile-time value. Grid_MouseEnter
        /// replaces both fade objects on each hover, and animFadeOut_Completed sets them to null
        /// once the slideshow stops.
        /// </summary>
        private Animation.DoubleAnimation m_animFadeOut = new Animation.DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, m_nAnimationTime)));
        private Animation.DoubleAnimation m_animFadeIn = new Animation.DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, m_nAnimationTime)));
        /// <summary>
        /// 800 ms per cross-fade step. After a full cycle through the bitmaps, the slideshow waits
        /// 2500 ms before the next cycle starts.
        /// </summary>
        private const int m_nAnimationTime = 800;
        private const int m_nAnimationFinishedDelay = 2500;
        private PaletteItem m_PaletteItem = null;
        private PaletteWindow m_PaletteWindow = null;
        private Animation.DoubleAnimation m_animShake = null;
        /// <summary>
        /// Index into m_arrBitmaps. For a state button it is the current state. During the
        /// slideshow it points at the next bitmap to show, not the one on screen.
        /// </summary>
        private int m_nBitmapIndex = 0;
        /// <summary>
        /// Tells which of the two stacked rectangles fades out on the next step. The rectangles
        /// take turns, so one fades in while the other fades out.
        /// </summary>
        private bool m_bRect1FadeOut = true;
        /// <summary>
        /// Bitmaps loaded once in the constructor, one per entry in PaletteItem.Images and in the
        /// same order.
        /// </summary>
        private ArrayList m_arrBitmaps = new ArrayList();
        /// <summary>
        /// True only while a hover slideshow runs. Clearing it makes the next fade completion
        /// restore a still image instead of starting another step.
        /// </summary>
        private bool m_bAnimated = false;
        /// <summary>
        /// Tooltip timer. Its first elapse opens the description tooltip and its second elapse
        /// closes it.
        /// </summary>
        private Timer m_Timer = null;
        /// <summary>
        /// Set at the end of each slideshow cycle so that fade completions do nothing until
        /// m_TimerAnimationFinished clears it.
        /// </summary>
        private bool m_bAnimationPaused = false;
        private Timer m_TimerAnimationFinished = null;
        /// <summary>
        /// Long right-press timer, created on the first right press and reused after that.
        /// </summary>
        private Timer m_TimerRightMouseDown = null;
        /// <summary>
        /// Stored and exposed only through ListItemType; nothing in this control reads it.
        /// </summary>
        private ItemType m_ItemType = ItemType.Add;
        private ToolTip m_Tooltip = null;
        private ToolTip m_FavoritesTooltip = null;

        #endregion Members

        #region Class constructor/destructor

        /// <summary>
        /// Constructor. Initializes the class data.
        /// </summary>
        /// <param name="pi">Palette item</param>
        /// <param name="paletteWindow">Parent window</param>
        public PaletteListItemCtrl(PaletteItem pi, PaletteWindow paletteWindow)
        {
            // Must run first, because every named element used below (rcImage, tbText,
            // spDeleteItem and the rest) is created here.
            InitializeComponent();

            try
            {
                // Both references must be set before SetSize and UpdateAccordingToDefaultSettings,
                // which read the window's settings.
                m_PaletteItem = pi;
                m_PaletteWindow = paletteWindow;

                // set current size
                SetSize();

                // Applies opacity and colours from the window's general settings.
                UpdateAccordingToDefaultSettings();

                // set proper image state
                if (pi.IsStateButton && pi.CurrentState < pi.Images.Count)
                    m_nBitmapIndex = pi.CurrentState;

                // preload all bitmaps
                for (int i = 0; i < pi.Images.Count; i++)
                    m_arrBitmaps.Add(m_PaletteWindow.BitmapUtils.GetImage(pi.Images[i], paletteWindow.PaletteData.ResourceDll, true));

                // Shows the image for the current index only if one exists. For a state button in
                // state 2 with three images, the third image is shown; in state 5 with three
                // images, the index stays 0 and the first image is shown.
                if (pi.Images.Count > m_nBitmapIndex) // if item has image associated with it
                {
                    rcImage.Width = 25;
                    rcImage.Height = 25;
                    rcImage.Margin = new Thickness(5, 0, 0, 0);
                    rcImage.Fill = new ImageBrush((BitmapImage)m_arrBitmaps[m_nBitmapIndex]);
                }
                // With no images, the text moves to the left edge and down so it is centred in the
                // empty row.
                if (pi.Images.Count == 0) // user doesn't choose image
                {
                    tbText.Margin = new Thickness(5, 10, 0, 0);
                }
                // This subscription only covers the object created by the field initializer.
                // Grid_MouseEnter subscribes each replacement object again.
                m_animFadeOut.Completed += new EventHandler(animFadeOut_Completed);

                // Created but not started here; animFadeOut_Completed starts it at the end of each
                // cycle.
                m_TimerAnimationFinished = new Timer(m_nAnimationFinishedDelay);
                m_TimerAnimationFinished.Elapsed += new ElapsedEventHandler(m_TimerAnimationFinished_Elapsed);

                // Shake used in edit mode. The X offset swings between -1 and 1 in 0.1 s,
                // reverses, and repeats until the transform that carries it is replaced.
                m_animShake = new Animation.DoubleAnimation();
                m_animShake.From = -1;
                m_animShake.To = 1;
                m_animShake.Duration = new Duration(TimeSpan.FromSeconds(0.1));
                m_animShake.RepeatBehavior = RepeatBehavior.Forever;
                m_animShake.AutoReverse = true;

                // Gives the second rectangle the same margin so the two images overlap exactly
                // during the cross-fade.
                rcImage2.Margin = rcImage.Margin;
                tbText.Text = m_PaletteItem.Description;

                // Starts unshifted with the shadow hidden.
                ResetTransform();

                // Each item gets its own hide button. It stays hidden until StartItemAnimation
                // shows it.
                HideButton hideButton = new HideButton(m_PaletteWindow, m_PaletteItem);
                spDeleteItem.Children.Clear();
                spDeleteItem.Children.Add(hideButton);
                spDeleteItem.Visibility = Visibility.Hidden;

                // The favorites icon is collapsed when the palette does not allow editing.
                if (!m_PaletteWindow.PaletteData.AllowEditing)
                    rcImageFavorites.Visibility = Visibility.Collapsed;

                // Hooks the delayed display of the favorites icon to hover.
                AddFavoritesDelayDispatcher();
            }
            catch (Exception exc)
            {
            }
        }

        #endregion Class constructor/destructor

        #region Properties

        /// <summary>
        /// Palette Item
        /// </summary>
        public PaletteItem PaletteItem { get { return m_PaletteItem; } }

        /// <summary>
        /// Plain get/set over m_ItemType, which defaults to Add.
        /// </summary>
        public ItemType ListItemType
        {
            get
            {
                return m_ItemType;
            }
            set
            {
                m_ItemType = value;
            }
        }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Public so it can be called again when settings change. ColorConverter accepts strings
        /// such as "#FF336699" or named colours, and throws FormatException on text it cannot
        /// parse.
        /// </summary>
        public void UpdateAccordingToDefaultSettings()
        {
            // Set the opacity
            rcBackground.Opacity = m_PaletteWindow.GeneralSettings.PaletteItemOpacity;

            // Set the bkg color
            SolidColorBrush scb = new SolidColorBrush();
            scb.Color = (Color)ColorConverter.ConvertFromString(m_PaletteWindow.GeneralSettings.PaletteItemBkgColor);
            rcBackground.Fill = scb;

            // Set the text color
            scb = new SolidColorBrush();
            scb.Color = (Color)ColorConverter.ConvertFromString(m_PaletteWindow.GeneralSettings.TextColor);
            tbText.Foreground = scb;
        }

        /// <summary>
        /// Method is needed to show to avoid showing the favorites tooltip at the same time as new items tooltip
        /// </summary>
        private void AddFavoritesDelayDispatcher()
        {
            // A DispatcherTimer raises Tick on the UI thread, so the handler can touch elements
            // directly. While the pointer stays over the control, Tick repeats every 0.5 s and
            // fetches the data again each time.
            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(0.5);
            timer.Tick += (e, i) =>
            {
                // The window fills in the favorites tooltip, which is passed by ref and may be
                // replaced, and the brush. Nothing is shown if either one is null or the window is
                // in editing mode.
                m_PaletteWindow.GetPaletteListItemMouseOverData(this, ref m_FavoritesTooltip, out ImageBrush favoritesBrush);
                if (favoritesBrush != null && m_FavoritesTooltip != null && !m_PaletteWindow.ItemEditing)
                {
                    // The left margin of 36 clears the 25-pixel image and its 5-pixel margin when
                    // bitmaps exist. The right margin of 28 leaves room for the favorites icon.
                    tbText.Margin = new Thickness(m_arrBitmaps.Count > 0 ? 36 : 5, 10, 28, 0);
                    rcImageFavorites.Visibility = Visibility.Visible;
                    rcImageFavorites.Fill = favoritesBrush;
                    rcImageFavorites.ToolTip = m_FavoritesTooltip;
                }
            };

            // Starting on enter and stopping on leave keeps the half-second wait tied to one
            // continuous hover.
            this.MouseEnter += (object sender, MouseEventArgs e) =>
            {
                timer.Start();
            };

            this.MouseLeave += (object sender, MouseEventArgs e) =>
            {
                // In editing mode the icon and margin are left as they are, but the timer still
                // stops.
                if (!m_PaletteWindow.ItemEditing)
                {
                    if (m_FavoritesTooltip != null)
                    {
                        m_FavoritesTooltip.IsOpen = false;
                    }
                    rcImageFavorites.Visibility = Visibility.Collapsed;
                    // Restores the text's right margin to 0 once the icon is hidden.
                    tbText.Margin = new Thickness(m_arrBitmaps.Count > 0 ? 36 : 5, 10, 0, 0);
                }
                timer.Stop();
            };
        }
        /// <summary>
        /// Lets the window replace the displayed image from outside, using the same size and margin
        /// as the constructor. m_arrBitmaps is not changed, so the next slideshow or mouse leave
        /// shows the preloaded bitmaps again.
        /// </summary>
        public void FillImageRectangle(ImageBrush imageBrush)
        {
            rcImage.Width = 25;
            rcImage.Height = 25;
            rcImage.Margin = new Thickness(5, 0, 0, 0);
            rcImage.Fill = imageBrush;
        }

        /// <summary>
        /// Mouse click on the item, starts the event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press outside the favorites icon ends the slideshow and drops the lifted look. A
            // press on the visible icon is left to the icon's own handlers.
            try
            {
                // Nothing happens in editing mode; dragging is handled by the ucPaletteItem_
                // handlers.
                if (m_PaletteWindow.ItemEditing)
                    return;

                // Check if favorites image is hit
                Point pp = new Point();
                if (rcImageFavorites != null)
                {
                    // The position is relative to the icon's top-left corner, so a negative X or Y
                    // means the pointer is left of or above the icon.
                    pp = e.GetPosition(rcImageFavorites);
                }
                if (rcImageFavorites == null || rcImageFavorites.Visibility == Visibility.Hidden || rcImageFavorites.Visibility == Visibility.Collapsed || pp.X < 0 || pp.Y < 0)
                { // if not just reset the animation
                    // With the flag cleared, the next fade completion shows the bitmap at
                    // m_nBitmapIndex and stops.
                    m_bAnimated = false;
                    ResetTransform();
                }
            }
            catch (Exception exc)
            {
            }
        }

        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (m_PaletteWindow.ItemEditing)
                    return;

                // Check if favorites image is hit
                Point pp = new Point();
                if (rcImageFavorites != null)
                {
                    pp = e.GetPosition(rcImageFavorites);
                }
                if (rcImageFavorites == null || rcImageFavorites.Visibility == Visibility.Hidden || rcImageFavorites.Visibility == Visibility.Collapsed || pp.X < 0 || pp.Y < 0)
                { // if not just reset the animation
                    // Lifts the item again as click feedback, since the press removed the lift.
                    BeginTransform();

                    if (m_PaletteItem.IsStateButton) // need to change the communication
                    {
                        // State buttons with more than one image step to the next state and wrap
                        // around. With three images, index 2 becomes (2+1)%3 = 0. The new state is
                        // written back to PaletteItem.CurrentState so a rebuilt control starts in
                        // it.
                        if (m_PaletteItem.Images.Count > 1)
                        {
                            m_nBitmapIndex = (m_nBitmapIndex + 1) % (m_PaletteItem.Images.Count);
                            m_PaletteItem.CurrentState = m_nBitmapIndex;
                            rcImage.Fill = new ImageBrush(m_PaletteWindow.BitmapUtils.GetImage(m_PaletteItem.Images[m_nBitmapIndex], m_PaletteWindow.PaletteData.ResourceDll, true));
                        }
                    }
                    // The command is sent on every click outside the icon, whether or not the item
                    // is a state button.
                    m_PaletteWindow.IssueRevitCommand(m_PaletteItem.Command, m_PaletteItem.NoInputElements);
                }
            }
            catch (Exception exc)
            {
            }
        }

        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // Tells the window which item the pointer is over before any local effects start.
                m_PaletteWindow.PaletteItem_MouseEnter(this.m_PaletteItem);

                e.Handled = true;
                // start animation
                m_Timer = new Timer(m_PaletteWindow.GeneralSettings.ToolTipInitialDelay);
                m_Timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
                m_Timer.Start();

                BeginTransform();
                // begin cool animation
                if (!m_PaletteItem.IsStateButton && m_arrBitmaps.Count > 1) // other items have at least one bitmap
                {
                    // With three bitmaps, rcImage shows bitmap 0 fully opaque and rcImage2 gets
                    // bitmap 1 at opacity 0, and the index becomes 2 as the next to show. With two
                    // bitmaps, 2 % 2 gives 0.
                    m_bAnimated = true;
                    m_nBitmapIndex = 0;
                    rcImage.Opacity = 1;
                    rcImage.Fill = new ImageBrush((BitmapImage)m_arrBitmaps[m_nBitmapIndex]);
                    rcImage2.Opacity = 0;
                    rcImage2.Fill = new ImageBrush((BitmapImage)m_arrBitmaps[m_nBitmapIndex + 1]);
                    m_nBitmapIndex = 2 % m_arrBitmaps.Count;

                    // New animation objects for each hover. They replace any that
                    // animFadeOut_Completed set to null, and need the completion handler attached
                    // again.
                    m_animFadeOut = new Animation.DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, m_nAnimationTime)));
                    m_animFadeIn = new Animation.DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, m_nAnimationTime)));
                    m_animFadeOut.Completed += new EventHandler(animFadeOut_Completed);

                    // The text fades out with the first image. Image.OpacityProperty is the
                    // inherited UIElement.OpacityProperty, so it works on the rectangle and the
                    // TextBlock alike.
                    rcImage.BeginAnimation(Image.OpacityProperty, m_animFadeOut);
                    tbText.BeginAnimation(Image.OpacityProperty, m_animFadeOut);
                    // rcImage is fading out now, so the next step puts the new bitmap on rcImage
                    // and fades it back in.
                    m_bRect1FadeOut = true;
                    rcImage2.BeginAnimation(Image.OpacityProperty, m_animFadeIn);
                }
            }
            catch (Exception exc)
            {
            }
        }

        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                e.Handled = true;

                // Stops the slideshow at its next fade completion.
                m_bAnimated = false;

                if (m_Tooltip != null)
                {
                    m_Tooltip.IsOpen = false;
                    m_Tooltip = null;
                }
                if (m_FavoritesTooltip != null)
                {
                    m_FavoritesTooltip.IsOpen = false;
                    m_FavoritesTooltip = null;
                }
                // Detaches the handler and stops the timer before dropping the reference, so the
                // tooltip cycle ends.
                if (m_Timer != null)
                {
                    m_Timer.Elapsed -= new ElapsedEventHandler(Timer_Elapsed);
                    m_Timer.Stop();
                    m_Timer = null;
                }
                ResetTransform();

                // Passing null removes the running opacity animations. Without that, the animated
                // values would hide the local opacities set next, and the text would stay faded.
                if (m_arrBitmaps.Count > 0)
                {
                    rcImage.BeginAnimation(Image.OpacityProperty, null);
                    tbText.BeginAnimation(Image.OpacityProperty, null);
                    rcImage2.BeginAnimation(Image.OpacityProperty, null);

                    rcImage.Opacity = 1;
                    rcImage2.Opacity = 0;
                    // Shows the bitmap at m_nBitmapIndex, which after a slideshow is the
                    // next-to-show index. Leaving with three bitmaps while the index is 2 leaves
                    // bitmap 2 on screen.
                    rcImage.Fill = new ImageBrush((BitmapImage)m_arrBitmaps[m_nBitmapIndex]);
                }
            }
            catch (Exception exc)
            {
            }
        }

        /// <summary>
        /// Sets a state from outside. It ignores non-state items, items with one image, and states
        /// at or beyond the bitmap count. It does not write PaletteItem.CurrentState.
        /// </summary>
        public void SetItemState(int nState)
        {
            try
            {
                if (m_PaletteItem.IsStateButton && m_arrBitmaps.Count > 1 && m_arrBitmaps.Count > nState)
                {
                    m_nBitmapIndex = nState;
                    rcImage.Fill = new ImageBrush(m_PaletteWindow.BitmapUtils.GetImage(m_PaletteItem.Images[m_nBitmapIndex], m_PaletteWindow.PaletteData.ResourceDll, true));
                }
            }
            catch (Exception exc)
            {
            }
        }
        #endregion Public methods

        #region Private methods
        /// <summary>
        /// This method sets the item to the desired size.
        /// </summary>
        private void SetSize()
        {
            try
            {
                // Width comes from settings and the height is fixed at 35. SetItemWidth can change
                // the width later.
                this.Width = m_PaletteWindow.GeneralSettings.PaletteItemWidth;
                this.Height = 35;
            }
            catch (Exception exc)
            {
            }
        }

        /// <summary>
        /// External method for changing the width of the element 
        /// </summary>
        /// <param name="dWidth">Width that should be set</param>
        public void SetItemWidth(double dWidth)
        {
            try
            {
                this.Width = dWidth;
            }
            catch (Exception exc)
            {
            }
        }

        /// <summary>
        /// This method transforms the grid x,y to -3,-3 to accentuate the transition
        /// </summary>
        private void BeginTransform()
        {
            // Each element gets its own transform instance, moved 3 pixels up and left. Together
            // with the shadow this makes the item look lifted.
            TranslateTransform tt1 = new TranslateTransform(-3, -3);
            TranslateTransform tt2 = new TranslateTransform(-3, -3);
            TranslateTransform tt3 = new TranslateTransform(-3, -3);
            TranslateTransform tt4 = new TranslateTransform(-3, -3);
            rcImage.RenderTransform = tt1;
            rcImage2.RenderTransform = tt2;
            tbText.RenderTransform = tt3;
            rcBackground.RenderTransform = tt4;
            borderShadow.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// This method resets the transform made in previous method, brings the grid back to x,y 0,0
        /// that way the grid return to normal
        /// </summary>
        private void ResetTransform()
        {
            // Puts all four elements back at offset 0,0 and hides the shadow, which undoes
            // BeginTransform.
            TranslateTransform tt1 = new TranslateTransform(0, 0);
            TranslateTransform tt2 = new TranslateTransform(0, 0);
            TranslateTransform tt3 = new TranslateTransform(0, 0);
            TranslateTransform tt4 = new TranslateTransform(0, 0);
            rcImage.RenderTransform = tt1;
            rcImage2.RenderTransform = tt2;
            tbText.RenderTransform = tt3;
            rcBackground.RenderTransform = tt4;
            borderShadow.Visibility = Visibility.Hidden;
        }
        #endregion Private methods

        #region Event/Callback methods

        private void rcImageFavorites_MouseEnter(object sender, MouseEventArgs e)
        {
            if (m_PaletteWindow.ItemEditing)
                return;

            // Hides the description tooltip while the pointer is over the favorites icon so the
            // two tooltips do not overlap. Visibility is used instead of IsOpen so the tooltip
            // object is kept; MouseLeave shows it again.
            if (m_Tooltip != null)
            {
                m_Tooltip.Visibility = Visibility.Hidden;
            }
        }

        private void rcImageFavorites_MouseLeave(object sender, MouseEventArgs e)
        {
            if (m_PaletteWindow.ItemEditing)
                return;

            if (m_Tooltip != null)
            {
                m_Tooltip.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Closes the current favorites tooltip and has the window update the item's favorites
        /// state. Then it fetches the icon and tooltip again so they match the new state.
        /// </summary>
        private void rcImageFavorites_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (m_PaletteWindow.ItemEditing)
                return;

            m_FavoritesTooltip.IsOpen = false;

            // Item was in favorites, but is added to palette, now is below, reset item in favorites
            m_PaletteWindow.OnPaletteListItem_ImageClick(this);

            // and set new image and tooltip
            m_PaletteWindow.GetPaletteListItemMouseOverData(this, ref m_FavoritesTooltip, out ImageBrush favoritesBrush);
            if (favoritesBrush != null && m_FavoritesTooltip != null)
            {
                rcImageFavorites.Fill = favoritesBrush;
                rcImageFavorites.ToolTip = m_FavoritesTooltip;
            }
        }

        /// <summary>
        /// Reopens whichever favorites tooltip the ref call in the press handler left in the field.
        /// </summary>
        private void rcImageFavorites_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (m_PaletteWindow.ItemEditing)
                return;

            m_FavoritesTooltip.IsOpen = true;
        }

        /// <summary>
        /// When the favorites tooltip is about to open, the description tooltip is closed.
        /// </summary>
        private void rcImageFavorites_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            if (m_PaletteWindow.ItemEditing)
                return;

            if (m_Tooltip != null)
            {
                m_Tooltip.IsOpen = false;
            }
        }

        /// <summary>
        /// External method to trigger the animation of remove button
        /// </summary>
        public void StartItemAnimation()
        {
            // Edit-mode look: collapses the favorites icon, shows the hide button and shakes the
            // whole grid sideways. A new transform on each call starts the shake fresh.
            try 
            {
                rcImageFavorites.Visibility = Visibility.Collapsed;
                spDeleteItem.Visibility = Visibility.Visible;

                TranslateTransform tt = new TranslateTransform();
                MainGrid.RenderTransform = tt;

                // preloaded animation
                tt.BeginAnimation(TranslateTransform.XProperty, m_animShake);
            }
            catch (Exception exc)
            {

            }
        }
   
        /// <summary>
        /// External method to stop the animation of remove button
        /// </summary>
        public void StopItemAnimation()
        {
            try 
            {
                // Replacing the transform drops the shake, because the shake runs on the old
                // transform instance. Stopping the long-press timer keeps a held right button from
                // triggering again.
                MainGrid.RenderTransform = new TranslateTransform(0, 0);
                spDeleteItem.Visibility = Visibility.Hidden;

                if (m_TimerRightMouseDown != null)
                    m_TimerRightMouseDown.Stop();
            }
            catch (Exception exc)
            {

            }
        }

        /// <summary>
        /// This event fires when the animation finishes. It needs a few different actions.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void animFadeOut_Completed(object sender, EventArgs e)
        {
            // Runs whenever a fade-out object finishes. Every slideshow step ends with one, so
            // this handler drives the sequence. It is also called directly from
            // m_TimerAnimationFinished_Elapsed to resume after a pause.
            try
            {
                // The slideshow was stopped by a leave or a press, so a still image is restored.
                // The fade objects are dropped and the next hover recreates them.
                if (!m_bAnimated)
                {
                    rcImage.Fill = new ImageBrush((BitmapImage)m_arrBitmaps[m_nBitmapIndex]);
                    rcImage.Opacity = 1;
                    rcImage2.Opacity = 0;
                    m_animFadeIn = null;
                    m_animFadeOut = null;
                    return;
                }

                // While paused at the end of a cycle, fade completions are ignored until the pause
                // timer fires.
                if (m_bAnimationPaused)
                    return;

                // The index already points at the next bitmap to show. Grid_MouseEnter sets it to
                // 2 (0 when there are only two) after loading bitmaps 0 and 1, so with three
                // bitmaps this shows bitmap 2, then
                // wraps to 0 and pauses.
                if (m_nBitmapIndex < m_arrBitmaps.Count)
                {
                    // The rectangles take turns. The one that just faded out receives the new
                    // bitmap and fades in over the other. SnapshotAndReplace starts each animation
                    // from the current animated value. Because tbText gets the fade-out on every
                    // step, the text stays hidden for the whole slideshow.
                    if (m_bRect1FadeOut)
                    {
                        rcImage.Fill = new ImageBrush((BitmapImage)m_arrBitmaps[m_nBitmapIndex]);
                        rcImage.BeginAnimation(Image.OpacityProperty, m_animFadeIn, HandoffBehavior.SnapshotAndReplace);
                        rcImage2.BeginAnimation(Image.OpacityProperty, m_animFadeOut, HandoffBehavior.SnapshotAndReplace);
                        tbText.BeginAnimation(Image.OpacityProperty, m_animFadeOut, HandoffBehavior.SnapshotAndReplace);
                        m_bRect1FadeOut = false;
                    }
                    else
                    {
                        rcImage2.Fill = new ImageBrush((BitmapImage)m_arrBitmaps[m_nBitmapIndex]);
                        rcImage2.BeginAnimation(Image.OpacityProperty, m_animFadeIn, HandoffBehavior.SnapshotAndReplace);
                        rcImage.BeginAnimation(Image.OpacityProperty, m_animFadeOut, HandoffBehavior.SnapshotAndReplace);
                        tbText.BeginAnimation(Image.OpacityProperty, m_animFadeOut, HandoffBehavior.SnapshotAndReplace);
                        m_bRect1FadeOut = true;
                    }
                    m_nBitmapIndex++;

                    // Once the last bitmap has been shown, the index wraps to 0 and the slideshow
                    // waits 2500 ms. With two bitmaps, the steps show 0 and then 1 before the
                    // pause.
                    if (m_nBitmapIndex == m_arrBitmaps.Count)
                    {
                        m_nBitmapIndex = 0;
                        m_bAnimationPaused = true;
                        m_TimerAnimationFinished.Start();
                    }
                }
            }
            catch (Exception exc)
            {
            }

        }

        /// <summary>
        /// Runs on a thread-pool thread. Invoke blocks until the UI thread has run the delegate.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                this.Dispatcher.Invoke(
                    DispatcherPriority.Normal,
                    new Action(
                        delegate ()
                        {
                            // First elapse, after ToolTipInitialDelay: opens the tooltip and
                            // switches the interval to ToolTipShowDuration. Second elapse: closes
                            // it and stops the timer. The m_Timer null checks cover a mouse leave
                            // that clears the field before this runs.
                            if (m_Tooltip == null)
                            {
                                m_Tooltip = new ToolTip();
                                m_Tooltip.Content = m_PaletteItem.Description;
                                m_Tooltip.IsOpen = true;
                                if (m_Timer != null)
                                    m_Timer.Interval = m_PaletteWindow.GeneralSettings.ToolTipShowDuration;
                            }
                            else
                            {
                                m_Tooltip.IsOpen = false;
                                m_Tooltip = null;
                                if (m_Timer != null)
                                    m_Timer.Stop();
                            }
                        }
                    )
                );
            }
            catch (Exception exc)
            {
            }
        }

        private void m_TimerRightMouseDown_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping first makes a held right press fire once per press.
            if (m_TimerRightMouseDown != null)
                m_TimerRightMouseDown.Stop();

            this.Dispatcher.Invoke(
                DispatcherPriority.Normal,
                new Action(
                    delegate ()
                    {
                        // After 1100 ms of holding the right button, the window's item animation
                        // is started, with the timer and its elapsed args passed on.
                        m_PaletteWindow.StartPaletteItemAnimation(sender, e);
                    }
                )
            );
        }

        private void m_TimerAnimationFinished_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Unpause it
            m_bAnimationPaused = false;
            // Stopped so the pause timer fires once per cycle. The direct call then resumes the
            // slideshow on the UI thread. If the pointer left meanwhile, m_bAnimated is false and
            // the handler shows a still image instead.
            m_TimerAnimationFinished.Stop();

            this.Dispatcher.Invoke(
               DispatcherPriority.Normal,
               new Action(
                   delegate ()
                   {
                       animFadeOut_Completed(sender, e);
                   }
               )
           );
        }

        private void ucPaletteItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // check if mouse is on the remove button
            Point mouseRemoveButton = Mouse.GetPosition(spDeleteItem);
            // Presses inside the hide button's bounds are ignored so the button handles its own
            // click.
            if (mouseRemoveButton.X >= 0 && mouseRemoveButton.Y >= 0 && mouseRemoveButton.X < spDeleteItem.ActualWidth && mouseRemoveButton.Y < spDeleteItem.ActualHeight)
                return;

            if (m_PaletteWindow.ItemEditing)
            {
                // Stops the shake and captures the mouse so move events keep arriving even when
                // the pointer leaves the control.
                StopItemAnimation();
                Mouse.Capture(this);
                // The drag setup runs once per press-and-release cycle. It records the start point
                // and the pointer offset inside MainGrid, then reports the drag start to the
                // window.
                if (FirstClick)
                {
                    Point start = this.TransformToAncestor(this).Transform(new Point(0, 0));
                    StartX = start.X;
                    StartY = start.Y;
                    FirstClick = false;
                    m_PaletteWindow.DuringDragMoveItem = false;
                    Point relative = Mouse.GetPosition(MainGrid);
                    RelativeX = relative.X;
                    RelativeY = relative.Y;
                    // As called from this control, the two flags mark drag start (false, true),
                    // each move (false, false) and drag end (true, false).
                    m_PaletteWindow.MoveItemChanged(this, false, true);
                }
            }
        }

        /// <summary>
        /// Re-armed by ucPaletteItem_MouseLeftButtonUp after each drag.
        /// </summary>
        bool FirstClick = true;

        private void ucPaletteItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // check if mouse is on the remove button
            Point mouseRemoveButton = Mouse.GetPosition(spDeleteItem);
            if (mouseRemoveButton.X >= 0 && mouseRemoveButton.Y >= 0 && mouseRemoveButton.X < spDeleteItem.ActualWidth && mouseRemoveButton.Y < spDeleteItem.ActualHeight)
                return;

            if (m_PaletteWindow.ItemEditing)
            {
                // Ending a press in edit mode restores the hide button and shake, reports the drag
                // end, and re-arms the drag setup.
                spDeleteItem.Visibility = Visibility.Visible; // @@ Restore to Former State

                StartItemAnimation();

                m_PaletteWindow.MoveItemChanged(this, true, false);
                FirstClick = true;

                // Capture is released here only if the window marked a drag in progress; the final
                // line below releases it in every case.
                if (m_PaletteWindow.DuringDragMoveItem)
                {
                    ReleaseMouseCapture();
                    m_PaletteWindow.DuringDragMoveItem = false;
                    e.Handled = true;
                }
            }
            Mouse.Capture(null);
        }

        private void ucPaletteItem_MouseMove(object sender, MouseEventArgs e)
        {
            // check if mouse is on the remove button
            Point mouseRemoveButton = Mouse.GetPosition(spDeleteItem);
            if (mouseRemoveButton.X >= 0 && mouseRemoveButton.Y >= 0 && mouseRemoveButton.X < spDeleteItem.ActualWidth && mouseRemoveButton.Y < spDeleteItem.ActualHeight)
                return;

            // The item moves only in edit mode while the left button is held.
            if (m_PaletteWindow.ItemEditing && e.LeftButton == MouseButtonState.Pressed)
            {
                e.Handled = true;
                Point mouseRel = Mouse.GetPosition(this);
                TranslateTransform tt = new TranslateTransform();
                // Offset is the pointer position minus the start point and the grab offset. The
                // pointer at (50, 20), with start (0, 0) and grab offset (10, 5), gives a
                // translation of (40, 15).
                tt.X = mouseRel.X - StartX - RelativeX;
                tt.Y = mouseRel.Y - StartY - RelativeY;
                MainGrid.RenderTransform = tt;
                Mouse.Capture(this);
                m_PaletteWindow.MoveItemChanged(this, false, false);
            }
        }

        // Help variables
        double StartX = 0;
        /// <summary>
        /// Filled in on the first press of a drag and read by ucPaletteItem_MouseMove.
        /// </summary>
        double StartY = 0;
        double RelativeX = 0;
        double RelativeY = 0;

        /// <summary>
        /// Releasing capture, including the Mouse.Capture(null) in the button-up handler, raises
        /// this event. The end-of-drag steps here can therefore follow those already run on
        /// button-up, and also cover capture lost without a button-up.
        /// </summary>
        private void ucPaletteItem_LostMouseCapture(object sender, MouseEventArgs e)
        {
            if (m_PaletteWindow.ItemEditing)
            {
                spDeleteItem.Visibility = Visibility.Visible; // @@ Restore to Former State

                StartItemAnimation();
                m_PaletteWindow.MoveItemChanged(this, true, false);

                if (m_PaletteWindow.DuringDragMoveItem)
                {
                    m_PaletteWindow.DuringDragMoveItem = false;
                }

                e.Handled = true;
            }
        }

        private void ucPaletteItem_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the right button before 1100 ms cancels the long-press action.
            if (m_TimerRightMouseDown != null)
                m_TimerRightMouseDown.Stop();
        }

        private void ucPaletteItem_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!m_PaletteWindow.ItemEditing)
            {
                // The timer is created once and reused. Start on a stopped timer begins a fresh
                // 1100 ms count.
                if (m_TimerRightMouseDown == null)
                {
                    m_TimerRightMouseDown = new Timer(1100);
                    m_TimerRightMouseDown.Elapsed += m_TimerRightMouseDown_Elapsed;
                }

                m_TimerRightMouseDown.Start();
            }
        }
        #endregion Event/Callback methods

        #region Overrides
        #endregion Overrides

        #region IDispose interface related code
        /// <summary>
        /// Disposes only the three System.Timers timers. The DispatcherTimer and the animations are
        /// left alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_Timer != null)
                    m_Timer.Dispose();
                if (m_TimerRightMouseDown != null)
                    m_TimerRightMouseDown.Dispose();
                if (m_TimerAnimationFinished != null)
                    m_TimerAnimationFinished.Dispose();
            }
        }

        /// <summary>
        /// Public entry point that calls Dispose(true).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Explicit values 1 to 3. m_ItemType starts as Add.
        /// </summary>
        public enum ItemType
        {
            Remove = 1, Add = 2, InFavorites = 3
        }
    }
}
