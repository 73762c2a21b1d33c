/*
 * A grid column type whose IsVisible property exposes the column's Visible state to code inside
 * this assembly.
 */
using System.Windows.Forms;

namespace ResultsExplorer.GridTree {

	public class GridTreeColumn : DataGridViewColumn {

        #region constructor

        public GridTreeColumn() {}

        #endregion

        #region properties

        internal bool IsVisible { get { return Visible; } }

        #endregion
    }

}
