/*
 * A two-column table with one row per verification step: a label in column 0 and a status picture
 * in column 1. Initialize builds the rows, the controls and a VerificationData record that mirrors
 * each row's text and state. SetState and SetText update the controls and that record together.
 * SetData replaces the record and rebuilds the rows when the row count differs.
 * SetBreakInfoAndHide turns one row into a message and hides the rows after it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ResultsExploration.Common;

namespace ResultsExplorer.Controls
{
	public class VerificationTablePanel : TableLayoutPanel
	{
		/// <summary>
		/// Info shows the row's text in a regular font on an auto-sized row with no image. Hidden
		/// hides the label and clears the image but keeps the row's current height.
		/// </summary>
		public enum VerificationState
		{
			Unknown, InProgress, Verified, Failed, Info, Hidden
		}

		/// <summary>
		/// Text and State are parallel lists with one entry per row; SetData rejects data whose two
		/// counts differ.
		/// </summary>
		public class VerificationData
		{
			private VerificationData()
			{ }

			/// <summary>
			/// Both lists are filled to capacity with empty text and Unknown, so later writes by
			/// index land on existing entries.
			/// </summary>
			public VerificationData(int capacity)
			{
				Text = new List<string>(capacity);
				State = new List<VerificationState>(capacity);
				
				for (int i=0; i<capacity; i++)
				{
					Text.Add(string.Empty);
					State.Add(VerificationState.Unknown);
				}
			}
			
			public List<string> Text { get; set; }
			public List<VerificationState> State { get; set; }
		}

		#region [Controls]
		/// <summary>
		/// Element i is the control in row i; both arrays have the same length as the label list
		/// given to Initialize.
		/// </summary>
		private Label[] verificationLabels;
		private PictureBox[] verificationPictureBoxes;

		private VerificationData verificationData = null;
		#endregion

		#region [CTOR]
		public VerificationTablePanel()
		{
			// Sizes are scaled by the horizontal DPI factor; for example, a factor of 1.5 gives
			// 75-pixel rows.
			DefaultRowHeight = 50 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X);
			DefaultState = VerificationState.Unknown;

			// These work as a 75/25 percent split unless AbsoluteWidth is set before Initialize,
			// in which case they are pixel widths (see SetColumns).
			ColumnWidthLabel = 75 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X);
			ColumnWidthPicture = 25 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X);
			AbsoluteWidth = false;
		}
		#endregion

		#region [Members]
		public float DefaultRowHeight { get; set; }
		public float ColumnWidthLabel { get; set; }
		public float ColumnWidthPicture { get; set; }
		public bool AbsoluteWidth { get; set; }
		public VerificationState DefaultState { get; set; }
		#endregion

		#region [Methods]
		public void Initialize(List<string> labels)
		{
			Initialize(labels, DefaultState);
		}

		/// <summary>
		/// A null or empty list returns at once and leaves any earlier rows and data in place.
		/// </summary>
		public void Initialize(List<string> labels, VerificationState initialState)
		{
			if (labels.IsNullOrEmpty())
				return;

			SetColumns();
			
			int rSize = labels.Count;

			verificationLabels = new Label[rSize];
			verificationPictureBoxes = new PictureBox[rSize];
			verificationData = new VerificationData(rSize);

			// One row more than there are labels; the extra last row gets a 100 percent style, so
			// it takes up the leftover height and the step rows keep their fixed height.
			RowCount = rSize + 1;
			RowStyles.Clear();
			Controls.Clear();

			for (int i = 0; i < rSize; i++)
			{
				this.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, DefaultRowHeight));

				verificationLabels[i] = CreateLabel(labels[i]);
				this.Controls.Add(verificationLabels[i], 0, i);
				verificationPictureBoxes[i] = CreatePictureBox();
				this.Controls.Add(verificationPictureBoxes[i], 1, i);

				verificationData.Text[i] = labels[i];
				verificationData.State[i] = initialState;
			}

			// The loop has already stored the states; this call applies the fonts, images and row
			// heights for them.
			SetStateAll(initialState);

			this.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
		}

		/// <summary>
		/// Example with 5 rows and index 2: row 2 becomes Info with the message, and rows 3 and 4
		/// become Hidden. Only the upper bound of index is checked.
		/// </summary>
		public void SetBreakInfoAndHide(int index, string info, bool hide = true)
		{
			if (index > verificationLabels.Count() - 1 || index > verificationPictureBoxes.Count() - 1)
				return;

			SetState(index, VerificationState.Info);

			SetText(index, info);

			if (hide)
			{
				for (int i = (index + 1); i < verificationLabels.Count(); i++)
				{
					SetState(i, VerificationState.Hidden);
				}
			}
		}
		
		public void SetStateAll (VerificationState state)
		{
			if (verificationLabels.IsNullOrEmpty() || verificationPictureBoxes.IsNullOrEmpty())
				return;

			for (int i = 0, c=verificationLabels.Count (); i<c; i++)
			{
				SetState (i, state);
			}
		}

		public void SetData (VerificationData data)
		{
			// The stored data is replaced before the checks below, so GetData returns the passed
			// object even when it is rejected.
			verificationData = data;

			if (data == null ||
				data.Text.IsNullOrEmpty () || data.State.IsNullOrEmpty () || data.Text.Count != data.State.Count)
				return;

			// After a rebuild the labels already show data.Text, so only the states need applying.
			bool fresh = false;
			if (verificationLabels==null || verificationPictureBoxes==null ||
				verificationLabels.Count() != data.Text.Count)
			{
				Initialize(data.Text);
				fresh = true;
			}

			for (int i = 0, c=data.Text.Count; i<c; i++)
			{
				if (!fresh)
					SetText(i, data.Text[i]);
				SetState(i, data.State[i]);
			}
			
			// Initialize created a fresh VerificationData, so this points the panel back at the
			// caller's object, and later SetState and SetText calls write into it.
			this.verificationData = data;
		}

		public VerificationData GetData ()
		{
			return verificationData;
		}

		public void SetState(int index, VerificationState state)
		{
			// An index beyond the recorded rows is ignored entirely.
			if (verificationData == null || verificationData.State.IsNullOrEmpty () || verificationData.State.Count <= index)
				return;
			
			if (!verificationLabels.IsNullOrEmpty() && verificationLabels.Count() > index &&
				!verificationPictureBoxes.IsNullOrEmpty() && verificationPictureBoxes.Count() > index)
			{
				switch (state)
				{
					case VerificationState.Unknown:
						verificationLabels[index].Visible = true;
						verificationLabels[index].Enabled = false;
						// Each visible state resets the row to its fixed height, undoing an
						// AutoSize row left by Info.
						this.RowStyles[index] = new RowStyle(System.Windows.Forms.SizeType.Absolute, DefaultRowHeight);
						verificationLabels[index].Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 8F, System.Drawing.FontStyle.Bold);
						verificationPictureBoxes[index].Image = null;
						break;
					case VerificationState.InProgress:
						verificationLabels[index].Visible = true;
						verificationLabels[index].Enabled = true;
						this.RowStyles[index] = new RowStyle(System.Windows.Forms.SizeType.Absolute, DefaultRowHeight);
						verificationLabels[index].Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 8F, System.Drawing.FontStyle.Bold);
						// A new scaled bitmap is built on each call; Refresh repaints the picture
						// at once.
						verificationPictureBoxes[index].Image = GetImageWithActualResolution(ResultsExplorer.Resources.Resources.progress);
						verificationPictureBoxes[index].Refresh();
						break;
					case VerificationState.Verified:
						verificationLabels[index].Visible = true;
						verificationLabels[index].Enabled = true;
						this.RowStyles[index] = new RowStyle(System.Windows.Forms.SizeType.Absolute, DefaultRowHeight);
						verificationLabels[index].Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 8F, System.Drawing.FontStyle.Bold);
						verificationPictureBoxes[index].Image = GetImageWithActualResolution(ResultsExplorer.Resources.Resources.done);
						verificationPictureBoxes[index].Refresh();
						break;
					case VerificationState.Failed:
						verificationLabels[index].Visible = true;
						verificationLabels[index].Enabled = false;
						this.RowStyles[index] = new RowStyle(System.Windows.Forms.SizeType.Absolute, DefaultRowHeight);
						verificationLabels[index].Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 8F, System.Drawing.FontStyle.Bold);
						verificationPictureBoxes[index].Image = GetImageWithActualResolution(ResultsExplorer.Resources.Resources.failed);
						verificationPictureBoxes[index].Refresh();
						break;
					case VerificationState.Info:
						verificationLabels[index].Visible = true;
						verificationLabels[index].Enabled = true;
						// AutoSize lets the row grow to fit a longer message.
						this.RowStyles[index] = new RowStyle(System.Windows.Forms.SizeType.AutoSize);
						verificationLabels[index].Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 8F, System.Drawing.FontStyle.Regular);
						verificationPictureBoxes[index].Image = null;
						break;
					case VerificationState.Hidden:
						verificationLabels[index].Visible = false;
						verificationLabels[index].Enabled = true;
						verificationPictureBoxes[index].Image = null;
						break;
					default:
						break;
				}
			}
			// The state is recorded even when the control arrays are too short to show it.
			verificationData.State[index] = state;
		}

		public void SetText(int index, string text)
		{
			if (verificationData == null || verificationData.Text.IsNullOrEmpty () || verificationData.Text.Count <= index)
				return;

			// Text is recorded even when no label exists at that position.
			if (verificationLabels.Count () > index)
				verificationLabels[index].Text = text;

			verificationData.Text[index] = text;
		}

		/// <summary>
		/// Texts are applied by position; entries past the last row are dropped by SetText's range
		/// check.
		/// </summary>
		public void SetText(List<string> text)
		{
			if (text.IsNullOrEmpty ())
				return;

			for (int i = 0, c=text.Count; i<c; i++)
			{
				SetText(i, text[i]);
			}
		}
		#endregion

		#region [Helpers]
		private PictureBox CreatePictureBox()
		{
			PictureBox pb = new PictureBox();
			pb.SizeMode = PictureBoxSizeMode.AutoSize;
			pb.Anchor = System.Windows.Forms.AnchorStyles.Left;
			return pb;
		}

		private Label CreateLabel(string text)
		{
			Label lab = new Label();
			lab.AutoSize = true;
			lab.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 8F, System.Drawing.FontStyle.Bold);
			lab.Text = text;
			lab.Anchor = System.Windows.Forms.AnchorStyles.Left;
			return lab;
		}

		/// <summary>
		/// The canvas size is the source size times the DPI factors (24×24 at 1.5 gives 36×36), and
		/// the source is drawn at the top-left corner.
		/// </summary>
		private Image GetImageWithActualResolution (Image srcImg)
		{
			int wRes = (int)(srcImg.Width * ScreenResolution.GetDpiFactor (ScreenResolution.DIR.DIR_X));
			int hRes = (int)(srcImg.Height * ScreenResolution.GetDpiFactor (ScreenResolution.DIR.DIR_Y));
			Bitmap bmpSave = new Bitmap (wRes, hRes);
			Graphics gSave = Graphics.FromImage (bmpSave);
			gSave.DrawImage (srcImg, 0, 0);

			return bmpSave;
		}

		/// <summary>
		/// Both columns share one SizeType, so the two widths are either both pixels or both
		/// percentages.
		/// </summary>
		private void SetColumns ()
		{
			ColumnCount = 2;

			ColumnStyles.Clear ();
			ColumnStyles.Add (new ColumnStyle (AbsoluteWidth ? System.Windows.Forms.SizeType.Absolute : System.Windows.Forms.SizeType.Percent, ColumnWidthLabel));
			ColumnStyles.Add (new ColumnStyle (AbsoluteWidth ? System.Windows.Forms.SizeType.Absolute : System.Windows.Forms.SizeType.Percent, ColumnWidthPicture));
		}
		#endregion

	}
}
