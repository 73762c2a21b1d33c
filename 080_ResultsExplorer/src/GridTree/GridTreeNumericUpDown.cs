using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using ResultsExplorer.GridTree;

namespace ResultsExplorer.GridTree 
{
    /// <summary>
    /// A data grid view cell, showing amount selector triangle buttons in the cell after it's value
    /// </summary>
	public class GridTreeNumericUpDown : GridTreeTextBoxCell {

        #region constructor

        public GridTreeNumericUpDown(GridTreeRow row, GridTreeColumn column) : base(row, column)
        {
            // Minimum and Maximum both 0 means no range check in SetValue. Value starts as an
            // empty string, so it must be set to a double before painting or stepping, which cast
            // it to double.
            this.IsActive = true;
            this.Minimum = 0;
            this.Maximum = 0;
            this.Step = 1;
            this.StepUpChangeList = new SortedList<double, double>();
            this.ViewPercent = false;
            this.Value = "";
            this.NoSelectionHighlight = false;

            if (this.TimerMouse == null) {
                this.TimerMouse = new Timer();
                this.TimerMouse.Tick += new EventHandler(this.mouseTimer_Tick);
            }
        }

        /// <summary>
        /// The finalizer only unhooks the tick handler; the timer is not stopped or disposed here.
        /// </summary>
        ~GridTreeNumericUpDown()
        {
            if (this.TimerMouse != null)
            {
                this.TimerMouse.Tick -= new EventHandler(this.mouseTimer_Tick);
                this.TimerMouse = null;
            }
        }

        #endregion

        #region events

        public event ChangeValueHandler OnValueChanged;
		public delegate void ChangeValueHandler(IGridTreeNodeObject nodeObject, GridTreeNumericUpDown numUpDown);

        #endregion

        #region data members and properties

        public double Maximum { get; set; }         //maximum value allowed by the control
        public double Minimum { get; set; }         //minimal value allowed by the control
        public double Step { get; set; }            //value that is increased/decreased after clicking the up/down arrow element of the control

        public bool ViewPercent { get; set; }       //if values is 0.7, draw is as 70%"
        public bool IsActive { get; set; }          //by default true - whether the cell is allowed to edit, draw element in an "active" mode

        public const int SpinWidth = 17;
        public const int SpinHeight = 10;

        private const int TimerMouseInterval = 100;
        private const int TimerMouseIntervalFirst = 500;

        private Rectangle SpinUpRelativeRectangle;      //rectangle of the up button
        private Rectangle SpinDownRelativeRectangle;    //rectangle of the down button
        private bool IsSpinUpClicked;               //up button is currently clicked, draw it as being clicked
        private bool IsSpinDownClicked;             //-//- down button //-//

        private bool IsSpinUpHot;                   //"hovering" above up button, draw it as being hovered
        private bool IsSpinDownHot;                 //-//- down button //-//

        private bool IsTimerMouseSet;               //is the mouse button stil pressed and a timer event is in action
        private Timer TimerMouse;                   //timer that will repeat the action ion up/down buttoms when the mouse clicked longer than TimerMouseIntervalFirst, repeat action every TimerMouseInterval

        private SortedList<double, double> StepUpChangeList;    //every time we increase the value to some fixed number, increase Step with "step"
        private const double StepCompareEps = 0.00001;          //double values comparison epsilon

        #endregion

        #region methods

        /// <summary>
        /// <para>every time we increase the value to some fixed number "value", set this number "value" after
        /// the widest step up leap is committed</para>
        /// (e.g. increase shell thickness from 0.05 to 0.10 with step 0.2, then the leap will be committed only after
        /// reaching 0.1, not 0.06)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="step"></param>
        public void AddStepUpChange(double value, double step)
        {
            if (this.StepUpChangeList == null)
            {
                this.StepUpChangeList = new SortedList<double, double>();
            }

            foreach (double val in this.StepUpChangeList.Keys)
            {
                if (Math.Abs(val - value) < StepCompareEps)
                {
                    this.StepUpChangeList[val] = step;
                    return;
                }
            }
            this.StepUpChangeList.Add(value, step);
        }

        /// <summary>
        /// If Maximum > Minimum, then set the values so that it lies in [Maximum, Minimum], otherwise just set a new value.
        /// Then update the current datagrid data linked with this cell, i.e. the model.
        /// </summary>
        /// <param name="newValue">new value to set to the control [Maximum, Minimum]</param>
        /// <returns>was the value new value allowed to set?</returns>
        public bool SetValue(double newValue)
        {
            // If Maximum <= Minimum, any value is accepted. Otherwise, e.g. with [0, 1], 1.2 is
            // rejected and false is returned without raising ValueChanged.
            if (this.Maximum <= this.Minimum || ((newValue >= this.Minimum) && (newValue <= this.Maximum)))
            {
                //set up the value in the cell
                this.Value = newValue;

                //update the related data in the grid data model
                this.ValueChanged();

                return true;
            }
            return false;
        }

        /// <summary>
        /// Update the related data in the grid data model using the current value of this.value
        /// </summary>
		public void ValueChanged() {
			if (OnValueChanged != null) {
				OnValueChanged(OwningGridTreeRow().GetDataObject(), this);
			}
		}

        /// <summary>
        /// If the click appropriate the up/down buttons, start instant action - increasing/decreasing the value (later a timer will do this)
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            // Click flags are cleared first so a click outside both buttons changes nothing and
            // does not start the repeat timer.
            IsSpinUpClicked = false;
            IsSpinDownClicked = false;

            if (IsActive)
            {
                if (SpinUpRelativeRectangle.Contains(e.Location))
                {
                    IsSpinUpClicked = true;
                    ChangeValue(true);
                }
                else if (SpinDownRelativeRectangle.Contains(e.Location))
                {
                    IsSpinDownClicked = true;
                    ChangeValue(false);
                }

                if (IsSpinUpClicked || IsSpinDownClicked)
                {
                    if (TimerMouse != null)
                    {
                        // The first repeat waits 500 ms; after that each tick sets the interval to
                        // 100 ms.
                        TimerMouse.Interval = TimerMouseIntervalFirst;
                        TimerMouse.Start();
                        IsTimerMouseSet = true;
                    }
                }
            }
            base.OnMouseDown(e);
        }//private void OnMouseDown(...)

        /// <summary>
        /// Time action when the user holds the mouse button after clicking up/down: increase/decrease the value many time after some time of holding the mouse button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mouseTimer_Tick(object sender, EventArgs e)
        {
            if (Control.MouseButtons == MouseButtons.None)
            {
                TimerMouse.Stop();
                IsTimerMouseSet = false;
                IsSpinDownClicked = false;
                IsSpinUpClicked = false;
                return;
            }
            if (IsActive)
            {
                TimerMouse.Interval = TimerMouseInterval;
                // The direction is read from IsSpinUpClicked, so any held state other than up
                // steps down.
                ChangeValue(IsSpinUpClicked);
            }//if (IsActive)
        }

        /// <summary>
        /// If a mouse was realeased or just clicked, just cease all actions happened in real time
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(DataGridViewCellMouseEventArgs e)
        {
            if (IsTimerMouseSet)
            {
                if (TimerMouse != null)
                {
                    TimerMouse.Stop();
                }
                IsTimerMouseSet = false;
            }
            IsSpinDownClicked = false;
            IsSpinUpClicked = false;

            base.OnMouseUp(e);
        }

		protected override void OnMouseLeave(int rowIndex) {
			IsSpinDownHot = false;
			IsSpinUpHot = false;
			base.OnMouseLeave(rowIndex);
		}

		protected override void OnMouseMove(DataGridViewCellMouseEventArgs e) {
			IsSpinDownHot = SpinDownRelativeRectangle.Contains(e.Location);
			IsSpinUpHot = SpinUpRelativeRectangle.Contains(e.Location);
			base.OnMouseMove(e);
		}

		protected override void OnKeyUp(KeyEventArgs e, int rowIndex) {
			// KeepSelection is set while a key is down and cleared on release, so keyboard steps
			// keep the multi-selection.
			MyGridTreeRow.Grid.KeepSelection = false;
			base.OnKeyUp(e, rowIndex);
		}

		protected override void OnKeyDown(KeyEventArgs e, int rowIndex) {
			MyGridTreeRow.Grid.KeepSelection = true;
			if (e.KeyCode == Keys.Space) {
				DataGridView.BeginEdit(false);
				e.Handled = true;
			}
			else {
				if (e.KeyCode == Keys.PageUp) {
					ChangeValue(true);
					e.Handled = true;
				}
				else {
					if (e.KeyCode == Keys.PageDown) {
						ChangeValue(false);
						e.Handled = true;
					}
					else {
						base.OnKeyDown(e, rowIndex);
					}
				}
			}
		}

        /// <summary>
        /// [instantly after entering the edit mode the editing control is instantly releasing
        /// the mouse button which is selecting is doing a mouse button up event]
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="initialFormattedValue"></param>
        /// <param name="dataGridViewCellStyle"></param>
		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle) {
			base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
		}

		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts) {
			if (IsActive) {
				if (ViewPercent) {
					// In percent mode the value is a fraction shown times 100, e.g. 0.7 shows as
					// 70%.
					formattedValue = string.Format("{0:0.##}%", 100.0 * (double)Value);
				}
				else {
					formattedValue = string.Format("{0}", (double)Value);
				}
			}
			base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

            if (this.IsActive)
            {
                this.PaintSpinBox(graphics, cellBounds, cellState);
            }
		}

        //draws up/down buttons
        private void PaintSpinBox(Graphics graphics, Rectangle cellBounds, DataGridViewElementStates cellState) {
			bool Win10Paint = ScrollBarRenderer.IsSupported;
			// With visual styles the two buttons split the cell height in half. Otherwise they are
			// fixed 10-pixel buttons just above and below the middle. The hit rectangles are
			// relative to the cell, matching mouse event locations.
			SpinUpRelativeRectangle = new Rectangle(cellBounds.Width - SpinWidth - 1, (Win10Paint) ? 0 : cellBounds.Height / 2 - SpinHeight, SpinWidth, (Win10Paint) ? cellBounds.Height / 2 : SpinHeight);

            Rectangle rectangleSpinUp = new Rectangle(new Point(cellBounds.Left + SpinUpRelativeRectangle.Left, cellBounds.Top + SpinUpRelativeRectangle.Top), SpinUpRelativeRectangle.Size);
            this.PaintSpinButton(graphics, cellState, Win10Paint, rectangleSpinUp, ResultsExplorer.Resources.Resources.IMAGE_SpinUp, IsSpinUpClicked, IsSpinUpHot);

			SpinDownRelativeRectangle = new Rectangle(cellBounds.Width - SpinWidth - 1, cellBounds.Height / 2 - 1, SpinWidth, (Win10Paint) ? cellBounds.Height / 2 : SpinHeight);

            Rectangle rectangleSpinDown = new Rectangle(new Point(cellBounds.Left + SpinDownRelativeRectangle.Left, cellBounds.Top + SpinDownRelativeRectangle.Top), SpinDownRelativeRectangle.Size);
 	        this.PaintSpinButton(graphics, cellState, Win10Paint, rectangleSpinDown, ResultsExplorer.Resources.Resources.IMAGE_SpinDown, IsSpinDownClicked, IsSpinDownHot);
		}//PaintSpinBox()

        //draws the up/down buttons using the specific style and button bitmaps in case the display resolution requires it
		private void PaintSpinButton(Graphics graphics, DataGridViewElementStates cellState, bool fromStyle, Rectangle rectangle, Bitmap bitmap, bool isClicked, bool isHot)
        {
			if (fromStyle)
            {
                var state = isClicked ? System.Windows.Forms.VisualStyles.PushButtonState.Pressed :
                    (isHot ? System.Windows.Forms.VisualStyles.PushButtonState.Hot : System.Windows.Forms.VisualStyles.PushButtonState.Normal);

                ButtonRenderer.DrawButton(graphics, rectangle, state);
            }
			else {
                ButtonState state = isClicked ? ButtonState.Pushed : ButtonState.Normal;
                ControlPaint.DrawButton(graphics, rectangle, state);
			}
			graphics.DrawImageUnscaled(bitmap, new Rectangle(new Point(rectangle.Left + (rectangle.Width - bitmap.Width) / 2, rectangle.Top + (rectangle.Height - bitmap.Height) / 2), bitmap.Size));
		}

        #endregion

        #region methods

        /// <summary>
        /// Called after realising the mouse with the task to change the value, i.e. after clicking the up/down buttons
        /// </summary>
        /// <param name="increase">true if the value should be increased, false if decreased</param>
        private void ChangeValue(bool increase)
        {
            // The step used is that of the largest key at or below the current value. When
            // stepping down from exactly a key, the step below that key is used. Example: keys
            // {0.1: 0.05}, base step 0.01; from 0.1 up goes to 0.15 and down goes to 0.09.
            double newValue = (double)Value;
            double step = Step;

            //check if we must set the step for clicking the up/down buttons as something bigger than default step
            if (StepUpChangeList.Count > 0)
            {
                foreach (double val in StepUpChangeList.Keys)
                {
                    if (val - newValue > StepCompareEps)
                    {
                        break;
                    }
                    if ((Math.Abs(val - newValue) <= StepCompareEps) && (increase == false))
                    {
                        break;
                    }
                    step = StepUpChangeList[val];
                }
            }

            //calculate new value
            newValue += (increase ? +1 : -1) * step;

            //set the value
            if (this.SetValue(newValue) && DataGridView.SelectedCells.Count > 1)
            {
                //realise that there are more selected cells to change their values with this one
                if (DataGridView.SelectedCells.Contains(this))
                {
                    MyGridTreeRow.Grid.KeepSelection = true;
                    foreach (DataGridViewCell dataGridViewCell in DataGridView.SelectedCells)
                    {
                        if (dataGridViewCell.ColumnIndex == ColumnIndex && dataGridViewCell != this)
                        {
                            // Copied cells go through their own SetValue, so each applies its own
                            // range and raises its own ValueChanged. Only active numeric cells
                            // receive the value.
                            this.setValueToSelectedCell(dataGridViewCell, newValue);
                        }
                    }
                }
                else
                {
                    MyGridTreeRow.Grid.KeepSelection = false;
                }
            }
        }

        /// <summary>
        /// Set the value to the cell which is also selected (as well as this GridTreeNumericUpDown), in case it's a
        /// GridTreeNumericUpDown object
        /// </summary>
        /// <param name="selectedGridTreeCell">known that it's an another selected cell</param>
        /// <param name="newValue">the value to set</param>
        private void setValueToSelectedCell(DataGridViewCell selectedGridTreeCell, double newValue)
        {
            //determine type of cell
            GridTreeNumericUpDown selectedGridTreeNumericUpDown = selectedGridTreeCell as GridTreeNumericUpDown;

            if (selectedGridTreeNumericUpDown != null && selectedGridTreeNumericUpDown.IsActive)
            {
                //set the value to the selected cell without the validation for interval bounds, just update the
                //visual interface level and the underlying data model
                selectedGridTreeNumericUpDown.SetValue(newValue);
            }
        }
        #endregion
    }//public class GridTreeNumericUpDown
}
