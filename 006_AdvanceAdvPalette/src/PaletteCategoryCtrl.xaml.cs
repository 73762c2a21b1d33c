/*
 * Draws one palette category as a clickable tile and drives its two modes. Normally a left click
 * makes the category current and switches the tile to its active image. Hovering opens a timed
 * tooltip with the category name, and holding the right button for 1.1 seconds asks the window to
 * start category animation. While the window reports CategoryEditing, the tile rocks back and
 * forth and shows a delete button unless it is the favorites category. In that mode it also
 * follows the mouse during a drag, reporting the start, each move and the release through
 * MoveItemChanged. Both timers raise Elapsed off the UI thread, so their handlers go through
 * Dispatcher.Invoke.
 */
namespace Advance.AdvPalette
{
    using System;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;

    public partial class PaletteCategoryCtrl : UserControl, IDisposable
    {
        #region Member Variables

        /// <summary>
        /// Supplies settings, palette data and image loading, and receives selection and move
        /// notices; it must be stored before UpdateAccordingToDefaultSettings runs.
        /// </summary>
        private PaletteWindow m_PaletteWindow = null;
        private PaletteCategory m_PaletteCategory = null;
        /// <summary>
        /// Selects which image rcImage shows; Activate and the constructor keep the flag and the
        /// image in step.
        /// </summary>
        private bool m_bIsActive = false;
        /// <summary>
        /// Tooltip timer, created anew on each mouse enter and dropped on mouse leave.
        /// </summary>
        private Timer m_Timer = null;
        private ToolTip m_Tooltip = null;
        private DoubleAnimation m_animShake = null;
        /// <summary>
        /// Built once in the constructor and swapped into rcImage.Fill by Activate and
        /// HighlightControl.
        /// </summary>
        private ImageBrush m_ImageActive = null;
        private ImageBrush m_ImageInactive = null;
        private ImageBrush m_ImageForbiden = null;
        #endregion


        /// <summary>
        /// Category and PaletteCategory expose the same field; only this one can replace it, and
        /// replacing it does not reload the images or the background.
        /// </summary>
        public PaletteCategory Category
        {
            get { return m_PaletteCategory; }
            set { m_PaletteCategory = value; }
        }
        #region Constructor..
        public PaletteCategoryCtrl(PaletteCategory pc, PaletteWindow pw)
        {
            InitializeComponent();

            // Any exception ends setup silently, so fields assigned after the failing step, such
            // as the image brushes, remain null.
            try
            {
                // Both references must be set before UpdateAccordingToDefaultSettings, which reads
                // the window's settings and the category's background image.
                m_PaletteWindow = pw;
                m_PaletteCategory = pc;

                m_DeleteButton = new HideButton(m_PaletteWindow, pc);
                spDeleteItem.Children.Clear();
                spDeleteItem.Children.Add(m_DeleteButton);
                // The delete button stays hidden until StartItemAnimation or a release in editing
                // mode shows it.
                spDeleteItem.Visibility = Visibility.Hidden;


                // Drives the grid's rotation angle between -1 and 1 degrees; with AutoReverse each
                // swing out and back takes 0.4 seconds and repeats until StopItemAnimation
                // replaces the transform.
                m_animShake = new DoubleAnimation();
                m_animShake.From = -1;
                m_animShake.To = 1;
                m_animShake.Duration = new Duration(TimeSpan.FromSeconds(0.2));
                m_animShake.RepeatBehavior = RepeatBehavior.Forever;
                m_animShake.AutoReverse = true;

                UpdateAccordingToDefaultSettings();

                // The flag passed to GetImage is true for every display style except PickList.
                bool bRaw = true;
                if (m_PaletteWindow.PaletteData.PaletteDisplayStyle == (int)PaletteDisplayStyle.PickList)
                {
                    bRaw = false;
                }

                m_ImageActive = new ImageBrush(m_PaletteWindow.BitmapUtils.GetImage(m_PaletteCategory.Image, m_PaletteWindow.PaletteData.ResourceDll, bRaw));
                m_ImageInactive = new ImageBrush(m_PaletteWindow.BitmapUtils.GetImage(m_PaletteCategory.ImageInactive, m_PaletteWindow.PaletteData.ResourceDll, bRaw));
                m_ImageForbiden = new ImageBrush(BitmapUtils.GetImageFromAppResources("Forbiden.png"));

                // Forcing IsActive to true first makes Activate(false) see a change and assign the
                // inactive image; from the field's false default, Activate(false) would return
                // without setting rcImage.Fill.
                IsActive = true;
                Activate(false);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Hands the delete button the current category and lets it refresh its own state after the
        /// category's items change.
        /// </summary>
        public void ItemsChanged()
        {
            m_DeleteButton.PaletteCategory = this.PaletteCategory;
            m_DeleteButton.UpdateMinimizeButton();
        }
        public void StartItemAnimation()
        {

            try
            {
                // Id is a string and FavoritesCategoryId an int, so they are compared as text: a
                // favorites id of 3 hides the button only for Id "3", and the default -1 only for
                // Id "-1".
                if (PaletteCategory.Id != m_PaletteWindow.PaletteData.FavoritesCategoryId.ToString())
                {
                    spDeleteItem.Visibility = Visibility.Visible;
                }

                // The rotation centre comes from the grid's laid-out size; before layout
                // ActualWidth and ActualHeight are 0 and the tile rocks around its top-left
                // corner.
                RotateTransform rt = new RotateTransform();
                rt.CenterX = mainGrid.ActualWidth / 2;
                rt.CenterY = mainGrid.ActualHeight / 2;
                mainGrid.RenderTransform = rt;
                rt.BeginAnimation(RotateTransform.AngleProperty, m_animShake);
            }
            catch (Exception)
            {
            }
        }

        public void StopItemAnimation()
        {
            try
            {
                // Swapping in an identity translation drops the rotating transform, which ends the
                // visible shake as well as any drag offset.
                mainGrid.RenderTransform = new TranslateTransform(0, 0);
                spDeleteItem.Visibility = Visibility.Hidden;
                // Also abandons a pending right-button hold.
                if (m_TimerRightMouseDown != null)
                {
                    m_TimerRightMouseDown.Stop();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reapplies size, opacities, background image and colour from the window's current
        /// settings and clears any highlight; the constructor runs it too.
        /// </summary>
        public void UpdateAccordingToDefaultSettings()
        {
            SetSize();
            rcBackgroundImage.Opacity = m_PaletteWindow.GeneralSettings.PaletteCategoryOpacity;
            if (!string.IsNullOrEmpty(m_PaletteCategory.BkgImage))
            {
                BitmapImage bi = null;
                // PickList palettes take background images from PreviewResourceDll, other styles
                // from ResourceDll.
                if (m_PaletteWindow.PaletteData.PaletteDisplayStyle == (int)PaletteDisplayStyle.PickList)
                {
                    bi = m_PaletteWindow.BitmapUtils.GetImage(m_PaletteCategory.BkgImage, m_PaletteWindow.PaletteData.PreviewResourceDll, true);
                }
                else
                {
                    bi = m_PaletteWindow.BitmapUtils.GetImage(m_PaletteCategory.BkgImage, m_PaletteWindow.PaletteData.ResourceDll, true);
                }
                // If no image comes back, the previous fill, if any, is kept.
                if (null != bi)
                {
                    rcBackgroundImage.Fill = new ImageBrush(bi);
                }
            }

            rcBackground.Opacity = m_PaletteWindow.GeneralSettings.PaletteCategoryOpacity;
            SolidColorBrush scb = new SolidColorBrush();
            // ConvertFromString throws on a colour string it cannot parse; the constructor's catch
            // absorbs that, while other callers receive the exception.
            scb.Color = (Color)ColorConverter.ConvertFromString(m_PaletteWindow.GeneralSettings.PaletteCategoryBkgColor);
            rcBackground.Fill = scb;

            borderHighlight.Visibility = Visibility.Hidden;
        }
        #endregion
        /// <summary>
        /// bFavorites overrides the active or inactive image with the forbidden image; otherwise
        /// the image follows IsActive. The highlight and the shadow border are shown one at a time.
        /// </summary>
        public void HighlightControl(bool bHighlight, bool bFavorites)
        {

            if (bFavorites)
            {
                rcImage.Fill = m_ImageForbiden;
            }
            else
            {
                rcImage.Fill = (IsActive) ? m_ImageActive : m_ImageInactive;
            }
            if (bHighlight)
            {
                SolidColorBrush scb = new SolidColorBrush();
                // The highlight uses the item background colour setting, not the category one.
                scb.Color = (Color)ColorConverter.ConvertFromString(m_PaletteWindow.GeneralSettings.PaletteItemBkgColor);
                borderHighlight.Background = scb;
                borderHighlight.Visibility = Visibility.Visible;
                borderShadow.Visibility = Visibility.Hidden;
            }
            else
            {
                borderHighlight.Background = null;
                borderHighlight.Visibility = Visibility.Hidden;
                borderShadow.Visibility = Visibility.Visible;
            }
        }
        #region Properties
        /// <summary>
        /// Setting IsActive directly leaves the image unchanged; Activate sets both.
        /// </summary>
        public bool IsActive
        {
            get { return m_bIsActive; }
            set { m_bIsActive = value; }
        }

        public PaletteCategory PaletteCategory
        {
            get { return m_PaletteCategory; }
        }
        #endregion
        #region Events

        public void Activate(bool bActivate)
        {
            try
            {
                // Calls that do not change the state leave the image alone.
                if (IsActive != bActivate)
                {
                    IsActive = bActivate;
                    rcImage.Fill = (IsActive) ? m_ImageActive : m_ImageInactive;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Press feedback: image and backgrounds shift 2 pixels right and down and the shadow hides
        /// until the matching button-up resets them.
        /// </summary>
        private void mainGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                rcImage.RenderTransform = new TranslateTransform(2, 2);
                rcBackground.RenderTransform = new TranslateTransform(2, 2);
                rcBackgroundImage.RenderTransform = new TranslateTransform(2, 2);

                borderShadow.Visibility = Visibility.Hidden;
            }
            catch (Exception)
            {
            }
        }
        private void mainGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                rcImage.RenderTransform = new TranslateTransform(0, 0);
                rcBackground.RenderTransform = new TranslateTransform(0, 0);
                rcBackgroundImage.RenderTransform = new TranslateTransform(0, 0);

                borderShadow.Visibility = Visibility.Visible;
            }
            catch (Exception)
            {
            }
        }
        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            e.Handled = true;

            // Each entry starts a fresh timer whose first tick, after ToolTipInitialDelay
            // milliseconds, opens the tooltip.
            m_Timer = new Timer(m_PaletteWindow.GeneralSettings.ToolTipInitialDelay);
            m_Timer.Elapsed += new System.Timers.ElapsedEventHandler(Timer_Elapsed);
            m_Timer.Start();
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                e.Handled = true;

                if (m_Tooltip != null)
                {
                    m_Tooltip.IsOpen = false;
                    m_Tooltip = null;
                }

                if (m_Timer != null)
                {
                    // Removing a newly created delegate works because delegates compare equal by
                    // target and method.
                    m_Timer.Elapsed -= new System.Timers.ElapsedEventHandler(Timer_Elapsed);
                    m_Timer.Stop();
                    m_Timer = null;
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// The first tick opens the tooltip and sets the interval to ToolTipShowDuration, which
        /// restarts the count; the second tick closes it and stops the timer. With a delay of 500
        /// and a duration of 3000, the tooltip appears at 0.5 s and closes at 3.5 s unless the
        /// mouse leaves first.
        /// </summary>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Elapsed runs on a thread-pool thread while the ToolTip and this control belong
                // to the UI thread, so the work is marshalled there and waited for.
                this.Dispatcher.Invoke
                (
                    DispatcherPriority.Normal,
                    () =>
                    {

                        if (m_Tooltip == null)
                        {
                            // create a tooltip
                            m_Tooltip = new ToolTip();
                            m_Tooltip.Content = m_PaletteCategory.Name;
                            m_Tooltip.IsOpen = true;

                            if (m_Timer != null)
                            {
                                m_Timer.Interval = m_PaletteWindow.GeneralSettings.ToolTipShowDuration;
                            }
                        }
                        else
                        {
                            m_Tooltip.IsOpen = false;
                            m_Tooltip = null;

                            if (m_Timer != null)
                            {
                                m_Timer.Stop();
                            }
                        }



                    }
                );


            }
            catch (Exception)
            {
            }
        }

        #endregion
        #region Helpers
        /// <summary>
        /// Takes width and height from the settings; a failure leaves the previous size.
        /// </summary>
        private void SetSize()
        {
            try
            {
                this.Width = m_PaletteWindow.GeneralSettings.PaletteCategoryWidth;
                this.Height = m_PaletteWindow.GeneralSettings.PaletteCategoryHeight;
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region All about compoelte Category Menu
        /// <summary>
        /// The delete button is created in the constructor and placed in spDeleteItem; the
        /// right-button timer is created on the first right press outside editing mode and reused
        /// afterwards.
        /// </summary>
        HideButton m_DeleteButton = null;
        System.Timers.Timer m_TimerRightMouseDown = null;
        #endregion
        /// <summary>
        /// Stopping first makes each hold trigger once, since the timer would otherwise repeat; the
        /// window is then called on the UI thread with the timer as sender.
        /// </summary>
        void m_TimerRightMouseDown_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (m_TimerRightMouseDown != null)
            {
                m_TimerRightMouseDown.Stop();
            }

            this.Dispatcher.Invoke(DispatcherPriority.Normal, () =>
            {
                m_PaletteWindow.StartPaletteCategoryAnimation(sender, e);

            });
        }
        /// <summary>
        /// An inactive tile becomes current on the first press; only an already active tile in
        /// editing mode can start a drag.
        /// </summary>
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (IsActive == false)
                {
                    m_PaletteWindow.SetCurrentPaletteCategory(m_PaletteCategory);
                    Activate(true);
                }
                else
                {
                    if (m_PaletteWindow.CategoryEditing)
                    {
                        #region Is cursor on delete button?
                        // The point is measured in the delete panel's coordinates, so it lies
                        // inside when both coordinates fall within the panel's laid-out size;
                        // presses there are ignored here.
                        Point p = Mouse.GetPosition(spDeleteItem);
                        if (p.X >= 0 && p.Y >= 0 && p.X < spDeleteItem.ActualWidth && p.Y < spDeleteItem.ActualHeight)
                        {
                            return;
                        }
                        #endregion

                        // Capturing the mouse keeps move and button-up events coming to this
                        // control when the cursor leaves it.
                        Mouse.Capture(this);

                        // FirstClick stays false from drag start until release, so further presses
                        // during the same drag do not reset the start point.
                        if (FirstClick)
                        {
                            bMoveStarted = true;
                            Point p1 = this.TransformToAncestor(this).Transform(new Point(0, 0));
                            StartX = p1.X;
                            StartY = p1.Y;

                            FirstClick = false;
                            m_PaletteWindow.DuringDragMoveItem = false;
                            Point p2 = Mouse.GetPosition(mainGrid);
                            RelativeX = mainGrid.ActualWidth / 2.0;
                            RelativeY = mainGrid.ActualHeight / 2.0;
                            TranslateTransform tl = new TranslateTransform();
                            // Subtracting the start point and half the grid centres the grid on
                            // the cursor: with a start of (0,0), a 60 by 40 grid and the cursor at
                            // (50,30), the shift is (20,10), moving the grid's centre from (30,20)
                            // to (50,30).
                            tl.X = p2.X - StartX - RelativeX;
                            tl.Y = p2.Y - StartY - RelativeY;
                            mainGrid.RenderTransform = tl;
                            // MoveItemChanged is called with (false, true) at drag start, (false,
                            // false) for each move and (true, false) on release.
                            m_PaletteWindow.MoveItemChanged(this, false, true);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        #region Very closely related to Move one Item around
        /// <summary>
        /// bMoveStarted gates MouseMove, FirstClick is true while no drag is under way, StartX and
        /// StartY hold the control's origin, and RelativeX and RelativeY hold half the grid size.
        /// </summary>
        bool FirstClick = true;
        bool bMoveStarted = false;
        double StartX;
        double StartY;
        double RelativeX;
        double RelativeY;
        private void ucPaletteCategory_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Cleared before the delete-button check, so any release ends move tracking.
            bMoveStarted = false;
            #region Is cursor on delete button?
            Point p = Mouse.GetPosition(spDeleteItem);
            if (p.X >= 0 && p.Y >= 0 && p.X < spDeleteItem.ActualWidth && p.Y < spDeleteItem.ActualHeight)
            {
                return;
            }
            #endregion

            if (m_PaletteWindow.CategoryEditing)
            {
                if (PaletteCategory.Id != m_PaletteWindow.PaletteData.FavoritesCategoryId.ToString())
                {
                    spDeleteItem.Visibility = Visibility.Visible;
                }
                // StartItemAnimation replaces the drag translation with a new rotation, so the
                // tile returns to its slot and resumes shaking.
                StartItemAnimation();
                m_PaletteWindow.MoveItemChanged(this, true, false);
                FirstClick = true;
                // Capture is released and the event marked handled only when the window has set
                // DuringDragMoveItem since the drag began.
                if (m_PaletteWindow.DuringDragMoveItem)
                {
                    this.ReleaseMouseCapture();
                    m_PaletteWindow.DuringDragMoveItem = false;
                    e.Handled = true;
                }
            }
            // Clears capture on every release outside the delete panel, in editing mode or not.
            Mouse.Capture(null);

        }

        private void ucPaletteCategory_MouseMove(object sender, MouseEventArgs e)
        {
            if (bMoveStarted == false)
            {
                return;
            }
            #region Is cursor on delete button?
            Point pDelete = Mouse.GetPosition(spDeleteItem);
            if (pDelete.X >= 0 && pDelete.Y >= 0 && pDelete.X < spDeleteItem.ActualWidth && pDelete.Y < spDeleteItem.ActualHeight)
            {
                return;
            }
            #endregion

            if (m_PaletteWindow.CategoryEditing && (e.LeftButton == MouseButtonState.Pressed))
            {
                e.Handled = true;
                // Positions here are taken relative to the whole control, while the drag start
                // measured against the grid; capture is reasserted on each move.
                Point p = Mouse.GetPosition(this);
                TranslateTransform tl = new TranslateTransform();
                tl.X = p.X - StartX - RelativeX;
                tl.Y = p.Y - StartY - RelativeY;
                mainGrid.RenderTransform = tl;
                Mouse.Capture(this);
                m_PaletteWindow.MoveItemChanged(this, false, false);
            }
        }

        private void ucPaletteCategory_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!m_PaletteWindow.CategoryEditing)
            {
                // Only outside editing mode: the 1100 ms timer is created once, and Start on each
                // press begins a new wait.
                if (m_TimerRightMouseDown == null)
                {
                    m_TimerRightMouseDown = new System.Timers.Timer(1100);
                    m_TimerRightMouseDown.Elapsed += new System.Timers.ElapsedEventHandler(m_TimerRightMouseDown_Elapsed);
                }
                m_TimerRightMouseDown.Start();
            }
        }

        private void ucPaletteCategory_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing before 1.1 seconds stops the timer, so a short right click triggers
            // nothing.
            if (m_TimerRightMouseDown != null)
            {
                m_TimerRightMouseDown.Stop();
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes whichever timers exist; the tooltip and the animation are left as they are.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_TimerRightMouseDown != null)
                {
                    m_TimerRightMouseDown.Dispose();
                }
                if (m_Timer != null)
                {
                    m_Timer.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion

    }
}
