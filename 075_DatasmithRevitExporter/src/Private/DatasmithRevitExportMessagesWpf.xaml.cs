/*
 * Shows export messages in a child window whose position and size are kept across instances in
 * static fields. The first window is centered on a point given in device pixels, and every later
 * window reopens where the last one was closed. Clear empties the text box and then runs the
 * optional callback from the caller.
 */
using System;
using System.Windows;
using System.ComponentModel;
using Autodesk.UI.Windows;

namespace DatasmithRevitExporter.Private
{
	public partial class DatasmithRevitExportMessagesWpf : ChildWindow
	{
		readonly Action m_onClear;

		static bool m_sClosedBefore;

		static Point m_sShowLocation;

		static Size m_sShowSize;

		public DatasmithRevitExportMessagesWpf(Point wndCenter, Action onClear)
		{
			InitializeComponent();
			m_onClear = onClear;

			WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
			if (!m_sClosedBefore)
			{
				m_sShowSize.Width = Width;
				m_sShowSize.Height = Height;

				using (var graph = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
				{
					// Converts the device-pixel center to 96-DPI units and subtracts half the
					// size. For example, at 144 DPI a center X of 1500 becomes 1000, and with a
					// width of 400 the Left is 800.
					m_sShowLocation.X = wndCenter.X * 96d / graph.DpiX - m_sShowSize.Width / 2d;
					m_sShowLocation.Y = wndCenter.Y * 96d / graph.DpiY - m_sShowSize.Height / 2d;
				}
			}

			Left = m_sShowLocation.X;
			Top = m_sShowLocation.Y;
			Width = m_sShowSize.Width;
			Height = m_sShowSize.Height;
		}

		public String Messages
		{
			get
			{
				return m_msgBox.Text;
			}
			set
			{
				m_msgBox.Text = value;
				m_msgBox.SelectionStart = 0;
			}
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);

			m_sClosedBefore = true;
			m_sShowLocation = new Point(Left, Top);
			m_sShowSize = new Size(Width, Height);
		}

		void Close_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		void Clear_Click(object sender, RoutedEventArgs e)
		{
			m_msgBox.Clear();
			if (m_onClear != null)
			{
				m_onClear();
			}
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);
		}
	}
}
