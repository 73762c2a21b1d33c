/*
 * Supplies views to the dialog framework through MEF. ViewFactory creates a fresh ViewProxy, which
 * holds at most one window and shows it modally, modelessly or as a floating fly bar. Each show
 * method returns early while m_window is set. CloseView only closes the window; the field is
 * cleared by assigning null to WindowInstance.
 */
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;

namespace Autodesk.Revit.GeneratedUi.Generator.Wpf
{
	[Export(typeof(IViewFactory))]
	class ViewFactory : IViewFactory
	{
		public IViewProxy Generate()
		{
			return new ViewProxy();
		}
	}

	class ViewProxy : IViewProxy
	{
		private Window? m_window = null;

		object? IViewProxy.WindowInstance
		{
			get => m_window;
			// Values other than null that are not a Window are ignored, leaving the previous
			// window in place.
			set
			{
				if (value == null)
				{
					m_window = null;
					return;
				}

				if (value is Window pWnd)
				{
					m_window = pWnd;
				}
			}
		}

		/// <summary>
		/// Returns -1 if a window is already held or ShowDialog returns null, 0 on a false result,
		/// and the dialog's own Result on true.
		/// </summary>
		int IViewProxy.DoModal(IDialog dialog, nint ownerHWnd)
		{
			// Dialog already open
			if (m_window != null) { return -1; }

			m_window = new DialogInstance(dialog);

			new WindowInteropHelper(m_window).Owner = ownerHWnd;

			bool? dialogResult = m_window.ShowDialog();
			if (!dialogResult.HasValue) { return -1; }

			return dialogResult.Value ? ((IDialogUiAccessor)dialog).Result : 0;
		}

		void IViewProxy.DoModeless(IDialog dialog, nint ownerHWnd)
		{
			// Dialog already open
			if (m_window != null) { return; }

			m_window = new DialogInstance(dialog);

			// Here a zero handle means no owner is set, whereas DoModal and DoFlyBar assign the
			// owner unconditionally.
			if(ownerHWnd != IntPtr.Zero)
            {
				new WindowInteropHelper(m_window).Owner = ownerHWnd;
			}

			m_window.Show();
		}

		void IViewProxy.DoFlyBar(IDialog dialog, nint ownerHWnd)
		{
			// Flybar already open
			if (m_window != null) { return; }

			m_window = new DialogInstance(dialog);

			{
				var wnd = m_window;
				m_window.WindowStyle = WindowStyle.None;
				m_window.AllowsTransparency = true;
				m_window.Opacity = 0.4;

				// Without FrameworkElement content, the window is dropped and never shown.
				if (m_window.Content is not FrameworkElement content) { m_window = null; return; }


				// The existing content moves to column 1, and a 20-pixel dark gray strip in column
				// 0 serves as the drag handle. The window stays at 0.4 opacity until the mouse
				// enters it.
				Grid outerGrid = new Grid();
				outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				wnd.Content = outerGrid;

				Grid.SetColumn(content, 1);
				outerGrid.Children.Add(content);

				Border moveHandle = new Border { Width = 20 };
				moveHandle.Background = Brushes.DarkGray;

				Grid.SetColumn(moveHandle, 0);
				outerGrid.Children.Add(moveHandle);

				moveHandle.MouseLeftButtonDown += (s, e) => wnd.DragMove();
				m_window.MouseEnter += (s, e) => wnd.Opacity = 1;
				m_window.MouseLeave += (s, e) => wnd.Opacity = 0.4;
			}


			new WindowInteropHelper(m_window).Owner = ownerHWnd;

			m_window.Show();
		}

		void IViewProxy.CloseView()
		{
			m_window?.Close();
		}

		/// <summary>
		/// Looks up the element registered under Id in the DialogInstance's ElementDict. Returns
		/// false for an empty Id, a window that is not a DialogInstance, an unknown Id, or a failed
		/// Focus call.
		/// </summary>
		public bool SetFocus(string Id)
		{
			if (!string.IsNullOrEmpty(Id))
			{
				if (m_window is DialogInstance di)
				{
					if (di.ElementDict.TryGetValue(Id, out var fe))
					{
						return fe.Focus();
					}
				}
			}

			return false;
		}
	}
}
