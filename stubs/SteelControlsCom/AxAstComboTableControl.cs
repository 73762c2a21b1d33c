// Stand-in for the steel host's ActiveX controls library: the wrapper of the combo box filled from a database table.
using System;
using System.Windows.Forms;

namespace AxASTCONTROLSLib
{
    public class AxAstComboTableControl : AxHost
    {
        public AxAstComboTableControl() : base("6A1A1F0E-0000-4000-8000-000000000003")
        {
        }

        public string tableName { get; set; }
        public string stringKey { get; set; }
        public event EventHandler SelChange;
        protected void OnSelChange() => SelChange?.Invoke(this, EventArgs.Empty);
    }
}
