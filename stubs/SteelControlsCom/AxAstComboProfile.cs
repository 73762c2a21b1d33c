// Stand-in for the steel host's ActiveX controls library: the wrapper of the profile chooser (section class and size).
using System;
using System.Windows.Forms;

namespace AxASTCONTROLSLib
{
    public class AxAstComboProfile : AxHost
    {
        public AxAstComboProfile() : base("6A1A1F0E-0000-4000-8000-000000000004")
        {
        }

        public string CurrentClass { get; set; }
        public string CurrentSection { get; set; }
        public System.Collections.Generic.List<string> AcceptedClasses { get; } = new System.Collections.Generic.List<string>();
        public void AppendAcceptedClass(string className) => AcceptedClasses.Add(className);
        public event EventHandler ProfileChanged;
        protected void OnProfileChanged() => ProfileChanged?.Invoke(this, EventArgs.Empty);
    }
}
