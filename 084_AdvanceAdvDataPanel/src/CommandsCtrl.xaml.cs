/*
 * Draws one command button in a panel's button row and reports its click to the window with the id
 * it was created with. Its look follows the window's GeneralSettings, reusing the category
 * opacity, background color and background image, and is redone when HasChanged fires. The size
 * stays fixed at 27 by 27. The press effect, and a delayed tooltip showing the command name, work
 * like the category tab through a timer and tooltip pair.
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
	/// Interaction logic for CommandsCtrl.xaml
	/// </summary>
	public partial class CommandsCtrl : UserControl, System.IDisposable
	{
		private	DataPanelWindow			m_DataPanelWindow = null;
		private string					m_strName = "";
		private string					m_strImageId = "";
		private System.Timers.Timer		m_Timer = null;
		private System.Windows.Controls.ToolTip	m_Tooltip = null;
		/// <summary>
		/// This is the button's index in the row, from Category.AddCommand, and IssueCommand sends
		/// it back unchanged.
		/// </summary>
		private int						m_nCommandId;		// command Id for advance syste

		#region Constructor

		public CommandsCtrl( int nCommandId, string strName, string strImageId, DataPanelWindow dpw )
		{
			InitializeComponent();

			try
			{
				m_DataPanelWindow = dpw;
				m_nCommandId = nCommandId;
				m_strName = strName;
				m_strImageId = strImageId;
				// Unlike the category tab, a settings change here never alters the size.
				m_DataPanelWindow.GeneralSettings.HasChanged += new System.EventHandler( GeneralSettings_HasChanged );

				UpdateAccordingToGeneralSettings();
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
		
		private void UserControl_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
		{
		}

#endregion

		#region Event Handler 

		private void mainGrid_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
		{
			try
			{
				// simulate a button press since we do not really have a button !!
				rcImage.RenderTransform	= new TranslateTransform( 2, 2 );
				rcBackground.RenderTransform = new TranslateTransform( 2, 2 );
				rcBackgroundImage.RenderTransform = new TranslateTransform( 2, 2 );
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
			// A new timer is made on each enter, with its interval in milliseconds from settings;
			// the first tick opens the tooltip.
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
					// MouseLeave closes the tooltip at once and discards the timer, so the next
					// enter starts again from the initial delay.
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
				// Timer ticks arrive off the UI thread, so the work is marshalled; whether
				// m_Tooltip is null decides if this tick opens or closes.
				Dispatcher.Invoke( System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
				{
					if ( m_Tooltip == null )
					{
						m_Tooltip = new System.Windows.Controls.ToolTip();
						m_Tooltip.Content = m_strName;
						m_Tooltip.IsOpen = true;

						if ( m_Timer != null )
						{
							// Switching the interval makes the following tick the closing one.
							m_Timer.Interval = m_DataPanelWindow.GeneralSettings.ToolTipShowDuration;
						}
					}
					else
					{
						m_Tooltip.IsOpen = false;
						m_Tooltip = null;

						if ( m_Timer != null )
						{
							m_Timer.Stop();
						}
					}
				} ));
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
			// The whole update sits in one try, so a failure partway through, such as a color that
			// cannot be parsed, leaves the later steps, including the command image, unapplied.
			try
			{
				SetSize();

				rcBackgroundImage.Opacity = m_DataPanelWindow.GeneralSettings.PaletteCategoryOpacity;
				BitmapImage bitMapImage = m_DataPanelWindow.BitmapUtils.GetImage( m_DataPanelWindow.GeneralSettings.Image, m_DataPanelWindow.ResourceDllName );
				if ( bitMapImage != null )
				{
					rcBackgroundImage.Fill = new ImageBrush( bitMapImage );
				}
  
				rcBackground.Opacity = m_DataPanelWindow.GeneralSettings.PaletteCategoryOpacity;
				SolidColorBrush br = new SolidColorBrush();
				br.Color = (System.Windows.Media.Color) System.Windows.Media.ColorConverter.ConvertFromString(m_DataPanelWindow.GeneralSettings.PaletteCategoryBkgColor);
				rcBackground.Fill = br;

				// Unlike the tab, there is a single image, and it is applied directly on every
				// update.
				rcImage.Fill = new ImageBrush( m_DataPanelWindow.BitmapUtils.GetImage( m_strImageId, m_DataPanelWindow.ResourceDllName ));
			}
			catch	( System.Exception )
			{
			}
		}

		private void SetSize()
		{
			try
			{
				// The size is fixed and does not depend on PaletteCategoryWidth or
				// PaletteCategoryHeight.
				Width = 27;
				Height = 27;
			}
			catch	( System.Exception )
			{
			}
		}

		private void ucPaletteCategory_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				// This runs on mouse-up, so the command is issued when the button is released, not
				// when it is pressed.
				m_DataPanelWindow.IssueCommand( m_nCommandId );
			}
			catch ( System.Exception )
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
					// Only the timer is disposed, and m_Timer is not set to null.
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
