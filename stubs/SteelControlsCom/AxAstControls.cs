// Stand-in for the steel host's ActiveX controls library: the wrapper of the picture control.
using System;
using System.Windows.Forms;

namespace AxASTCONTROLSLib
{
    public class AxAstControls : AxHost
    {
        public AxAstControls() : base("6A1A1F0E-0000-4000-8000-000000000005")
        {
        }

    }
}
