/*
 * A combo box cell for the tree grid that keeps its owning row and column and reports value
 * changes along with the row's data object. When the current cell's value changes, the value is
 * copied to other selected combo cells in the same column that offer it.
 */
using System.Windows.Forms;

namespace ResultsExplorer.GridTree {

	public class GridTreeComboBox : DataGridViewComboBoxCell, IGridTreeCell {

        #region data members

        private GridTreeRow myGridTreeRow;
		private GridTreeColumn myGridTreeColumn;

        #endregion

        #region constructor

        public GridTreeComboBox(GridTreeRow row, GridTreeColumn column) {
			myGridTreeRow = row;
			myGridTreeColumn = column;
		}

        #endregion

        public GridTreeRow GetOwner() {
            return myGridTreeRow;
        }

        #region events

        public event ChangeValueHandler OnValueChanged;

		protected override void OnMouseDown(DataGridViewCellMouseEventArgs e) {
			// A mouse down inside a multi-cell selection sets the grid's KeepSelection flag before
			// the base handler runs.
			if (DataGridView.SelectedCells.Count > 1 && DataGridView.SelectedCells.Contains(this)) {
				myGridTreeRow.Grid.KeepSelection = true;
			}
			base.OnMouseDown(e);
		}

		public delegate void ChangeValueHandler(IGridTreeNodeObject nodeObject, GridTreeComboBox combo);

		public void ValueChanged() {
			if (OnValueChanged != null) {
				OnValueChanged(myGridTreeRow.GetDataObject(), this);
			}
			// Only the current cell copies its value, so the nested ValueChanged calls on the
			// other cells raise their events but spread no further. Cells whose Items lack the
			// value are skipped.
			if (DataGridView.CurrentCell == this) {
				foreach (DataGridViewCell cell in DataGridView.SelectedCells) {
					if (cell.ColumnIndex == ColumnIndex && cell != this) {
						GridTreeComboBox gridTreeComboBox = cell as GridTreeComboBox;
						if (gridTreeComboBox != null) {
							if (gridTreeComboBox.Items.Contains(Value)) {
								gridTreeComboBox.Value = Value;
								gridTreeComboBox.ValueChanged();
							}
						}
					}
				}
			}
		}

		#endregion

		#region properties

		public GridTreeRow OwningGridTreeRow() {
			return myGridTreeRow;
		}

		public GridTreeColumn OwningGridTreeColumn() {
			return myGridTreeColumn;
		}

		#endregion
	}
}
