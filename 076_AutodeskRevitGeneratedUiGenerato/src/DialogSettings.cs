/*
 * Persists a dialog window's position and size as a user-scoped Rect and reapplies it when the
 * dialog opens, following the dialog model's startup location and resize mode. Saving records the
 * normal-state bounds, and applying restores only the dimensions that the model allows to change.
 */
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;
using Autodesk.UI.Windows;
using Autodesk.UI.Windows.Settings;
using System.Windows;

namespace Autodesk.Revit.GeneratedUi.Generator.Wpf
{
	class DialogSettings : WindowSettings
	{
		public DialogSettings(Window window) : base(window)
		{
		}

		/// <summary>
		/// Stored per user; the default deserializes to Rect.Empty, which OnApplySettings treats as
		/// nothing saved.
		/// </summary>
		[System.Configuration.UserScopedSetting()]
		[System.Configuration.DefaultSettingValue("Empty")]		
		public Rect DialogBounds
		{
			get
			{
				return ((Rect)(this["DialogBounds"]));
			}
			set
			{
				this["DialogBounds"] = value;
			}
		}

		protected override void OnApplySettings()
		{
			// Ignore coordinates if startup location is not manual and resizing is disabled both ways
			if (!DialogBounds.IsEmpty)
			{
				// The model is read from the window's DataContext, so without an IDialog there no
				// saved value is applied.
				var dialogModel = Window?.DataContext as IDialog;

				if(dialogModel != null)
				{
					if (dialogModel.StartupLocation != DialogStartupLocation.Manual &&
						dialogModel.ResizeMode == DialogResizeMode.NoResize)
					{ return; }

					// The saved rectangle passes through FitRectOnScreen before use, and the
					// window position is taken from the result only for a manual startup location.
					Rect bounds = DialogBounds.FitRectOnScreen();

					if (dialogModel.StartupLocation == DialogStartupLocation.Manual)
					{
						Window.Left = bounds.Left;
						Window.Top = bounds.Top;
					}

					if (dialogModel.ResizeMode == DialogResizeMode.CanResize)
					{
						Window.SizeToContent = SizeToContent.Manual;
						Window.Width = bounds.Width;
						Window.Height = bounds.Height;
					}
					else if (dialogModel.ResizeMode == DialogResizeMode.HorizontalResizeOnly)
					{
						Window.SizeToContent = SizeToContent.Manual;
						Window.Width = bounds.Width;
						// When the model height is unset (NaN), the window keeps the saved width
						// but goes back to sizing its height to content. For example, saved bounds
						// of 400x300 with a NaN model height give a width of 400 and a
						// content-driven height.
						if (double.IsNaN(dialogModel.Height))
						{ Window.SizeToContent = SizeToContent.Height; }
					}
					else if (dialogModel.ResizeMode == DialogResizeMode.VerticalResizeOnly)
					{
						Window.SizeToContent = SizeToContent.Manual;
						Window.Height = bounds.Height;
						if (double.IsNaN(dialogModel.Width))
						{ Window.SizeToContent = SizeToContent.Width; }
					}
				}
			}
		}

		protected override void OnSaveSettings()
		{
			// Reset old settings
			WindowBounds = Rect.Empty;
			WindowMaximized = false;

			// Without a window, DialogBounds keeps its previous value even though the inherited
			// bounds were already cleared.
			if (Window == null) { return; }


			// When the window is maximized or minimized, RestoreBounds holds the normal-state
			// rectangle, so a maximized size is never stored as the normal size.
			DialogBounds = Window.WindowState == WindowState.Normal
				? new Rect(Window.Left, Window.Top, Window.ActualWidth, Window.ActualHeight)
				: Window.RestoreBounds;
		}
	}
}
