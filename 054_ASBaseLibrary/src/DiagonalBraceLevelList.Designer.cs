namespace ASBaseLibrary
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    public partial class DiagonalBraceLevelList : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.RailLevelCombo = new System.Windows.Forms.ComboBox();
            this.RailLevelList = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            //
            // RailLevelCombo
            //
            this.RailLevelCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RailLevelCombo.FormattingEnabled = true;
            this.RailLevelCombo.Location = new System.Drawing.Point(0, 0);
            this.RailLevelCombo.Name = "RailLevelCombo";
            this.RailLevelCombo.Size = new System.Drawing.Size(235, 21);
            this.RailLevelCombo.TabIndex = 0;
            //
            // RailLevelList
            //
            this.RailLevelList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.RailLevelList.CheckOnClick = true;
            this.RailLevelList.FormattingEnabled = true;
            this.RailLevelList.Location = new System.Drawing.Point(0, 19);
            this.RailLevelList.Name = "RailLevelList";
            this.RailLevelList.Size = new System.Drawing.Size(235, 92);
            this.RailLevelList.TabIndex = 1;
            //
            // DiagonalBraceLevelList
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.RailLevelList);
            this.Controls.Add(this.RailLevelCombo);
            this.Name = "DiagonalBraceLevelList";
            this.Size = new System.Drawing.Size(290, 187);
            this.ResumeLayout(false);
        }
    }
}
