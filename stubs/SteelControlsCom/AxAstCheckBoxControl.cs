// Stand-in for the steel host's ActiveX controls library: the wrapper of the check-box control.
using System;
using System.Windows.Forms;

namespace AxASTCONTROLSLib
{
    public class AxAstCheckBoxControl : AxHost
    {
        public AxAstCheckBoxControl() : base("6A1A1F0E-0000-4000-8000-000000000002")
        {
        }

        public bool Value { get; set; }
        public event EventHandler ClickEvent;
        protected void OnClickEvent() => ClickEvent?.Invoke(this, EventArgs.Empty);
    }
}
