/*
 * Paints and handles the tree-shaped cell of a grid row: dotted connector lines, an
 * expand/collapse box, an optional check box or radio button, the text, and an optional progress
 * background. Paint rebuilds the indentation geometry from the owning row's level and its parent
 * and sibling flags. It stores the glyph, check control and text hit rectangles relative to the
 * cell, and the mouse handlers test these against the cell-relative click location. A single click
 * on a parent's text is held back by a timer for the system double-click time, so a double click
 * can cancel it and expand the row instead. Check changes go through the Checked property, which
 * also mirrors the state into the row's data object.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ResultsExploration.Common;


namespace ResultsExplorer.GridTree {

	public class GridTreeNode : GridTreeTextBoxCell, IGridTreeProgressCell {

        /// <summary>
        /// Enables progress painting, which only takes effect while progressValue is above 0.
        /// </summary>
        public bool ProgressMode { get; set; }

		public enum ECheckState {
			Checked,
			Unchecked,
			Undefined
		}

		public enum EControlMode {
			None,
			CheckBox,
			RadioButton
		}

        #region data members

        /// <summary>
        /// Layout sizes in pixels, scaled once per cell by the vertical DPI factor and truncated by
        /// the int cast. At factor 1.0 they are 14, 20, 2, 8, 13 and 6; at 1.5, 13 * 1.5 = 19.5
        /// gives a check control of 19.
        /// </summary>
        private int Margin = (int) (14f * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_Y));
        private int Indent = (int)(20f * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_Y));
        private int Space = (int)(2f * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_Y));
        private int GlyphSize = (int)(8f * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_Y));
        private int CheckControlSize = (int)(13f * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_Y));
        private int CheckControlSpace = (int)(6f * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_Y));

        /// <summary>
        /// Hit areas rewritten on every paint, relative to the cell's top-left corner like the
        /// mouse event locations. Before the first paint they are empty, so clicks hit nothing.
        /// </summary>
        private Rectangle GlyphArea;
		private Rectangle CheckControlArea;
		private Rectangle TextArea;

        private ECheckState CheckState = ECheckState.Unchecked;
        public EControlMode ControlMode { get; set; }

        /// <summary>
        /// Progress in percent: 0 or below draws no progress, under 100 draws a bar filled to value
        /// / 100, and 100 or more draws the OK image.
        /// </summary>
        private double progressValue = 0;

        //used for double click
        Timer clickTimer;
        /// <summary>
        /// Set together with clickArgs when a click on a parent's text is deferred; both are
        /// cleared by the timer tick or by a double click.
        /// </summary>
        bool clickFlag;
        DataGridViewCellMouseEventArgs clickArgs;

        #endregion

        #region constructor

        public GridTreeNode(GridTreeRow row, GridTreeColumn column) : base(row, column) {
			IsVisible = true;
            ControlMode = EControlMode.CheckBox;
            
            this.clickFlag = false;
            this.clickTimer = new Timer();
            // Waiting the system double-click time lets a second click arrive as a double click
            // before the deferred single click runs.
            this.clickTimer.Interval = SystemInformation.DoubleClickTime;
            this.clickTimer.Tick += this.clickTimer_Tick;
        }

        #endregion

        #region methods

        /// <summary>
        /// Sets the left padding so the base text paint starts after the indentation, glyph and
        /// check control; TextArea and the progress bar also start at this padding. At factor 1.0,
        /// a level-1 parent with a check box gets 14 + 20 + 6 + 13 = 53, and a level-0 leaf with no
        /// control gets 14 - (8 + 2) + 2 = 6.
        /// </summary>
        public void UpdateStyle() {
			Padding padding = Style.Padding;
			int left = Margin + MyGridTreeRow.Level * Indent;
			if (!MyGridTreeRow.IsParent) {
				left -= GlyphSize + Space;
			}
			switch (ControlMode) {
				case EControlMode.None:
					left += Space;
					break;
				default:
					if (MyGridTreeRow.IsParent) {
						left += CheckControlSpace;
					}
					else {
						left += Space;
					}
					left += CheckControlSize;
					break;
			}
			Style.Padding = new Padding(left, padding.Top, padding.Right, padding.Bottom);
		}

		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts) {

            //if we need to draw progress as the background image
            //then first do it and update the paint settings
            if (this.ProgressMode && this.progressValue > 0)
            {
                // The progress background is painted first, and removing Background from
                // paintParts keeps the base paint below from drawing over it.
                this.PaintProgressAsBackground(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                paintParts = paintParts & (~DataGridViewPaintParts.Background);
            }

            //draw as unselected
            cellState = cellState & ~DataGridViewElementStates.Selected;

            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

            // Value is cast to string, and its measured width bounds the clickable text area. That
            // area starts at the padding, not at cellBounds, so it stays cell-relative.
            System.Drawing.SizeF sizeText = graphics.MeasureString((string)Value, base.DataGridView.Font);
			TextArea = new Rectangle(base.Style.Padding.Left, base.Style.Padding.Top, (int)sizeText.Width, cellBounds.Height);
			Pen penDashed = new Pen(SystemBrushes.ControlDark, 1.0f);
			penDashed.DashStyle = DashStyle.Dot;
			Pen pen = new Pen(SystemBrushes.ControlDark, 1.0f);
			Pen penDark = new Pen(SystemBrushes.ControlDarkDark, 1.0f);
			// x and xGlyph pass through the helpers in this order. The vertical lines fix the
			// indentation column and the glyph start, and the glyph step moves xGlyph to its left
			// edge. The horizontal line ends there and advances x past the glyph, and the check
			// control is drawn at the final x.
			int x = cellBounds.Left + Margin;
			int y = cellBounds.Top + cellBounds.Height / 2;
			int xGlyph;
			PaintVerticalConnectorLines(graphics, penDashed, cellBounds, ref x, y, out xGlyph);
			PaintGlyph(graphics, penDashed, pen, penDark, cellBounds, ref xGlyph, y);
			PaintHorizontalConnectorLine(graphics, penDashed, ref x, xGlyph, y);
			PaintCheckControl(graphics, cellBounds, x, y);
		}


        private void PaintProgressAsBackground(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {

            if (this.ProgressMode && this.progressValue > 0)
            {

                //draw just the background
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, DataGridViewPaintParts.Background);

                //and then update our paintee for the cell
                if (this.progressValue < 100)
                {
                    // progressWidth holds an x coordinate, the text start, and the bar runs from
                    // there to the cell's right edge. For example, Left 0, padding 53 and width
                    // 200 give a bar 147 pixels wide.
                    int progressWidth = cellBounds.Left + this.Style.Padding.Left;
                    int width = cellBounds.Width - progressWidth + cellBounds.Left;
                    Rectangle backgroundRectangle = new Rectangle(progressWidth, cellBounds.Top, width, cellBounds.Height);

                    GridTreeProgressPainter.Paint(graphics, (float)this.progressValue / (float)100.0, backgroundRectangle);
                }
                else
                {
                    // At 100 or more, a square image with side height - 2 * Space is right-aligned
                    // with a 2 * Space gap and centered vertically. A 22-pixel-high cell at factor
                    // 1.0 gets an 18x18 image ending 4 pixels before the right edge; the bitmap
                    // only supplies that size.
                    Bitmap renderImage = new Bitmap(cellBounds.Height - 2 * this.Space, cellBounds.Height - 2 * this.Space);

                    Point imageLocation = new Point(cellBounds.Left + cellBounds.Width - renderImage.Size.Width - 2 * this.Space, cellBounds.Top + (cellBounds.Height - renderImage.Size.Height) / 2);


                    graphics.DrawImage(ResultsExplorer.Resources.Resources.IMAGE_OK, new Rectangle(imageLocation.X, imageLocation.Y, renderImage.Width, renderImage.Height));
                }
            }

        }

        /// <summary>
        /// Collapses an expanded row, and expands a collapsed one only if it has children. It then
        /// invalidates the cell so the plus/minus glyph is redrawn.
        /// </summary>
        private void ToggleExpanded() {
			if (MyGridTreeRow.IsExpanded) {
				MyGridTreeRow.Collapse();
			}
			else {
				if (MyGridTreeRow.Children.Count > 0) {
					MyGridTreeRow.Expand();
				}
			}
			MyGridTreeRow.Grid.InvalidateCell(this);
		}

		private void ToggleCheckState() {
			// The row's SetCheck carries out the state change for this column, and the invalidate
			// redraws the check control.
			MyGridTreeRow.SetCheck(this, ColumnIndex, true);
			MyGridTreeRow.Grid.InvalidateCell(this);
		}

		protected override void OnMouseClick(DataGridViewCellMouseEventArgs e) {
            //if the click happened on the node's "text part", then simulate a double click in case the user wants to
            //expand the node clicking the text.
            //otherwise in such case the OnMouseDoubleClick would not get raised because Windows would registered two
            //single clicks (and it uses resolution in milliseconds which is hard to change in .NET framework API)
            if (MyGridTreeRow.IsParent && TextArea.Contains(e.Location))
            {
                this.clickFlag = true;
                this.clickArgs = e;
                this.clickTimer.Start();
                return;
            }
            else
            {
                this.RunMouseClickAction(e);
            }
		}

        /// <summary>
        /// The glyph area takes priority over the check and text areas, so a click there expands
        /// rather than checks. The base handler runs afterwards, which for a deferred click is one
        /// double-click time later.
        /// </summary>
        private void RunMouseClickAction(DataGridViewCellMouseEventArgs e)
        {
            if (GlyphArea.Contains(e.Location))
            {
                ToggleExpanded();
            }
            else if (CheckControlArea.Contains(e.Location) || TextArea.Contains(e.Location))
            {
                ToggleCheckState();
            }

            base.OnMouseClick(e);
        }// public void RunMouseClickAction(DataGridViewCellMouseEventArgs e)

        protected override void OnMouseDoubleClick(DataGridViewCellMouseEventArgs e)
        {
            //in case we have a single click being registered because of the code in this.OnMouseClick(), disable it now and reset it's value
            this.clickTimer.Stop();
            this.clickFlag = false;
            this.clickArgs = null;

            // A double click on the text toggles expansion; elsewhere only the base handler runs.
            if (TextArea.Contains(e.Location))
            {
                ToggleExpanded();
            }

            base.OnMouseDoubleClick(e);
        }

        private void clickTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so each deferred click runs at most once.
            this.clickTimer.Stop();

            if (this.clickFlag && this.clickArgs != null)
            {
                this.RunMouseClickAction(this.clickArgs);
            }
            this.clickFlag = false;
            this.clickArgs = null;
        }

		private void PaintCheckControl(Graphics graphics, Rectangle cellBounds, int x, int y) {
			if (ControlMode == EControlMode.None) {
				return;
			}
			// Undefined is drawn as an inactive mixed check box whatever the control mode,
			// RadioButton included. Checked adds the Checked flag to the normal button state.
			ButtonState buttonState = ButtonState.Normal;
			Rectangle rectangle = new Rectangle(x, y - CheckControlSize / 2, CheckControlSize, CheckControlSize);
			if (CheckState == ECheckState.Undefined) {
				buttonState |= ButtonState.Inactive;
				ControlPaint.DrawMixedCheckBox(graphics, rectangle, buttonState);
			}
			else {
				if (CheckState == ECheckState.Checked) {
					buttonState |= ButtonState.Checked;
				}
				if (ControlMode == EControlMode.CheckBox) {
					ControlPaint.DrawCheckBox(graphics, rectangle, buttonState);
				}
				else {
					if (ControlMode == EControlMode.RadioButton) {
						ControlPaint.DrawRadioButton(graphics, rectangle, buttonState);
					}
				}
			}
			// The hit area is stored cell-relative and is CheckControlSpace larger in each
			// dimension than the drawn box, 19 pixels square at factor 1.0.
			CheckControlArea = new Rectangle(x - cellBounds.Left - CheckControlSize / 2, y - cellBounds.Top - CheckControlSize / 2, CheckControlSize + CheckControlSpace, CheckControlSize + CheckControlSpace);
		}

		private void PaintHorizontalConnectorLine(Graphics graphics, Pen penLine, ref int x, int xGlyph, int y) {
			// For nested rows, the dotted line runs from the parent's vertical line to Space
			// before the glyph. x then moves one indent to the row's own column.
			if (MyGridTreeRow.Level > 0) {
				graphics.DrawLine(penLine, x - GlyphSize / 2 + 1, y, xGlyph - Space, y);
				x += Indent;
			}
			// Parents and rows directly under the root reserve CheckControlSpace before the
			// control. Other leaves pull x back by GlyphSize - Space, since they draw no glyph.
			if (MyGridTreeRow.IsParent || MyGridTreeRow.Parent.IsRoot) {
				x += CheckControlSpace;
			}
			else {
				x -= GlyphSize;
				x += Space;
			}
		}

		private void PaintGlyph(Graphics graphics, Pen penLine, Pen penBox, Pen penGlyph, Rectangle cellBounds, ref int xGlyph, int y) {
			// For parents, xGlyph moves to the glyph's center line. The horizontal bar is the
			// minus sign, and the vertical bar, drawn only when collapsed, turns it into a plus.
			if (MyGridTreeRow.IsParent) {
				xGlyph -= GlyphSize / 2;
				if (MyGridTreeRow.Children.Count > 0 || MyGridTreeRow.Parent.IsRoot) {
					graphics.DrawLine(penGlyph, xGlyph - Space, y, xGlyph + Space, y);
				}
				// Rows directly under the root are joined to their siblings, provided they have
				// children: a line up from the cell top unless the row is first, and a line down
				// to the bottom when expanded or when not last.
				if (MyGridTreeRow.Parent.IsRoot && !MyGridTreeRow.IsFirst) {
					graphics.DrawLine(penLine, xGlyph, cellBounds.Top, xGlyph, y - GlyphSize / 2);
				}
				if ((MyGridTreeRow.IsExpanded || (MyGridTreeRow.Parent.IsRoot && !MyGridTreeRow.IsLast)) && MyGridTreeRow.Children.Count > 0) {
					graphics.DrawLine(penLine, xGlyph, y + GlyphSize / 2, xGlyph, cellBounds.Bottom);
				}
				if (!MyGridTreeRow.IsExpanded) {
					graphics.DrawLine(penGlyph, xGlyph, y - Space, xGlyph, y + Space);
				}
				// The box and its hit area exist only for parents with children or directly under
				// the root. The hit area adds CheckControlSpace / 2 on every side, e.g. 8 + 6 = 14
				// pixels square at factor 1.0.
				if (MyGridTreeRow.Children.Count > 0 || MyGridTreeRow.Parent.IsRoot) {
					xGlyph -= GlyphSize / 2;
					graphics.DrawRectangle(penBox, xGlyph, y - GlyphSize / 2, GlyphSize, GlyphSize);
					GlyphArea = new Rectangle(xGlyph - cellBounds.Left - CheckControlSpace / 2, y - GlyphSize / 2 - cellBounds.Top - CheckControlSpace / 2, GlyphSize + CheckControlSpace, GlyphSize + CheckControlSpace);
				}
			}
			else {
				// Leaves have no glyph; moving xGlyph back shortens the horizontal connector line.
				xGlyph -= GlyphSize;
			}
		}
			
		/// <summary>
		/// Walks from the row through its parents, one step per level, drawing a line in that
		/// level's column in three cases: the visited row still has later siblings, the step is the
		/// row's own level, or the level-1 special case applies. A last row's line stops at
		/// mid-height to form an elbow. At factor 1.0 with cell Left 0, a level-2 row draws at x 30
		/// and 10, then leaves x at 34 and xGlyph at 54.
		/// </summary>
		private void PaintVerticalConnectorLines(Graphics graphics, Pen penLine, Rectangle cellBounds, ref int x, int y, out int xGlyph) {
			xGlyph = x;
			if (MyGridTreeRow.Level > 0) {
				GridTreeRow row = MyGridTreeRow;
				for (int i = MyGridTreeRow.Level; i > 0; i--) {
					bool levelOneUnderNotLastParent = row.Level == 1 && !row.Parent.IsLast;
					if (!row.IsLast || i == MyGridTreeRow.Level || levelOneUnderNotLastParent) {
						int x2 = x + (i - 1) * Indent - GlyphSize / 2;
						int y2 = (row.IsLast && !levelOneUnderNotLastParent) ? y : cellBounds.Bottom;
						graphics.DrawLine(penLine, x2, cellBounds.Top, x2, y2);
					}
					row = row.Parent;
				}
				x += (MyGridTreeRow.Level - 1) * Indent;
				xGlyph = x + Indent;
			}
		}

		#endregion

		#region properties

		internal bool IsVisible { get; set; }

		/// <summary>
		/// The setter also writes IsChecked on the row's data object, with Undefined stored as
		/// false. Unlike ChangeCheckState, it does not repaint.
		/// </summary>
		public ECheckState Checked {
			get {
				return CheckState;
			}
			set {
				CheckState = value;
				IGridTreeNodeObject gridTreeNodeObject = MyGridTreeRow.GetDataObject();
				if (gridTreeNodeObject != null) {
					gridTreeNodeObject.IsChecked = (Checked == ECheckState.Checked);
				}
			}
		}

		/// <summary>
		/// Toggles the state and always returns true. Undefined is first reset to Unchecked, so it
		/// ends up Checked.
		/// </summary>
		internal bool ChangeCheckState() {
			if (Checked == ECheckState.Undefined) {
				Checked = ECheckState.Unchecked;
			}
			if (Checked == ECheckState.Checked) {
				ChangeCheckState(ECheckState.Unchecked);
			}
			else {
				ChangeCheckState(ECheckState.Checked);
			}
			return true;
		}

		internal void ChangeCheckState(ECheckState eCheckState) {
			Checked = eCheckState;
			// Repaints only when both the cell and its row are visible.
			if (Visible && MyGridTreeRow.IsVisible) {
				MyGridTreeRow.Grid.InvalidateCell(this);
			}
		}

        /// <summary>
        /// Combines the base visibility with IsVisible, which the constructor sets true and
        /// internal code can clear.
        /// </summary>
        public override bool Visible
        {
            get {
                return base.Visible && this.IsVisible;
            }
        }

        /// <summary>
        /// Stores the percentage without repainting. It appears on the next paint, and only while
        /// ProgressMode is on.
        /// </summary>
        public void SetProgress(double percent)
        {
            this.progressValue = percent;
        }

        public double GetProgress()
        {
            return this.progressValue;
        }

        #endregion
    }
}
