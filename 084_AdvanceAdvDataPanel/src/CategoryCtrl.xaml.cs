/*
 * Draws one panel's tab in the data panel window and handles its clicks, its press effect and a
 * delayed tooltip. Size, opacity, colors and images come from the window's GeneralSettings and are
 * reapplied whenever HasChanged fires. Clicking an inactive tab asks the window to make this panel
 * current, then switches the tab to its active image. A System.Timers.Timer started on mouse enter
 * and dropped on mouse leave drives the tooltip in two steps: it opens after the initial delay and
 * closes after the show duration.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Timers;



namespace Advance.AdvDataPanel
{
	/// <summary>
	/// Interaction logic for CategoryCtrl.xaml
	/// </summary>
	public partial class CategoryCtrl : UserControl, System.IDisposable
	{
		private	DataPanelWindow			m_DataPanelWindow = null;
		/// <summary>
		/// Compared in ActivateIt; rcImage changes only when the requested state differs from this
		/// value.
		/// </summary>
		private bool					m_bIsActive = false;
		/// <summary>
		/// Created anew on each MouseEnter and nulled on MouseLeave; Timer_Elapsed uses m_Tooltip's
		/// null state to tell whether a tick opens or closes.
		/// </summary>
		private System.Timers.Timer		m_Timer = null;
		private System.Windows.Controls.ToolTip	m_Tooltip = null;

		
		/// <summary>
		/// Rebuilt on every settings update; ActivateIt picks one of the pair for rcImage.
		/// </summary>
		private System.Windows.Media.ImageBrush		m_ImageActive = null;
		private System.Windows.Media.ImageBrush		m_ImageInactive = null;
		private int							m_nPanelId;
		private string 						m_strActiveImageId;
		private	string						m_strInactiveImageId;
		
		#region Constructor

		public CategoryCtrl( int nPanelId, string strName, string strActiveImageId, string strInactiveImageId, DataPanelWindow dpw )
		{
			InitializeComponent();

			try
			{
				m_DataPanelWindow = dpw;
				m_nPanelId 	= nPanelId;
				// Subscribed so that UpdateAccordingToGeneralSettings runs again whenever the
				// shared settings change.
				m_DataPanelWindow.GeneralSettings.HasChanged += new System.EventHandler( GeneralSettings_HasChanged );

				Title = strName;
				m_strActiveImageId = strActiveImageId;
				m_strInactiveImageId = strInactiveImageId;

				UpdateAccordingToGeneralSettings();

				// this will force to show the first panel as the active one when we create it
				m_bIsActive = true;
				// Setting the flag to true first makes ActivateIt(false) see a change, so rcImage
				// gets the inactive brush right away.
				ActivateIt( false );
			}
			catch	( System.Exception )
			{
			}
		}
#endregion

		#region Private Properties

		internal bool IsActive
		{
			get { return m_bIsActive; }
			set { m_bIsActive = value;  }
		}

		internal string Title
		{
			get;
			set;
		}

		#endregion

		#region Event Handler 

		private void UserControl_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
		{
			try
			{
				// A click on the tab that is already active does nothing.
				if ( !IsActive )
				{
					// The window is told first, then this tab switches its own image.
					m_DataPanelWindow.SetCurrentCategory( m_nPanelId );
					ActivateIt( true );
				}
			}
			catch	( System.Exception )
			{
			}
		}

		private void mainGrid_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
		{
			try
			{
				// simulate a button press since we do not really have a button
				rcImage.RenderTransform	= new TranslateTransform( 2, 2 );
				rcBackground.RenderTransform = new TranslateTransform( 2, 2 );
				rcBackgroundImage.RenderTransform = new TranslateTransform( 2, 2 );
				// Along with the 2-pixel shift right and down, the shadow completes the pressed
				// look; MouseLeftButtonUp undoes both.
				borderShadow.Visibility = Visibility.Visible;
			}
			catch	( System.Exception )
			{
			}
		}

		private void mainGrid_MouseLeftButtonUp( object sender, MouseButtonEventArgs e )
		{
			try
			{
				rcImage.RenderTransform	= new TranslateTransform( 0, 0 );
				rcBackground.RenderTransform = new TranslateTransform( 0, 0 );
				rcBackgroundImage.RenderTransform = new TranslateTransform( 0, 0 );
				borderShadow.Visibility = Visibility.Collapsed;
			}
			catch	( System.Exception )
			{
			}
		}


		private void UserControl_MouseEnter( object sender, MouseEventArgs e )
		{
			e.Handled = true;
			// The interval is in milliseconds; AutoReset keeps its default of true, so the timer
			// keeps firing and Timer_Elapsed alternates between opening and closing.
			m_Timer = new System.Timers.Timer( m_DataPanelWindow.GeneralSettings.ToolTipInitialDelay );
			m_Timer.Elapsed += new ElapsedEventHandler( Timer_Elapsed);
			m_Timer.Start();
		}

		private void UserControl_MouseLeave( object sender, MouseEventArgs e )
		{
			try
			{
				e.Handled = true;
				if ( m_Tooltip != null )
				{
					m_Tooltip.IsOpen = false;
					m_Tooltip = null;
				}

				if ( m_Timer != null )
				{
					// Removing with a new delegate still works because delegates compare equal by
					// target and method.
					m_Timer.Elapsed -= new ElapsedEventHandler( Timer_Elapsed);
					m_Timer.Stop();
					m_Timer = null;
				}
			}
			catch	( System.Exception )
			{
			}
		}

		private void Timer_Elapsed( object sender, ElapsedEventArgs e )
		{
			try
			{
				// Elapsed is raised on a thread-pool thread, so the tooltip work is marshalled to
				// the UI thread.
				Dispatcher.Invoke( System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
				{
					if ( m_Tooltip == null )
					{
						m_Tooltip = new System.Windows.Controls.ToolTip();
						m_Tooltip.Content = Title;
						m_Tooltip.IsOpen = true;

						if ( m_Timer != null )
						{
							// The next tick comes after the show duration: with a 500 ms delay and
							// a 3000 ms duration, the tooltip opens at about 500 ms and closes at
							// about 3500 ms.
							m_Timer.Interval = m_DataPanelWindow.GeneralSettings.ToolTipShowDuration;
						}
					}
					else
					{
						m_Tooltip.IsOpen = false;
						m_Tooltip = null;

						if ( m_Timer != null )
						{
							// After closing, the timer stays stopped until the next MouseEnter
							// creates another.
							m_Timer.Stop();
						}
					}
				} ));
			}
			catch	( System.Exception )
			{
			}
		}

		private void GeneralSettings_HasChanged( object sender, System.EventArgs e )
		{
			try
			{
				UpdateAccordingToGeneralSettings();
			}
			catch	( System.Exception )
			{
			}
		}
#endregion
		#region Private Utility

		/*
		 * Update UI according to new general settings!
		 */
		private void UpdateAccordingToGeneralSettings()
		{
			// Called from the constructor and from HasChanged. It has no try of its own, so a bad
			// color string throws to those callers' catch blocks and the later steps are not
			// applied.
			SetSize();

			rcBackgroundImage.Opacity = m_DataPanelWindow.GeneralSettings.PaletteCategoryOpacity;
			BitmapImage bitMapImage = m_DataPanelWindow.BitmapUtils.GetImage( m_DataPanelWindow.GeneralSettings.Image, m_DataPanelWindow.ResourceDllName );
			if ( bitMapImage != null )
			{
				// When GetImage returns null, the previous background image stays.
				rcBackgroundImage.Fill = new ImageBrush( bitMapImage );
			}
  
			rcBackground.Opacity = m_DataPanelWindow.GeneralSettings.PaletteCategoryOpacity;
			SolidColorBrush br = new SolidColorBrush();
			// ColorConverter takes text such as a named color or #AARRGGBB and throws on anything
			// else.
			br.Color = (System.Windows.Media.Color) System.Windows.Media.ColorConverter.ConvertFromString(m_DataPanelWindow.GeneralSettings.PaletteCategoryBkgColor);
			rcBackground.Fill = br;

			// rcImage is not refilled here; the new brushes show up at the next state change in
			// ActivateIt.
			m_ImageActive = new ImageBrush( m_DataPanelWindow.BitmapUtils.GetImage( m_strActiveImageId, m_DataPanelWindow.ResourceDllName ));
			m_ImageInactive = new ImageBrush( m_DataPanelWindow.BitmapUtils.GetImage( m_strInactiveImageId, m_DataPanelWindow.ResourceDllName ));
		}

		private void SetSize()
		{
			try
			{
				Width = m_DataPanelWindow.GeneralSettings.PaletteCategoryWidth;
				Height = m_DataPanelWindow.GeneralSettings.PaletteCategoryHeight;
			}
			catch	( System.Exception )
			{
			}
		}

		internal void ActivateIt( bool bActiveIt )
		{
			try
			{
				if ( IsActive != bActiveIt )
				{
					IsActive = bActiveIt;
					rcImage.Fill = ( IsActive ) ? m_ImageActive : m_ImageInactive;
				}
			}
			catch	( System.Exception )
			{
			}
		}
		#endregion

		#region IDisposable Members

		protected virtual void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( m_Timer != null )
				{
					// Only the timer is disposed; a tooltip that is open is not closed here.
					m_Timer.Dispose();
				}
			}
		}

		public void Dispose()
		{
			Dispose( true );
			System.GC.SuppressFinalize( this );
		}

		#endregion  
	}
}
