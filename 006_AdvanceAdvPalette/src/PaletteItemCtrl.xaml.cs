/*
 * Renders one palette item as a WPF user control and reacts to the mouse. Hovering lifts the item
 * by a -3,-3 offset, starts a tooltip timer and, for non-state items with several images,
 * cross-fades between two stacked rectangles, rcImage and rcImage2, in a loop that rests 2.5 s
 * after each pass. Releasing the left button on a state button moves to its next image and stores
 * it as CurrentState, then every release asks the palette window to issue the item's command. In
 * editing mode a left drag moves MainGrid through a TranslateTransform and reports each step
 * through MoveItemChanged. A 1.1 s right-button hold outside editing asks the window to start its
 * item animation. The three System.Timers timers fire off the UI thread, so their handlers go
 * through Dispatcher.Invoke.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Collections;
using System.Windows.Media.Animation;
using System.Timers;

namespace Advance.AdvPalette
{
	/// <summary>
	/// Interaction logic for PaletteItemCtrl.xaml
	/// </summary>
	public partial class PaletteItemCtrl : UserControl, IDisposable
	{
		#region Member Variables
		/// <summary>
		/// Length in milliseconds of each fade-in and fade-out step of the hover cross-fade.
		/// </summary>
		private const int m_nAnimationTime = 800;
		/// <summary>
		/// Milliseconds the cross-fade loop rests after a pass reaches the last image before it
		/// starts again.
		/// </summary>
		private const int m_nAnimationFinishedDelay = 2500;
		private PaletteItem m_PaletteItem;
		private PaletteWindow m_PaletteWindow;
		private DoubleAnimation m_animFadeOut = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, m_nAnimationTime)));
		private DoubleAnimation m_animFadeIn = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, m_nAnimationTime)));
		private DoubleAnimation m_animShake;
		/// <summary>
		/// Image shown now, or during the hover cross-fade the index of the next image to fade in.
		/// </summary>
		private int m_nBitmapIndex = 0;
		/// <summary>
		/// True while rcImage is fading out, so the next step fills and fades in rcImage rather
		/// than rcImage2.
		/// </summary>
		private bool m_bRect1FadeOut = false;
		/// <summary>
		/// One BitmapImage per entry of PaletteItem.Images, in the same order, so indexes here
		/// match Images indexes.
		/// </summary>
		private ArrayList m_arrBitmaps = new ArrayList();
		/// <summary>
		/// True while the pointer hovers an animated item; animFadeOut_Completed ends the loop once
		/// it turns false.
		/// </summary>
		private bool m_bAnimated = false;
		/// <summary>
		/// Tooltip timer: its first tick opens the tooltip and its second tick closes it.
		/// </summary>
		private System.Timers.Timer m_Timer;
		private System.Timers.Timer m_TimerRightMouseDown;
		/// <summary>
		/// True during the rest after a full pass; completions that arrive then are ignored until
		/// m_TimerAnimationFinished fires.
		/// </summary>
		private bool m_bAnimationPaused = false;
		private System.Timers.Timer m_TimerAnimationFinished;
		private System.Windows.Controls.ToolTip m_Tooltip = null;
		private Ellipse m_SeparatorEllipse = null;
		/// <summary>
		/// Drag state: bMoveStarted is set by the first editing press and cleared on release;
		/// RelativeX/RelativeY hold half of MainGrid's size so the grid's centre follows the
		/// pointer; FirstClick makes only the first press of a drag set the start values.
		/// </summary>
		bool bMoveStarted = false;
		double StartX;
		double StartY;
		double RelativeX;
		double RelativeY;
		bool FirstClick = true;
		#endregion

		public PaletteItemCtrl(PaletteItem pi, PaletteWindow paletteWindow)
		{
			this.InitializeComponent();

			try
			{
				m_PaletteItem = pi;
				m_PaletteWindow = paletteWindow;

				// A state button opens at its saved state only when an image exists for that
				// index; otherwise index 0 is used.
				if (pi.IsStateButton && pi.CurrentState < pi.Images.Count)
				{
					m_nBitmapIndex = pi.CurrentState;
				}

				for (int i = 0; i < pi.Images.Count; i++)
				{
					//create BitmapImages from the filenames
					m_arrBitmaps.Add(m_PaletteWindow.BitmapUtils.GetImage(pi.Images[i], paletteWindow.PaletteData.ResourceDll, true));
				}

				// An item with no images leaves rcImage unfilled.
				if (pi.Images.Count > m_nBitmapIndex)
				{
					//set the 1st bitmap
					this.rcImage.Fill = new ImageBrush((BitmapImage)m_arrBitmaps[m_nBitmapIndex]);
				}

				m_animFadeOut.Completed += new EventHandler(animFadeOut_Completed);

				// Created here but started only when a pass of the cross-fade finishes.
				m_TimerAnimationFinished = new System.Timers.Timer(m_nAnimationFinishedDelay);
				m_TimerAnimationFinished.Elapsed += new ElapsedEventHandler(m_TimerAnimationFinished_Elapsed);

				// Shake used in editing mode: rotates from -3 to 3 degrees in 0.2 s, reverses, and
				// repeats until the transform is replaced.
				m_animShake = new DoubleAnimation();
				m_animShake.From = -3;
				m_animShake.To = 3;
				m_animShake.Duration = new Duration(TimeSpan.FromSeconds(.2));
				m_animShake.RepeatBehavior = RepeatBehavior.Forever;
				m_animShake.AutoReverse = true;

				// rcImage2 sits exactly over rcImage so the two fades blend in place.
				rcImage2.Margin = rcImage.Margin;
				ResetTransform();

				// The hide button lives in spDeleteItem and stays collapsed until
				// StartItemAnimation shows it.
				HideButton ucHideButton = new HideButton(m_PaletteWindow, m_PaletteItem);

				spDeleteItem.Children.Clear();
				spDeleteItem.Children.Add(ucHideButton);
				spDeleteItem.Visibility = Visibility.Collapsed;
				if (this.PaletteItem.IsRowEnder && !this.PaletteItem.IsDummy)
				{
					this.Width = 20;
					MainGrid.Visibility = Visibility.Collapsed;
				}
				else if (this.PaletteItem.AddSeparator)
				{
					m_SeparatorEllipse = new Ellipse();
					var iColumns = m_PaletteWindow.GeneralSettings.PaletteItemColumns;
					// Width of all columns plus 5-unit gaps between them; for example width 40 and
					// 3 columns give 40 * 3 + 5 * 2 = 130. SetSize uses the same formula.
					var xWidth = m_PaletteWindow.GeneralSettings.PaletteItemWidth * iColumns + 5 * (iColumns - 1);
					m_SeparatorEllipse.Opacity = 0.6;
					// ConvertFromString throws on a colour string it cannot parse, which lands in
					// the catch and skips the rest of the constructor.
					var radialGradientBrush = new RadialGradientBrush(System.Windows.Media.Colors.White, (Color)System.Windows.Media.ColorConverter.ConvertFromString(m_PaletteWindow.GeneralSettings.BkgColor));
					m_SeparatorEllipse.Fill = radialGradientBrush;
					// Clearing removes the image rectangles; spDeleteItem is added back so a
					// separator can still show its hide button while editing.
					MainGrid.Children.Clear();
					MainGrid.Height = 4;
					MainGrid.Width = xWidth;
					MainGrid.Children.Add(m_SeparatorEllipse);
					MainGrid.Children.Add(spDeleteItem);
				}
				else if (this.PaletteItem.IsDummy)
				{
					m_PaletteWindow = paletteWindow;
					spDeleteItem.Visibility = Visibility.Collapsed;
					MainGrid.Children.Clear();
					// A dummy that is also a row ender keeps the narrow 20-unit width.
					if (this.PaletteItem.IsRowEnder)
					{
						this.Width = 20;
					}
					Rectangle rceDummy = new Rectangle();
					DoubleCollection myStrokeDashArray = new DoubleCollection();
					myStrokeDashArray.Add(2);
					myStrokeDashArray.Add(2);
					rceDummy.StrokeDashArray = myStrokeDashArray;
					rceDummy.StrokeThickness = 1;
					SolidColorBrush Mybrush = new SolidColorBrush();
					Mybrush.Color = System.Windows.Media.Color.FromRgb(0, 0, 0);
					rceDummy.Stroke = Mybrush;
					rceDummy.Opacity = 0.5;
					rceDummy.RadiusX = 5;
					rceDummy.RadiusY = 5;
					rceDummy.Margin = new System.Windows.Thickness() { Top = 0, Bottom = 5, Left = 8 };
					MainGrid.Children.Add(rceDummy);
				}
				// Applies sizes, colours and the saved state after the layout above is built.
				UpdateAccordingToDefaultSettings();
			}
			catch (Exception)
			{
			}
		}

		public PaletteItem PaletteItem
		{
			get
			{
				return m_PaletteItem;
			}
		}

		/// <summary>
		/// Reapplies size and colours from the window's GeneralSettings. Row enders get an opaque
		/// red background; other items use the configured colour and opacity, and separators only
		/// refresh their ellipse brush.
		/// </summary>
		public void UpdateAccordingToDefaultSettings()
		{
			SetSize();
			if (this.PaletteItem.AddSeparator)
			{
				var radialGradientBrush = new RadialGradientBrush(System.Windows.Media.Colors.White, (Color)System.Windows.Media.ColorConverter.ConvertFromString(m_PaletteWindow.GeneralSettings.BkgColor));
				m_SeparatorEllipse.Fill = radialGradientBrush;
			}
			else
			{
				SolidColorBrush Mybrush = new SolidColorBrush();
				if (this.PaletteItem.IsRowEnder)
				{
					rcBackground.Opacity = 1;
					Mybrush.Color = System.Windows.Media.Colors.Red;
				}
				else
				{
					rcBackground.Opacity = m_PaletteWindow.GeneralSettings.PaletteItemOpacity;
					Mybrush.Color = (Color)ColorConverter.ConvertFromString(m_PaletteWindow.GeneralSettings.PaletteItemBkgColor);
				}
				rcBackground.Fill = Mybrush;
			}
			//set the item state
			SetItemState(m_PaletteItem.CurrentState);
		}

		/// <summary>
		/// Pressing drops the hover lift and clears m_bAnimated, so the item looks pushed in and
		/// the cross-fade stops at its next completion.
		/// </summary>
		private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				m_bAnimated = false;
				ResetTransform();
			}
			catch (Exception)
			{
			}
		}

		private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				// Restores the lift that the press removed.
				BeginTransform();

				//If this is a statebutton, switch to next bitmap
				if (m_PaletteItem.IsStateButton && m_PaletteItem.Images.Count > 1)
				{
					// Wraps round; with 3 images, index 2 becomes 0.
					m_nBitmapIndex = (m_nBitmapIndex + 1) % m_PaletteItem.Images.Count;
					//Set the item state
					m_PaletteItem.CurrentState = m_nBitmapIndex;
					//Set the bitmap
					rcImage.Fill = new ImageBrush(m_PaletteWindow.BitmapUtils.GetImage(m_PaletteItem.Images[m_nBitmapIndex], m_PaletteWindow.PaletteData.ResourceDll, true));
				}

				// Runs for every release, state button or not.
				m_PaletteWindow.IssueRevitCommand(m_PaletteItem.Command, m_PaletteItem.NoInputElements);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Drives the cross-fade: each time a fade-out completes, the hidden rectangle gets the
		/// next bitmap and the two rectangles swap roles. m_TimerAnimationFinished_Elapsed also
		/// calls this to resume after a rest.
		/// </summary>
		private void animFadeOut_Completed(object sender, EventArgs e)
		{
			try
			{
				// Hover has ended: show the current image and drop both animations so nothing
				// continues the chain; Grid_MouseEnter builds fresh ones.
				if (!m_bAnimated)
				{
					rcImage.Fill = new ImageBrush((BitmapImage)m_arrBitmaps[m_nBitmapIndex]);
					rcImage.Opacity = 1;
					rcImage2.Opacity = 0;

					m_animFadeIn = null;
					m_animFadeOut = null;
					return;
				}

				if (m_bAnimationPaused)
				{
					return;
				}

				if (m_nBitmapIndex < m_arrBitmaps.Count)
				{
					//start the next animation
					if (m_bRect1FadeOut)
					{
						rcImage.Fill = new ImageBrush((BitmapImage)m_arrBitmaps[m_nBitmapIndex]);
						rcImage.BeginAnimation(UIElement.OpacityProperty, m_animFadeIn, HandoffBehavior.SnapshotAndReplace);
						rcImage2.BeginAnimation(UIElement.OpacityProperty, m_animFadeOut, HandoffBehavior.SnapshotAndReplace);
						m_bRect1FadeOut = false;
					}
					else
					{
						rcImage2.Fill = new ImageBrush((BitmapImage)m_arrBitmaps[m_nBitmapIndex]);
						rcImage2.BeginAnimation(UIElement.OpacityProperty, m_animFadeIn, HandoffBehavior.SnapshotAndReplace);
						rcImage.BeginAnimation(UIElement.OpacityProperty, m_animFadeOut, HandoffBehavior.SnapshotAndReplace);
						m_bRect1FadeOut = true;
					}
					// Example with 3 images: entering shows 0 and fades in 1, leaving index 2; the
					// first completion fades in 2, index reaches 3, so it wraps to 0 and rests;
					// 2.5 s later the timer call fades in 0 and index becomes 1.
					m_nBitmapIndex++;
					//If at the end, start from 0
					if (m_nBitmapIndex == m_arrBitmaps.Count)
					{
						m_nBitmapIndex = 0;
						m_bAnimationPaused = true;

						m_TimerAnimationFinished.Start();
					}
				}
			}
			catch (Exception)
			{
			}

		}

		/// <summary>
		/// Starts the tooltip timer, lifts the item and, when it is not a state button and has at
		/// least two images, starts the cross-fade with images 0 and 1.
		/// </summary>
		private void Grid_MouseEnter(object sender, MouseEventArgs e)
		{
			try
			{
				e.Handled = true;

				if (!this.PaletteItem.AddSeparator && !this.PaletteItem.IsRowEnder)
				{
					// A new timer on each entry, first due after ToolTipInitialDelay milliseconds.
					m_Timer = new System.Timers.Timer(m_PaletteWindow.GeneralSettings.ToolTipInitialDelay);
					m_Timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
					m_Timer.Start();
				}

				BeginTransform();

				//Start the image animation
				if (!m_PaletteItem.IsStateButton && m_arrBitmaps.Count > 1)
				{
					m_bAnimated = true;

					m_nBitmapIndex = 0;
					rcImage.Opacity = 1;
					rcImage.Fill = new ImageBrush((BitmapImage)m_arrBitmaps[m_nBitmapIndex]);
					rcImage2.Opacity = 0;
					rcImage2.Fill = new ImageBrush((BitmapImage)m_arrBitmaps[m_nBitmapIndex + 1]);
					// Index now names the third image; with exactly two images it equals the
					// count, so animFadeOut_Completed starts no further step.
					m_nBitmapIndex += 2;

					// Rebuilt on each entry because animFadeOut_Completed nulls them when hover
					// ends; the Completed handler is attached to the new fade-out.
					m_animFadeOut = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, m_nAnimationTime)));
					m_animFadeIn = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, m_nAnimationTime)));
					m_animFadeOut.Completed += new EventHandler(animFadeOut_Completed);

					rcImage.BeginAnimation(UIElement.OpacityProperty, m_animFadeOut);
					m_bRect1FadeOut = true;
					rcImage2.BeginAnimation(UIElement.OpacityProperty, m_animFadeIn);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Closes the tooltip, cancels its timer, drops the lift and stops both opacity animations,
		/// then shows the image at the current index.
		/// </summary>
		private void Grid_MouseLeave(object sender, MouseEventArgs e)
		{
			try
			{
				e.Handled = true;

				m_bAnimated = false;

				if (m_Tooltip != null)
				{
					m_Tooltip.IsOpen = false;
					m_Tooltip = null;
				}

				if (m_Timer != null && !this.PaletteItem.AddSeparator && !this.PaletteItem.IsRowEnder)
				{
					m_Timer.Elapsed -= new ElapsedEventHandler(Timer_Elapsed);
					m_Timer.Stop();
					m_Timer = null;
				}

				ResetTransform();

				if (m_arrBitmaps.Count > 0)
				{
					// Passing null removes the running animation so the local Opacity values set
					// next take effect.
					this.rcImage.BeginAnimation(UIElement.OpacityProperty, null);
					this.rcImage2.BeginAnimation(UIElement.OpacityProperty, null);

					this.rcImage.Opacity = 1;
					this.rcImage2.Opacity = 0;
					rcImage.Fill = new ImageBrush((BitmapImage)m_arrBitmaps[m_nBitmapIndex]);
				}

			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Only for state buttons with more than one image and an nState below the image count;
		/// otherwise the shown image stays. The image is fetched again through BitmapUtils rather
		/// than taken from m_arrBitmaps.
		/// </summary>
		public void SetItemState(int nState)
		{
			try
			{
				//set state
				if (m_PaletteItem.IsStateButton && m_arrBitmaps.Count > 1 && m_arrBitmaps.Count > nState)
				{
					m_nBitmapIndex = nState;
					this.rcImage.Fill = new ImageBrush(m_PaletteWindow.BitmapUtils.GetImage(m_PaletteItem.Images[m_nBitmapIndex], m_PaletteWindow.PaletteData.ResourceDll, true));
				}
			}
			catch (Exception)
			{
			}
		}

		private void SetSize()
		{
			try
			{
				if (!this.PaletteItem.AddSeparator)
				{
					//Set the width and height
					if ((!this.PaletteItem.IsRowEnder && !this.PaletteItem.IsDummy) || (!this.PaletteItem.IsRowEnder && this.PaletteItem.IsDummy))
					{
						this.Width = m_PaletteWindow.GeneralSettings.PaletteItemWidth;
					}
					this.Height = m_PaletteWindow.GeneralSettings.PaletteItemHeight;
				}
				else if (this.PaletteItem.AddSeparator)
				{
					var iColumns = m_PaletteWindow.GeneralSettings.PaletteItemColumns;
					MainGrid.Height = 4;
					MainGrid.Width = m_PaletteWindow.GeneralSettings.PaletteItemWidth * iColumns + 5 * (iColumns - 1);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Shifting up and left by 3 while showing the shadow gives the raised look used on hover
		/// and release.
		/// </summary>
		private void BeginTransform()
		{
			//Start the transformations
			this.rcImage.RenderTransform = new TranslateTransform(-3, -3);
			this.rcImage2.RenderTransform = new TranslateTransform(-3, -3);
			this.rcBackground.RenderTransform = new TranslateTransform(-3, -3);
			this.borderShadow.Visibility = Visibility.Visible;
		}

		private void ResetTransform()
		{
			this.rcImage.RenderTransform = new TranslateTransform(0, 0);
			this.rcImage2.RenderTransform = new TranslateTransform(0, 0);
			this.rcBackground.RenderTransform = new TranslateTransform(0, 0);
			this.borderShadow.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Editing-mode look: shows the hide button, enlarges a separator to 14, makes a row ender
		/// visible, and shakes MainGrid about its centre as measured now by ActualWidth and
		/// ActualHeight.
		/// </summary>
		public void StartItemAnimation()
		{
			//start the selected item animation
			try
			{
				if (this.PaletteItem.AddSeparator)
				{
					MainGrid.Height = 14;
				}
				if (this.PaletteItem.IsRowEnder)
				{
					MainGrid.Visibility = Visibility.Visible;
				}

				spDeleteItem.Visibility = Visibility.Visible;

				var rotationTransform = new RotateTransform();
				rotationTransform.CenterX = MainGrid.ActualWidth / 2;
				rotationTransform.CenterY = MainGrid.ActualHeight / 2;
				MainGrid.RenderTransform = rotationTransform;

				rotationTransform.BeginAnimation(RotateTransform.AngleProperty, m_animShake);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Undoes StartItemAnimation; replacing the animated RotateTransform with a zero
		/// translation ends the shake. A pending right-hold timer is also stopped.
		/// </summary>
		public void StopItemAnimation()
		{
			//stop the selected item animation
			try
			{
				if (this.PaletteItem.AddSeparator)
				{
					MainGrid.Height = 4;
				}
				MainGrid.RenderTransform = new TranslateTransform(0, 0);
				if (this.PaletteItem.IsRowEnder)
				{
					MainGrid.Visibility = Visibility.Collapsed;
				}

				spDeleteItem.Visibility = Visibility.Collapsed;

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
		/// Runs on a timer thread, so the tooltip work is sent to the UI thread. The first tick
		/// opens the tooltip with the description and switches the interval to ToolTipShowDuration;
		/// the next tick closes it and stops the timer.
		/// </summary>
		private void Timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			try
			{
				this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
				delegate ()
				{
					if (m_Tooltip == null)
					{
						m_Tooltip = new System.Windows.Controls.ToolTip();

						string sDescription = m_PaletteItem.Description;

						m_Tooltip.Content = sDescription;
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
				}));
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Clears the rest flag and stops the timer so it fires once per pass, then resumes the
		/// loop on the UI thread by calling the completion handler directly.
		/// </summary>
		private void m_TimerAnimationFinished_Elapsed(object sender, ElapsedEventArgs e)
		{
			m_bAnimationPaused = false;
			m_TimerAnimationFinished.Stop();

			//The 'Paused' is finished
			this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
				delegate ()
				{
					this.animFadeOut_Completed(sender, e);
				}));
		}

		/// <summary>
		/// Stopped so the hold fires once; the window call is made on the UI thread.
		/// </summary>
		private void m_TimerRightMouseDown_Elapsed(object sender, ElapsedEventArgs e)
		{
			if (m_TimerRightMouseDown != null)
			{
				m_TimerRightMouseDown.Stop();
			}

			this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
				delegate ()
				{
					m_PaletteWindow.StartPaletteItemAnimation(sender, e);
				}));
		}

		/// <summary>
		/// In editing mode a press, unless it is on a dummy or inside spDeleteItem's bounds,
		/// captures the mouse so moves and the release arrive even outside the control. The first
		/// press records the start and centres MainGrid under the pointer.
		/// </summary>
		private void ucPaletteItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (this.PaletteItem.IsDummy)
			{
				return;
			}

			var relativePosition = Mouse.GetPosition(spDeleteItem);
			if (relativePosition.X >= 0 && relativePosition.Y >= 0
				&& relativePosition.X < spDeleteItem.ActualWidth && relativePosition.Y < spDeleteItem.ActualHeight)
			{
				return;
			}

			if (m_PaletteWindow.ItemEditing)
			{
				Mouse.Capture(this);
				if (FirstClick)
				{
					bMoveStarted = true;
					var p = this.TransformToAncestor(this).Transform(new Point(0, 0));
					StartX = p.X;
					StartY = p.Y;
					
					FirstClick = false;
					m_PaletteWindow.DuringDragMoveItem = false;
					var relativePos = Mouse.GetPosition(MainGrid);
					RelativeX = MainGrid.ActualWidth / 2;
					RelativeY = MainGrid.ActualHeight / 2;
						
					TranslateTransform transform = new TranslateTransform();
					// Example with StartX and StartY at 0 and a 40 by 40 grid: a pointer at (10,
					// 30) gives a shift of (-10, 10).
					transform.X = relativePos.X - StartX - RelativeX;
					transform.Y = relativePos.Y - StartY - RelativeY;
					MainGrid.RenderTransform = transform;
					m_PaletteWindow.MoveItemChanged(this, false, true);
				}
			}
		}

		/// <summary>
		/// Ends any drag. In editing mode it shows the hide button, restarts the shake, reports the
		/// drop with MoveItemChanged(this, true, false) and resets FirstClick for the next drag;
		/// capture is released in every case that passes the early returns.
		/// </summary>
		private void ucPaletteItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			bMoveStarted = false;

			if (this.PaletteItem.IsDummy)
			{
				return;
			}

			var relativePosition = Mouse.GetPosition(spDeleteItem);
			if (relativePosition.X >= 0 && relativePosition.Y >= 0
				&& relativePosition.X < spDeleteItem.ActualWidth && relativePosition.Y < spDeleteItem.ActualHeight)
			{
				return;
			}

			if (m_PaletteWindow.ItemEditing)
			{
				spDeleteItem.Visibility = Visibility.Visible;
				StartItemAnimation();
				m_PaletteWindow.MoveItemChanged(this, true, false);
				FirstClick = true;
				if (m_PaletteWindow.DuringDragMoveItem)
				{
					this.ReleaseMouseCapture();
					m_PaletteWindow.DuringDragMoveItem = false;
					e.Handled = true;
				}
			}
			Mouse.Capture(null);
		}

		/// <summary>
		/// Moves MainGrid only during a drag started by ucPaletteItem_MouseLeftButtonDown while the
		/// left button is down, recapturing the mouse and reporting each step with
		/// MoveItemChanged(this, false, false).
		/// </summary>
		private void ucPaletteItem_MouseMove(object sender, MouseEventArgs e)
		{
			if (this.PaletteItem.IsDummy)
			{
				return;
			}

			if (!bMoveStarted)
			{
				return;
			}

			var relativePosition = Mouse.GetPosition(spDeleteItem);
			if (relativePosition.X >= 0 && relativePosition.Y >= 0
				&& relativePosition.X < spDeleteItem.ActualWidth && relativePosition.Y < spDeleteItem.ActualHeight)
			{
				return;
			}

			if (m_PaletteWindow.ItemEditing && e.LeftButton == MouseButtonState.Pressed)
			{
				e.Handled = true;
				var relativePos = Mouse.GetPosition(this);
				TranslateTransform transform = new TranslateTransform();
				transform.X = relativePos.X - StartX - RelativeX;
				transform.Y = relativePos.Y - StartY - RelativeY;
				MainGrid.RenderTransform = transform;
				Mouse.Capture(this);
				m_PaletteWindow.MoveItemChanged(this, false, false);
			}
		}

		/// <summary>
		/// Losing capture in editing mode is treated like a drop: shake restarts and the window is
		/// told the move ended.
		/// </summary>
		private void ucPaletteItem_LostMouseCapture(object sender, MouseEventArgs e)
		{
			if (this.PaletteItem.IsDummy)
			{
				return;
			}

			if (m_PaletteWindow.ItemEditing)
			{
				spDeleteItem.Visibility = Visibility.Visible;
				StartItemAnimation();
				m_PaletteWindow.MoveItemChanged(this, true, false);
				if (m_PaletteWindow.DuringDragMoveItem)
				{
					m_PaletteWindow.DuringDragMoveItem = false;
				}
				e.Handled = true;
			}
		}

		/// <summary>
		/// Releasing before 1.1 s stops the timer, so a short right click does not start the
		/// animation.
		/// </summary>
		private void ucPaletteItem_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (m_TimerRightMouseDown != null)
			{
				m_TimerRightMouseDown.Stop();
			}
		}

		private void ucPaletteItem_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (!this.PaletteItem.AddSeparator && !this.PaletteItem.IsRowEnder && !m_PaletteWindow.ItemEditing)
			{
				if (m_TimerRightMouseDown == null)
				{
					// Created once on the first qualifying press and reused for later presses.
					m_TimerRightMouseDown = new System.Timers.Timer(1100);
					m_TimerRightMouseDown.Elapsed += new ElapsedEventHandler(m_TimerRightMouseDown_Elapsed);
				}
				m_TimerRightMouseDown.Start();
			}
		}

		/// <summary>
		/// Disposes only the timers; with disposing false nothing is released.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_Timer != null)
				{
					m_Timer.Dispose();
				}
				if (m_TimerAnimationFinished != null)
				{
					m_TimerAnimationFinished.Dispose();
				}
				if (m_TimerRightMouseDown != null)
				{
					m_TimerRightMouseDown.Dispose();
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
