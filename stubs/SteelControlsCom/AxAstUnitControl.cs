// Stand-in for the steel host's ActiveX controls library: the wrapper of the unit edit control (a number shown in the current unit).
using System;
using System.Windows.Forms;

namespace AxASTCONTROLSLib
{
    public class AxAstUnitControl : AxHost
    {
        public AxAstUnitControl() : base("6A1A1F0E-0000-4000-8000-000000000001")
        {
        }

        public double DoubleValue { get; set; }
        public event EventHandler ValueChanged;
        protected void OnValueChanged() => ValueChanged?.Invoke(this, EventArgs.Empty);
    }
}
