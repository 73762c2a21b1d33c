/*
 * Exposes a COM-visible manager that a host uses to build and fill a data panel window. Initialize
 * creates the DataPanelWindow and ties it to the host's window handle. AddPanel and AddCommand
 * return ids that later calls use to route data, and commands go back to the host through the
 * proxy set by SetDataPanelManagerProxy. Window calls go through the window's Dispatcher: they run
 * directly on the UI thread, otherwise through a blocking Invoke, except ClearDataPanel, which
 * queues with BeginInvoke. Exceptions are swallowed, so a failure shows only as a default out
 * value (-1 for ids, 0 for flags) or as no effect.
 */
using System.Runtime.InteropServices;

namespace Advance.AdvDataPanel
{
	[Guid("7B374BC7-A9D0-4BF5-ACE0-54452D97D6BA")]
	[ComVisible(true)]
	public class AdvDataPanelManager : IAdvDataPanelManager, Advance.AdvPalette.IAdvUXVersion, System.IDisposable
	{
		/// <summary>
		/// IsVersionCompatible accepts only this exact value; a caller passing 1 or 3 gets 0.
		/// </summary>
		private int								m_nCurrentVersion = 2;	// This is the Version supported by this dll (initial version = 0)
		/// <summary>
		/// Set by SetDataPanelManagerProxy; while it is null, IssueCommand is dropped and
		/// IsCommandActive reports 0.
		/// </summary>
		private IAdvDataPanelManagerProxy		m_DataPanelManagerProxy = null;
		/// <summary>
		/// Created in Initialize; every public window call checks it for null and does nothing if
		/// Initialize was never called or the constructor threw.
		/// </summary>
		private DataPanelWindow					m_DataPanelWindow;		 // the main window


		#region IAdvDataPanelManager Members

		public void IsVersionCompatible( int nVersion, out int nIsCompatible )
		{
			nIsCompatible = ( nVersion == m_nCurrentVersion ) ? 1 : 0;
		}

		public void Initialize(System.IntPtr parentHwnd, string strThemeDataPath, string strRegistryPath, string strResourcePath, string strResourceDllName)
		{
			try
			{
				// If the constructor throws, the empty catch leaves the field unassigned, so later
				// calls silently become no-ops.
				m_DataPanelWindow = new DataPanelWindow( this, strThemeDataPath, strRegistryPath, strResourcePath, strResourceDllName);
				m_DataPanelWindow.HwndParent = parentHwnd;
				System.Windows.Interop.WindowInteropHelper parentHelper = new System.Windows.Interop.WindowInteropHelper( m_DataPanelWindow );
				// WindowInteropHelper lets a native Win32 handle be the owner, which the WPF
				// Window.Owner property cannot take.
				parentHelper.Owner = parentHwnd;// we need owner to have modeless window above the owner
			}
			catch	( System.Exception )
			{
			}
		}

		public void SetDataPanelManagerProxy( IAdvDataPanelManagerProxy dataPanelManagerProxy )
		{
			m_DataPanelManagerProxy = dataPanelManagerProxy;
		}
		
		public void AddPanel( string strName, string strActiveImageId, string strInActiveImageId, out int nPanelId )
		{
			// -1 is what the caller gets when the window is missing or the call throws.
			nPanelId = -1;
			try
			{
				if ( m_DataPanelWindow != null )
				{
					int nId = -1;

					if ( m_DataPanelWindow.Dispatcher.CheckAccess() ) 
					{
						m_DataPanelWindow.AddPanel( strName, strActiveImageId, strInActiveImageId, out nId );
					}
					else
					{
						// Invoke blocks until the lambda has run on the UI thread, so the captured
						// nId already holds the new id when it is read below.
						m_DataPanelWindow.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
						{
							m_DataPanelWindow.AddPanel( strName, strActiveImageId, strInActiveImageId, out nId );
						}));
					}

					nPanelId = nId;
				}
			}
			catch	( System.Exception )
			{
			}
		}

		public void AddCommand( int nPanelId, string strName, string strImageId, eCommandsTriggerType nCommandTriggerType, out int nCommandId )
		{
			nCommandId = -1;
			try
			{
				if ( m_DataPanelWindow != null )
				{
					int nId = -1;
					if ( m_DataPanelWindow.Dispatcher.CheckAccess() ) 
					{
						m_DataPanelWindow.AddCommand( nPanelId, strName, strImageId, nCommandTriggerType, out nId );
					}
					else
					{
						m_DataPanelWindow.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
						{
							m_DataPanelWindow.AddCommand( nPanelId, strName, strImageId, nCommandTriggerType, out nId );
						}));
					}

					nCommandId = nId;
				}

			}
			catch	( System.Exception )
			{
			}
		}

		public void IssueCommand( int nPanelId, int nCommandId, string strCommand )
		{
			try
			{
				if ( m_DataPanelManagerProxy != null )
				{
					// Forwarded on the caller's thread, without going through the dispatcher like
					// the window calls do.
					m_DataPanelManagerProxy.IssueCommand( nPanelId, nCommandId, strCommand );
				}
			}
			catch	( System.Exception )
			{
			}
		}

		public void AddXMLDataToPanel( string strDataFullFileName, int nPanelId )
		{
			try
			{
				if ( m_DataPanelWindow != null )
				{
					if ( m_DataPanelWindow.Dispatcher.CheckAccess() ) 
					{
						// Loading a file also shows a hidden or collapsed window before the data
						// is added.
						if ( m_DataPanelWindow.Visibility != System.Windows.Visibility.Visible )
						{
							m_DataPanelWindow.Visibility = System.Windows.Visibility.Visible;
						}

						m_DataPanelWindow.AddDataToPanel( strDataFullFileName, nPanelId );
					}
					else
					{
						m_DataPanelWindow.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
						{
							if ( m_DataPanelWindow.Visibility != System.Windows.Visibility.Visible )
							{
								m_DataPanelWindow.Visibility = System.Windows.Visibility.Visible;
							}

							m_DataPanelWindow.AddDataToPanel( strDataFullFileName, nPanelId );
						}));
					}
				}
			}
			catch	( System.Exception )
			{
			}
		}


		public void AddDataToPanel( string strId, string strData, int nPanelId )
		{
			try
			{
				if ( m_DataPanelWindow != null )
				{
					if ( m_DataPanelWindow.Dispatcher.CheckAccess() ) 
					{
						m_DataPanelWindow.AddDataToPanel( strId, strData, nPanelId );
					}
					else
					{
						m_DataPanelWindow.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
						{
							m_DataPanelWindow.AddDataToPanel( strId, strData, nPanelId );
						}));
					}
				}
			}
			catch	( System.Exception )
			{
			}
		}

		public void ShowDataPanel( bool bShowWindow )
		{
			try
			{
				if ( m_DataPanelWindow != null )
				{
					if ( m_DataPanelWindow.Dispatcher.CheckAccess() ) 
					{
						// Hiding uses Collapsed, and only showing reselects the current category.
						m_DataPanelWindow.Visibility = ( bShowWindow == true ) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
						if ( bShowWindow )
						{
							m_DataPanelWindow.SetCurrentCategory();
						}
					}
					else
					{
						m_DataPanelWindow.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
						{
							m_DataPanelWindow.Visibility = ( bShowWindow == true ) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
							if ( bShowWindow )
							{
								m_DataPanelWindow.SetCurrentCategory();
							}
						}));
					}
				}
			}
			catch	( System.Exception )
			{
			}
		}

		public void ClearDataPanel()
		{
			try
			{
				if ( m_DataPanelWindow != null )
				{
					if ( m_DataPanelWindow.Dispatcher.CheckAccess() ) 
					{
						m_DataPanelWindow.Clear();
					}
					else
					{
						// Unlike the other calls, this one is queued with BeginInvoke: from a
						// background thread it returns before the panel is cleared, and an
						// exception inside Clear is not caught here.
						m_DataPanelWindow.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
						{
							m_DataPanelWindow.Clear();
						}));
					}
				}
			}
			catch	( System.Exception )
			{
			}
		}

        public void AllowMultiSelect(bool bAllow, int nPanelId)
        {
            try
            {
                if (m_DataPanelWindow != null)
                {
                    if (m_DataPanelWindow.Dispatcher.CheckAccess())
                    {
                        m_DataPanelWindow.AllowMultiSelect(bAllow, nPanelId);
                    }
                    else
                    {
                        m_DataPanelWindow.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                {
                    m_DataPanelWindow.AllowMultiSelect(bAllow, nPanelId);
                }));
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

		public void IsVisible( out int nIsVisible )
		{
			nIsVisible = 0;

			try
			{
				if ( m_DataPanelWindow != null )
				{
					// Reading Visibility is sent to the UI thread, like the other calls.
					int nVisible = 0;
					if ( m_DataPanelWindow.Dispatcher.CheckAccess() ) 
					{
						// 1 only for Visible; Hidden and Collapsed both give 0.
						nVisible = ( m_DataPanelWindow.Visibility == System.Windows.Visibility.Visible) ? 1 : 0;
					}
					else
					{
						m_DataPanelWindow.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
						{
							nVisible = ( m_DataPanelWindow.Visibility == System.Windows.Visibility.Visible) ? 1 : 0;
						}));
					}
					nIsVisible = nVisible;
				}
			}
			catch	( System.Exception )
			{
			}
		}

		#endregion

		#region Internal Utility

		internal void IsCommandActive( out int isCommandActive )
		{
			// Not wrapped in try, so an exception from the proxy reaches the internal caller; with
			// no proxy the answer stays 0.
			isCommandActive = 0;
			if ( m_DataPanelManagerProxy != null )
			{
				m_DataPanelManagerProxy.IsCommandActive( out isCommandActive );
			}
		}
	
		#endregion 
		#region IDisposable Members

		protected virtual void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( m_DataPanelWindow != null )
				{
					// Only the window is disposed; the proxy reference is held but not released.
					m_DataPanelWindow.Dispose();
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
