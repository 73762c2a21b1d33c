// Stand-in for the steel host's ActiveX controls library: the wrapper of the bolt standard chooser.
using System;
using System.Windows.Forms;

namespace AxASTCONTROLSLib
{
    public class AxBoltStandards : AxHost
    {
        public AxBoltStandards() : base("6A1A1F0E-0000-4000-8000-000000000006")
        {
        }

        public string BoltSet { get; set; }
        public string BoltStandard { get; set; }
        public string BoltMaterial { get; set; }
        public double BoltDiameter { get; set; }
        public event EventHandler BoltChanged;
        protected void OnBoltChanged() => BoltChanged?.Invoke(this, EventArgs.Empty);
    }
}
