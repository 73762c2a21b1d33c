namespace EC3JointDesign
{
   partial class SettingsDlg
   {
      System.Collections.Generic.Dictionary<string, string> m_ConcreteMaterials = JointDesignUtils.Material.getMatrialNameList(2);
      private System.ComponentModel.IContainer components = null;
      private System.Windows.Forms.ComboBox cbBoltThreadCond;
      private System.Windows.Forms.Label lblBoltThreadCondition;
      private System.Windows.Forms.GroupBox gbReport;
      private System.Windows.Forms.Label lbReportFormat;
      private System.Windows.Forms.ComboBox cbReportFormat;
      private System.Windows.Forms.ComboBox cbConcreteClass;
      private System.Windows.Forms.Label lblConcreteClass;
      private System.Windows.Forms.ComboBox cbStandard;
      private System.Windows.Forms.Label lbStandard;
      private System.Windows.Forms.Label lblTxtReportFormat;
      private System.Windows.Forms.ComboBox cbTxtReportFormat;
      private System.Windows.Forms.Label lbBoltsOption;
      private System.Windows.Forms.ComboBox cbBoltsOption;
      private System.Windows.Forms.Label lbFrictionClass;
      private System.Windows.Forms.ComboBox cbFrictionClass;
      private System.Windows.Forms.ComboBox cbLoadDir;
      private System.Windows.Forms.Label lblLoadDir;
      private System.Windows.Forms.Label lbSlipResistant;
      private System.Windows.Forms.ComboBox cbSlipResistant;
      private System.Windows.Forms.ComboBox cbGroutLayer;
      private System.Windows.Forms.Label lbGroutLayer;
      private System.Windows.Forms.ComboBox cbTxtDisplayOptions;
      private System.Windows.Forms.Label lbDisplayOptions;
      private System.Windows.Forms.Label lbExposed;
      private System.Windows.Forms.ComboBox cbExposed;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }
      #region Component Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsDlg));
         this.cbBoltThreadCond = new System.Windows.Forms.ComboBox();
         this.lblBoltThreadCondition = new System.Windows.Forms.Label();
         this.gbReport = new System.Windows.Forms.GroupBox();
         this.lbDisplayOptions = new System.Windows.Forms.Label();
         this.cbTxtDisplayOptions = new System.Windows.Forms.ComboBox();
         this.lblTxtReportFormat = new System.Windows.Forms.Label();
         this.cbTxtReportFormat = new System.Windows.Forms.ComboBox();
         this.lbReportFormat = new System.Windows.Forms.Label();
         this.cbReportFormat = new System.Windows.Forms.ComboBox();
         this.cbConcreteClass = new System.Windows.Forms.ComboBox();
         this.lblConcreteClass = new System.Windows.Forms.Label();
         this.cbStandard = new System.Windows.Forms.ComboBox();
         this.lbStandard = new System.Windows.Forms.Label();
         this.lbBoltsOption = new System.Windows.Forms.Label();
         this.cbBoltsOption = new System.Windows.Forms.ComboBox();
         this.lbFrictionClass = new System.Windows.Forms.Label();
         this.cbFrictionClass = new System.Windows.Forms.ComboBox();
         this.cbLoadDir = new System.Windows.Forms.ComboBox();
         this.lblLoadDir = new System.Windows.Forms.Label();
         this.lbSlipResistant = new System.Windows.Forms.Label();
         this.cbSlipResistant = new System.Windows.Forms.ComboBox();
         this.cbGroutLayer = new System.Windows.Forms.ComboBox();
         this.lbGroutLayer = new System.Windows.Forms.Label();
         this.lbExposed = new System.Windows.Forms.Label();
         this.cbExposed = new System.Windows.Forms.ComboBox();
         this.gbReport.SuspendLayout();
         this.SuspendLayout();
         // 
         // cbBoltThreadCond
         // 
         this.cbBoltThreadCond.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbBoltThreadCond.FormattingEnabled = true;
         this.cbBoltThreadCond.Items.AddRange(new object[] {
            resources.GetString("cbBoltThreadCond.Items"),
            resources.GetString("cbBoltThreadCond.Items1")});
         resources.ApplyResources(this.cbBoltThreadCond, "cbBoltThreadCond");
         this.cbBoltThreadCond.Name = "cbBoltThreadCond";
         this.cbBoltThreadCond.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChanged);
         // 
         // lblBoltThreadCondition
         // 
         resources.ApplyResources(this.lblBoltThreadCondition, "lblBoltThreadCondition");
         this.lblBoltThreadCondition.Name = "lblBoltThreadCondition";
         // 
         // gbReport
         // 
         this.gbReport.Controls.Add(this.lbDisplayOptions);
         this.gbReport.Controls.Add(this.cbTxtDisplayOptions);
         this.gbReport.Controls.Add(this.lblTxtReportFormat);
         this.gbReport.Controls.Add(this.cbTxtReportFormat);
         this.gbReport.Controls.Add(this.lbReportFormat);
         this.gbReport.Controls.Add(this.cbReportFormat);
         resources.ApplyResources(this.gbReport, "gbReport");
         this.gbReport.Name = "gbReport";
         this.gbReport.TabStop = false;
         // 
         // lbDisplayOptions
         // 
         resources.ApplyResources(this.lbDisplayOptions, "lbDisplayOptions");
         this.lbDisplayOptions.Name = "lbDisplayOptions";
         // 
         // cbTxtDisplayOptions
         // 
         this.cbTxtDisplayOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbTxtDisplayOptions.DropDownWidth = 150;
         this.cbTxtDisplayOptions.FormattingEnabled = true;
         this.cbTxtDisplayOptions.Items.AddRange(new object[] {
            resources.GetString("cbTxtDisplayOptions.Items"),
            resources.GetString("cbTxtDisplayOptions.Items1")});
         resources.ApplyResources(this.cbTxtDisplayOptions, "cbTxtDisplayOptions");
         this.cbTxtDisplayOptions.Name = "cbTxtDisplayOptions";
         this.cbTxtDisplayOptions.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChanged);
         // 
         // lblTxtReportFormat
         // 
         resources.ApplyResources(this.lblTxtReportFormat, "lblTxtReportFormat");
         this.lblTxtReportFormat.Name = "lblTxtReportFormat";
         // 
         // cbTxtReportFormat
         // 
         this.cbTxtReportFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbTxtReportFormat.FormattingEnabled = true;
         this.cbTxtReportFormat.Items.AddRange(new object[] {
            resources.GetString("cbTxtReportFormat.Items"),
            resources.GetString("cbTxtReportFormat.Items1")});
         resources.ApplyResources(this.cbTxtReportFormat, "cbTxtReportFormat");
         this.cbTxtReportFormat.Name = "cbTxtReportFormat";
         this.cbTxtReportFormat.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChanged);
         // 
         // lbReportFormat
         // 
         resources.ApplyResources(this.lbReportFormat, "lbReportFormat");
         this.lbReportFormat.Name = "lbReportFormat";
         // 
         // cbReportFormat
         // 
         this.cbReportFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbReportFormat.FormattingEnabled = true;
         this.cbReportFormat.Items.AddRange(new object[] {
            resources.GetString("cbReportFormat.Items"),
            resources.GetString("cbReportFormat.Items1")});
         resources.ApplyResources(this.cbReportFormat, "cbReportFormat");
         this.cbReportFormat.Name = "cbReportFormat";
         this.cbReportFormat.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChanged);
         // 
         // cbConcreteClass
         // 
         this.cbConcreteClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbConcreteClass.FormattingEnabled = true;
         this.cbConcreteClass.Items.AddRange(new object[] {
            resources.GetString("cbConcreteClass.Items"),
            resources.GetString("cbConcreteClass.Items1")});
         resources.ApplyResources(this.cbConcreteClass, "cbConcreteClass");
         this.cbConcreteClass.Name = "cbConcreteClass";
         this.cbConcreteClass.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChanged);
         // 
         // lblConcreteClass
         // 
         resources.ApplyResources(this.lblConcreteClass, "lblConcreteClass");
         this.lblConcreteClass.Name = "lblConcreteClass";
         // 
         // cbStandard
         // 
         this.cbStandard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbStandard.FormattingEnabled = true;
         resources.ApplyResources(this.cbStandard, "cbStandard");
         this.cbStandard.Name = "cbStandard";
         this.cbStandard.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChanged);
         // 
         // lbStandard
         // 
         resources.ApplyResources(this.lbStandard, "lbStandard");
         this.lbStandard.Name = "lbStandard";
         // 
         // lbBoltsOption
         // 
         resources.ApplyResources(this.lbBoltsOption, "lbBoltsOption");
         this.lbBoltsOption.Name = "lbBoltsOption";
         // 
         // cbBoltsOption
         // 
         this.cbBoltsOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbBoltsOption.FormattingEnabled = true;
         resources.ApplyResources(this.cbBoltsOption, "cbBoltsOption");
         this.cbBoltsOption.Name = "cbBoltsOption";
         this.cbBoltsOption.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChanged);
         // 
         // lbFrictionClass
         // 
         resources.ApplyResources(this.lbFrictionClass, "lbFrictionClass");
         this.lbFrictionClass.Name = "lbFrictionClass";
         // 
         // cbFrictionClass
         // 
         this.cbFrictionClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbFrictionClass.FormattingEnabled = true;
         resources.ApplyResources(this.cbFrictionClass, "cbFrictionClass");
         this.cbFrictionClass.Name = "cbFrictionClass";
         this.cbFrictionClass.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChanged);
         // 
         // cbLoadDir
         // 
         this.cbLoadDir.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbLoadDir.FormattingEnabled = true;
         resources.ApplyResources(this.cbLoadDir, "cbLoadDir");
         this.cbLoadDir.Name = "cbLoadDir";
         this.cbLoadDir.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChanged);
         // 
         // lblLoadDir
         // 
         resources.ApplyResources(this.lblLoadDir, "lblLoadDir");
         this.lblLoadDir.Name = "lblLoadDir";
         // 
         // lbSlipResistant
         // 
         resources.ApplyResources(this.lbSlipResistant, "lbSlipResistant");
         this.lbSlipResistant.Name = "lbSlipResistant";
         // 
         // cbSlipResistant
         // 
         this.cbSlipResistant.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbSlipResistant.FormattingEnabled = true;
         resources.ApplyResources(this.cbSlipResistant, "cbSlipResistant");
         this.cbSlipResistant.Name = "cbSlipResistant";
         this.cbSlipResistant.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChanged);
         // 
         // cbGroutLayer
         // 
         this.cbGroutLayer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbGroutLayer.FormattingEnabled = true;
         resources.ApplyResources(this.cbGroutLayer, "cbGroutLayer");
         this.cbGroutLayer.Name = "cbGroutLayer";
         this.cbGroutLayer.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChanged);
         // 
         // lbGroutLayer
         // 
         resources.ApplyResources(this.lbGroutLayer, "lbGroutLayer");
         this.lbGroutLayer.Name = "lbGroutLayer";
         // 
         // lbExposed
         // 
         resources.ApplyResources(this.lbExposed, "lbExposed");
         this.lbExposed.Name = "lbExposed";
         // 
         // cbExposed
         // 
         this.cbExposed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbExposed.FormattingEnabled = true;
         resources.ApplyResources(this.cbExposed, "cbExposed");
         this.cbExposed.Name = "cbExposed";
         this.cbExposed.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChanged);
         // 
         // SettingsDlg
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor = System.Drawing.SystemColors.ControlLightLight;
         this.Controls.Add(this.lbExposed);
         this.Controls.Add(this.cbExposed);
         this.Controls.Add(this.cbGroutLayer);
         this.Controls.Add(this.lbGroutLayer);
         this.Controls.Add(this.cbSlipResistant);
         this.Controls.Add(this.lbSlipResistant);
         this.Controls.Add(this.lblLoadDir);
         this.Controls.Add(this.cbLoadDir);
         this.Controls.Add(this.lbFrictionClass);
         this.Controls.Add(this.cbFrictionClass);
         this.Controls.Add(this.lbBoltsOption);
         this.Controls.Add(this.cbBoltsOption);
         this.Controls.Add(this.lbStandard);
         this.Controls.Add(this.cbStandard);
         this.Controls.Add(this.lblConcreteClass);
         this.Controls.Add(this.cbConcreteClass);
         this.Controls.Add(this.gbReport);
         this.Controls.Add(this.lblBoltThreadCondition);
         this.Controls.Add(this.cbBoltThreadCond);
         this.Name = "SettingsDlg";
         this.gbReport.ResumeLayout(false);
         this.gbReport.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion
   }
}
