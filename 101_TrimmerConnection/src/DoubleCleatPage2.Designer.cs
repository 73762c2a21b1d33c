#pragma warning disable CS0108
namespace TrimmerConnection
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class DoubleCleatPage2 : ASBaseLibrary.ASPropertyPageBase
    {
        //Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(DoubleCleatPage2));
            BackMarkSecondaryText = new global::AxASTCONTROLSLib.AxAstUnitControl();
            SwapCleatOrientCheck = new global::AxASTCONTROLSLib.AxAstCheckBoxControl();
            CleatProfileList = new global::AxASTCONTROLSLib.AxAstComboProfile();
            HotRolledCleatBitMap = new global::AxASTCONTROLSLib.AxAstControls();
            ((global::System.ComponentModel.ISupportInitialize)InvalidInputIndicator).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)BackMarkSecondaryText).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)SwapCleatOrientCheck).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)CleatProfileList).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)HotRolledCleatBitMap).BeginInit();
            base.SuspendLayout();
            // 
            // BackMarkSecondaryText
            // 
            BackMarkSecondaryText.Location = new global::System.Drawing.Point(7, 88);
            BackMarkSecondaryText.Name = "BackMarkSecondaryText";
            BackMarkSecondaryText.OcxState = (global::System.Windows.Forms.AxHost.State)resources.GetObject("BackMarkSecondaryText.OcxState");
            BackMarkSecondaryText.Size = new global::System.Drawing.Size(252, 20);
            BackMarkSecondaryText.TabIndex = 60;
            // 
            // SwapCleatOrientCheck
            // 
            SwapCleatOrientCheck.Location = new global::System.Drawing.Point(7, 62);
            SwapCleatOrientCheck.Name = "SwapCleatOrientCheck";
            SwapCleatOrientCheck.OcxState = (global::System.Windows.Forms.AxHost.State)resources.GetObject("SwapCleatOrientCheck.OcxState");
            SwapCleatOrientCheck.Size = new global::System.Drawing.Size(162, 20);
            SwapCleatOrientCheck.TabIndex = 59;
            // 
            // CleatProfileList
            // 
            CleatProfileList.Location = new global::System.Drawing.Point(7, 12);
            CleatProfileList.Name = "CleatProfileList";
            CleatProfileList.OcxState = (global::System.Windows.Forms.AxHost.State)resources.GetObject("CleatProfileList.OcxState");
            CleatProfileList.Size = new global::System.Drawing.Size(288, 44);
            CleatProfileList.TabIndex = 58;
            // 
            // HotRolledCleatBitMap
            // 
            HotRolledCleatBitMap.Location = new global::System.Drawing.Point(301, 10);
            HotRolledCleatBitMap.Name = "HotRolledCleatBitMap";
            HotRolledCleatBitMap.OcxState = (global::System.Windows.Forms.AxHost.State)resources.GetObject("HotRolledCleatBitMap.OcxState");
            HotRolledCleatBitMap.Size = new global::System.Drawing.Size(208, 208);
            HotRolledCleatBitMap.TabIndex = 61;
            // 
            // DoubleCleatPage2
            // 
            base.ClientSize = new global::System.Drawing.Size(517, 229);
            base.Controls.Add(HotRolledCleatBitMap);
            base.Controls.Add(BackMarkSecondaryText);
            base.Controls.Add(SwapCleatOrientCheck);
            base.Controls.Add(CleatProfileList);
            Name = "DoubleCleatPage2";
            ((global::System.ComponentModel.ISupportInitialize)InvalidInputIndicator).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)BackMarkSecondaryText).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)SwapCleatOrientCheck).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)CleatProfileList).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)HotRolledCleatBitMap).EndInit();
            base.ResumeLayout(false);
        }

        private global::AxASTCONTROLSLib.AxAstUnitControl withEventsField__BackMarkSecondaryText;

        internal virtual global::AxASTCONTROLSLib.AxAstUnitControl BackMarkSecondaryText
        {
            get
            {
                return withEventsField__BackMarkSecondaryText;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler valueChangedEventHandler = BackMarkSecondaryText_ValueChanged;
                if (withEventsField__BackMarkSecondaryText != null)
                {
                    withEventsField__BackMarkSecondaryText.ValueChanged -= valueChangedEventHandler;
                }

                withEventsField__BackMarkSecondaryText = value;
                if (withEventsField__BackMarkSecondaryText != null)
                {
                    withEventsField__BackMarkSecondaryText.ValueChanged += valueChangedEventHandler;
                }
            }
        }

        private global::AxASTCONTROLSLib.AxAstCheckBoxControl withEventsField__SwapCleatOrientCheck;

        internal virtual global::AxASTCONTROLSLib.AxAstCheckBoxControl SwapCleatOrientCheck
        {
            get
            {
                return withEventsField__SwapCleatOrientCheck;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler clickEventEventHandler = SwapCleatOrientCheck_ClickEvent;
                if (withEventsField__SwapCleatOrientCheck != null)
                {
                    withEventsField__SwapCleatOrientCheck.ClickEvent -= clickEventEventHandler;
                }

                withEventsField__SwapCleatOrientCheck = value;
                if (withEventsField__SwapCleatOrientCheck != null)
                {
                    withEventsField__SwapCleatOrientCheck.ClickEvent += clickEventEventHandler;
                }
            }
        }

        private global::AxASTCONTROLSLib.AxAstComboProfile withEventsField__CleatProfileList;

        internal virtual global::AxASTCONTROLSLib.AxAstComboProfile CleatProfileList
        {
            get
            {
                return withEventsField__CleatProfileList;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::System.EventHandler ProfileChangedEventHandler = CleatProfileList_ProfileChanged;
                if (withEventsField__CleatProfileList != null)
                {
                    withEventsField__CleatProfileList.ProfileChanged -= ProfileChangedEventHandler;
                }

                withEventsField__CleatProfileList = value;
                if (withEventsField__CleatProfileList != null)
                {
                    withEventsField__CleatProfileList.ProfileChanged += ProfileChangedEventHandler;
                }
            }
        }

        internal virtual global::AxASTCONTROLSLib.AxAstControls HotRolledCleatBitMap
        {
            get
            {
                return _HotRolledCleatBitMap;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _HotRolledCleatBitMap = value;
            }
        }

        private global::AxASTCONTROLSLib.AxAstControls _HotRolledCleatBitMap;
    }
}
