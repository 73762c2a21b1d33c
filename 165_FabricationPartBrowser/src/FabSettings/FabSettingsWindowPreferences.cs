using FabricationPartBrowser.Properties;
using System;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
namespace FabSettings
{
    /// <summary>
    /// Holds the settings window bounds. The constructor loads the saved values and clamps them
    /// onto one screen's working area, and Save writes them back.
    /// </summary>
    public class FabSettingsWindowPreferences
    {
        public Double WindowTop { get; set; }
        public Double WindowLeft { get; set; }
        public Double WindowHeight { get; set; }
        public Double WindowWidth { get; set; }
        public WindowState WindowState { get; set; }
        public Boolean WindowDefault { get; set; }

        /// <summary>
        /// Order matters: the screen is chosen from the loaded bounds, and the size is clamped
        /// before the position because MoveIntoView computes the right and bottom limits from
        /// WindowWidth and WindowHeight.
        /// </summary>
        public FabSettingsWindowPreferences()
        {
            //load default
            Load();

            // determine working screen
            Screen workingScreen = this.GetWorkingScreen();

            // With no screens, the loaded values are kept unclamped.
            if (workingScreen == null)
            {
                //no screens, return;
                return;
            }
            // size to fit working screen
            this.SizeToFit(workingScreen);

            //move into view
            this.MoveIntoView(workingScreen);
        }

        /// <summary>
        /// Determines which screen the window is centered on, or the first
        /// screen if the window is not centered on any screen.
        /// </summary>
        /// <returns>Screen in which the window is centered on, the first screen
        /// if the window is off screen, or null if there are no screens.</returns>
        private Screen GetWorkingScreen()
        {
            //center of window
            System.Drawing.Point centerOfWindow = new System.Drawing.Point((Int32)(this.WindowLeft + (this.WindowWidth / 2)),
                (Int32)(this.WindowTop + (this.WindowHeight / 2)));

            //iterate through all screens, if it contains center of the window
            //return that screen
            Screen workingScreen = null;
            foreach (Screen s in Screen.AllScreens)
            {
                // The choice uses the full screen bounds, but sizing and moving use WorkingArea.
                // The centre is truncated to whole pixels.
                if (s.Bounds.Contains(centerOfWindow))
                {
                    workingScreen = s;
                    break;
                }
            }

            //if workingScreen is null, it means that the position of the window is off screen
            if (workingScreen == null)
            {
                if (!Enumerable.Any<Screen>(Screen.AllScreens))
                {
                    return null;
                }
                workingScreen = Screen.AllScreens[0];
            }

            return workingScreen;
        }

        /// <summary>
        /// Loads default sizes and positions from settings file.
        /// </summary>
        private void Load()
        {
            this.WindowTop = Settings.Default.WindowTop;
            this.WindowLeft = Settings.Default.WindowLeft;
            this.WindowHeight = Settings.Default.WindowHeight;
            this.WindowWidth = Settings.Default.WindowWidth;
            this.WindowState = Settings.Default.WindowState;
            this.WindowDefault = Settings.Default.WindowDefault;
        }

        /// <summary>
        /// Saves window sizes and positions to settings file.
        /// </summary>
        public void Save()
        {
            //do not save if minimized
            if (this.WindowState != WindowState.Minimized)
            {
                // A minimized state is never stored, so the saved state is Normal or Maximized and
                // the bounds come from the last non-minimized save.
                Settings.Default.WindowTop = this.WindowTop;
                Settings.Default.WindowLeft = this.WindowLeft;
                Settings.Default.WindowHeight = this.WindowHeight;
                Settings.Default.WindowWidth = this.WindowWidth;
                Settings.Default.WindowState = this.WindowState;
                // Once saved, the stored bounds are no longer flagged as the defaults.
                Settings.Default.WindowDefault = false;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Resizes window to fit the screen if it is bigger than the working screen.
        /// </summary>
        /// <param name="workingScreen">Screen in which to size to fit.</param>
        private void SizeToFit(Screen workingScreen)
        {
            //if current size is greater than working screen, readjust
            if (this.WindowHeight > workingScreen.WorkingArea.Height) this.WindowHeight = workingScreen.WorkingArea.Height;
            // Clamping first keeps the width no larger than the working area, so the right limit
            // in MoveIntoView never falls left of WorkingArea.Left.
            if (this.WindowWidth > workingScreen.WorkingArea.Width) this.WindowWidth = workingScreen.WorkingArea.Width;
        }

        /// <summary>
        /// Moves window to fit in working screen.
        /// </summary>
        /// <param name="workingScreen">Screen in which to move into view.</param>
        private void MoveIntoView(Screen workingScreen)
        {
            //keep window within working screen

            double width = Math.Min(this.WindowWidth, workingScreen.WorkingArea.Width);
            double height = Math.Min(this.WindowHeight, workingScreen.WorkingArea.Height);
            // Clamped to [area left, area right − width]. For example, with area left 0, area
            // width 1920, window width 800 and left 1500, the result is min(max(1500, 0), 1120) =
            // 1120. A left of −50 becomes 0.
            double left = Math.Min(Math.Max(this.WindowLeft, workingScreen.WorkingArea.Left), (workingScreen.WorkingArea.Left + workingScreen.WorkingArea.Width) - this.WindowWidth);
            double top = Math.Min(Math.Max(this.WindowTop, workingScreen.WorkingArea.Top), (workingScreen.WorkingArea.Top + workingScreen.WorkingArea.Height) - this.WindowHeight);

            this.WindowWidth = width;
            this.WindowHeight = height;
            this.WindowLeft = left;
            this.WindowTop = top;
        }
    }
}
