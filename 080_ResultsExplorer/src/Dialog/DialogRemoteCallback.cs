using System.Windows.Forms;

using ResultsExplorer.GridTree;

namespace ResultsExplorer.Dialog
{
	/// <summary>
	/// used to access GUI-elements in forms from non UI-threads
	/// </summary>
	public class DialogRemoteCallback
	{
		#region [DELEGATES]
		delegate void RefreshControlCallback(Control control);
		delegate void FocusControlCallback(Control control);
		delegate void SetVisibleCallback(Control control, bool visible);
		delegate void SetVisibleCallbackItem(ToolStripItem item, bool visible);
		delegate void SetTextCallback(ToolStripItem item, string value);
		delegate void SetImageCallback(PictureBox pbox, System.Drawing.Image image);
		delegate void SetEnabledCallback(Control control, bool enabled);


		delegate void SetProgressValueCallback (ToolStripProgressBar progress, int percent);
		delegate void SetProgressMinCallback (ToolStripProgressBar progress, int min);
		delegate void SetProgressMaxCallback (ToolStripProgressBar progress, int max);
		delegate void SetProgressStepCallback (ToolStripProgressBar progress, int step);
		delegate void SetProgressPerformStepCallback (ToolStripProgressBar progress);

		delegate void InvalidateCellCallback (DataGridView grid, IGridTreeCell cell);
		#endregion

		/// <summary>
		/// All marshalled calls go through this form's Invoke, so it must have a handle; a null
		/// form turns every public method into a no-op.
		/// </summary>
		private Form parentForm;

		#region [CTOR]
		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="form"></param>
		public DialogRemoteCallback (Form form)
		{
			parentForm = form;
		}
		#endregion

		#region [Callbacks]

		/// <summary>
		/// Refreshes the specified control
		/// </summary>
		/// <param name="control"></param>
		public void Refresh (Control control)
		{
			if (parentForm == null || control == null)
				return;

			// Invoke is synchronous: the calling worker thread blocks until the UI thread has run
			// the update, so calling this from the UI thread's own wait would deadlock.
			if (MustInvoke (control))
				parentForm.Invoke (new DialogRemoteCallback.RefreshControlCallback (DoRefreshControl), control);
			else
				DoRefreshControl (control);
		}

		/// <summary>
		/// Focuses the specified control
		/// </summary>
		/// <param name="control"></param>
		public void Focus (Control control)
		{
			if (parentForm == null || control == null)
				return;

			if (MustInvoke (control))
				parentForm.Invoke (new DialogRemoteCallback.FocusControlCallback (DoFocusControl), control);
			else
				DoFocusControl (control);
		}

		/// <summary>
		/// Enables or disables the specified control
		/// </summary>
		/// <param name="control"></param>
		/// <param name="enabled"></param>
		public void Enable  (Control control, bool enabled)
		{
			if (parentForm == null || control == null)
				return;

			if (MustInvoke (control))
				parentForm.Invoke (new DialogRemoteCallback.SetEnabledCallback (DoSetEnabled), new object[] { control, enabled });
			else DoSetEnabled (control, enabled);
		}

		/// <summary>
		/// Sets the image of a picture box
		/// </summary>
		/// <param name="pbox"></param>
		/// <param name="image"></param>
		public void SetImage(PictureBox pbox, System.Drawing.Image image)
		{
			if (parentForm == null || pbox == null)
				return;

			if (MustInvoke (pbox))
				parentForm.Invoke (new DialogRemoteCallback.SetImageCallback (DoSetImage), new object[] { pbox, image });
			else DoSetImage (pbox, image);
		}

		/// <summary>
		/// Shows or hides the specified item
		/// </summary>
		/// <param name="item"></param>
		/// <param name="visible"></param>
		public void SetVisible (ToolStripItem item, bool visible)
		{
			if (parentForm == null || item == null)
				return;

			// ToolStripItem is not a Control, so the thread check uses its Owner; an item not yet
			// placed on a strip has a null Owner and is then updated directly on the calling
			// thread.
			if (MustInvoke (item.Owner))
				parentForm.Invoke (new DialogRemoteCallback.SetVisibleCallbackItem (DoSetVisibleItem), new object[] { item, visible });
			else DoSetVisibleItem (item, visible);
		}

		/// <summary>
		/// Shows or hides the specified control
		/// </summary>
		/// <param name="control"></param>
		/// <param name="visible"></param>
		public void SetVisible (Control control, bool visible)
		{
			if (parentForm == null || control == null)
				return;

			if (MustInvoke (control))
				parentForm.Invoke (new DialogRemoteCallback.SetVisibleCallback (DoSetVisible), new object[] { control, visible });
			else DoSetVisible (control, visible);
		}

		/// <summary>
		/// Sets the text of the specified item
		/// </summary>
		/// <param name="item"></param>
		/// <param name="value"></param>
		public void SetText (ToolStripItem item, string value)
		{
			if (parentForm == null || item == null)
				return;

			if (MustInvoke (item.Owner))
				parentForm.Invoke (new DialogRemoteCallback.SetTextCallback (DoSetText), new object[] { item, value });
			else DoSetText (item, value);
		}

		/// <summary>
		/// Sets the value in percent of the specified progress
		/// </summary>
		/// <param name="progress"></param>
		/// <param name="percent"></param>
		public void SetProgressValue (ToolStripProgressBar progress, int percent)
		{
			if (parentForm == null || progress == null)
				return;

			// The thread check is made on the owning strip, not on the progress item itself.
			if (MustInvoke (progress.Owner))
				parentForm.Invoke (new DialogRemoteCallback.SetProgressValueCallback (DoSetProgressValue), new object[] { progress, percent });
			else DoSetProgressValue (progress, percent);
		}

		/// <summary>
		/// Sets the minimum of the underlying ProgressBar to min
		/// </summary>
		/// <param name="progress"></param>
		/// <param name="min"></param>
		public void SetProgressMin (ToolStripProgressBar progress, int min)
		{
			if (parentForm == null || progress == null)
				return;

			if (MustInvoke (progress.Owner))
				parentForm.Invoke (new DialogRemoteCallback.SetProgressMinCallback (DoSetProgressMin), new object[] { progress, min });
			else DoSetProgressMin (progress, min);
		}

		/// <summary>
		/// Sets the maximum of the underlying Progressbar to max
		/// </summary>
		/// <param name="progress"></param>
		/// <param name="max"></param>
		public void SetProgressMax (ToolStripProgressBar progress, int max)
		{
			if (parentForm == null || progress == null)
				return;

			if (MustInvoke (progress.Owner))
				parentForm.Invoke (new DialogRemoteCallback.SetProgressMaxCallback (DoSetProgressMax), new object[] { progress, max });
			else DoSetProgressMax (progress, max);
		}

		/// <summary>
		/// Sets the step by which the ProgressBar is incremented
		/// </summary>
		/// <param name="progress"></param>
		/// <param name="step"></param>
		public void SetProgressStep (ToolStripProgressBar progress, int step)
		{
			if (parentForm == null || progress == null)
				return;

			if (MustInvoke (progress.Owner))
				parentForm.Invoke (new DialogRemoteCallback.SetProgressStepCallback (DoSetProgressStep), new object[] { progress, step });
			else DoSetProgressStep (progress, step);
		}

		/// <summary>
		/// Advances the current position of the progress bar by the amount of the Step property
		/// </summary>
		/// <param name="progress"></param>
		public void PerformStep (ToolStripProgressBar progress)
		{
			if (parentForm == null || progress == null)
				return;

			if (MustInvoke (progress.Owner))
				parentForm.Invoke (new DialogRemoteCallback.SetProgressPerformStepCallback (DoPerformStep), new object[] { progress });
			else DoPerformStep (progress);
		}

		public void InvalidateCell (IGridTreeCell cell)
		{
			DataGridView parent = null;

			// The grid is found through the cell's owning row; a cell not yet attached to a row or
			// grid is silently skipped.
			if (parentForm == null || cell == null || (parent = cell.OwningGridTreeRow ()?.Grid) == null)
				return;

			if (MustInvoke (parent))
				parentForm.Invoke (new DialogRemoteCallback.InvalidateCellCallback (DoInvalidateCell), new object[] { parent, cell });
			else DoInvalidateCell (parent, cell);
		}
		#endregion

		#region [Implementation]
		private void DoInvalidateCell (DataGridView grid, IGridTreeCell cell)
		{
			// Only cells that really derive from DataGridViewCell can be invalidated; other
			// IGridTreeCell implementations are ignored.
			if (grid != null && cell is DataGridViewCell treeCell)
				grid.InvalidateCell (treeCell);
		}

		private void DoSetProgressValue (ToolStripProgressBar progress, int percent)
		{
			if (progress != null)
				progress.Value = percent;
		}

		private void DoSetProgressMin (ToolStripProgressBar progress, int min)
		{
			if (progress != null)
				progress.Minimum = min;
		}

		private void DoSetProgressMax (ToolStripProgressBar progress, int max)
		{
			if (progress != null)
				progress.Maximum = max;
		}

		private void DoSetProgressStep (ToolStripProgressBar progress, int step)
		{
			if (progress != null)
				progress.Step = step;
		}

		private void DoPerformStep (ToolStripProgressBar progress)
		{
			if (progress != null)
				progress.PerformStep ();
		}

		private void DoRefreshControl (Control control)
		{
			if (control != null)
				control.Refresh ();
		}

		private void DoFocusControl (Control control)
		{
			if (control != null)
				control.Focus ();
		}

		private void DoSetVisible (Control control, bool visible)
		{
			if (control != null)
				control.Visible = visible;
		}

		private void DoSetVisibleItem (ToolStripItem item, bool visible)
		{
			if (item != null)
				item.Visible = visible;
		}

		private void DoSetEnabled (Control control, bool enabled)
		{
			if (control != null)
				control.Enabled = enabled;
		}
		
		private void DoSetText (ToolStripItem item, string value)
		{
			if (item != null)
				item.Text = value;
		}

		private void DoSetImage (PictureBox pbox, System.Drawing.Image image)
		{
			if (pbox != null)
				pbox.Image = image;
		}
			
		/// <summary>
		/// InvokeRequired is false for a control with no handle yet, so such controls are updated
		/// directly on the calling thread.
		/// </summary>
		private bool MustInvoke (Control control)
		{
			return control != null && control.InvokeRequired && parentForm != null;
		}
		#endregion
	}
}
