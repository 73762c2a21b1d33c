using System.Drawing;
using System.Windows.Forms;

namespace ASBaseLibrary
{
	/// <summary>
	/// Borderless form used as a child page of the rule's property sheet. SetControlResourceStrings
	/// and UpdateDisplay do nothing here and are meant to be overridden.
	/// </summary>
	public class ASPropertyPageBase
		: System.Windows.Forms.Form
	{
		[System.Diagnostics.DebuggerNonUserCode()]
		public ASPropertyPageBase(): base()
		{
			//This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		//Form overrides dispose to clean up the component list.
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!(components == null))
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        public virtual System.Windows.Forms.ErrorProvider InvalidInputIndicator
        {
            get { return _InvalidInputIndicator; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _InvalidInputIndicator = value; }
        }
        private System.Windows.Forms.ErrorProvider _InvalidInputIndicator;
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
        private System.ComponentModel.IContainer components;

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.InvalidInputIndicator = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.InvalidInputIndicator)).BeginInit();
            this.SuspendLayout();
            //
            //InvalidInputIndicator
            //
            this.InvalidInputIndicator.ContainerControl = this;
            //
            //ASPropertyPageBase
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(517, 229);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ASPropertyPageBase";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.InvalidInputIndicator)).EndInit();
            this.ResumeLayout(false);
        }

		/// <summary>
		/// GetUserPages sets this before the page is shown, and FreeUserPages sets it back to null.
		/// </summary>
		protected ASRuleBase m_CurrentRule;
        public virtual ASRuleBase CurrentRule
        {
            get { return m_CurrentRule; }
            set { m_CurrentRule = value; }
        }
        
		public virtual void SetControlResourceStrings()
		{
		}

		public virtual void UpdateDisplay()
		{
		}

		/// <summary>
		/// Resource id of the page title. GetUserPages hands it to RulePage.title.
		/// </summary>
		protected int m_DialogTitle;
        internal int DialogTitle
        {
            get { return m_DialogTitle; }
            set { m_DialogTitle = value; }
        }
		
		private const int WS_CHILD = 0x40000000;

        /// <summary>
        /// Adding WS_CHILD to the window style lets GetUserPages pass Handle to the host's sheet so
        /// the page is embedded there.
        /// </summary>
        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                CreateParams baseParams = base.CreateParams;
                baseParams.Style = baseParams.Style | WS_CHILD;
                return baseParams;
            }
        }

        /// <summary>
        /// Only AxHost controls placed directly on the form are visited; controls nested in
        /// containers are not moved.
        /// </summary>
        protected void ScaleAxHostControls()
        {
            foreach (Control control in this.Controls)
            {
                if (control is AxHost)
                {
                    // We don't need the height as the editbox may be multi-lined. We only
                    // want to ensure that the span of the control on x axis gets adjusted
                    // for different dpi.
                    control.Location = Autodesk.AdvanceSteel.DotNetRoots.AstDpi.Scale(control.Location);
                }
            }
        }
	}
}
