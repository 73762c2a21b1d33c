namespace ResultsExplorer.Forms
{
    partial class AvfSelectResultForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AvfSelectResultForm));
            this.statusMain = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.progressStatus = new System.Windows.Forms.ToolStripProgressBar();
            this.panelToolTipLabels = new System.Windows.Forms.Panel();
            this.lblHooverSelfWeight = new System.Windows.Forms.Label();
            this.lblHooverAnalysisProfile = new System.Windows.Forms.Label();
            this.lblReady = new System.Windows.Forms.Label();
            this.lblDataIncoherentFull_02 = new System.Windows.Forms.Label();
            this.lblDataIncoherentFull_01 = new System.Windows.Forms.Label();
            this.lblDataIncoherent = new System.Windows.Forms.Label();
            this.lblProjectName = new System.Windows.Forms.Label();
            this.lblProject = new System.Windows.Forms.Label();
            this.lblGridLabelUnits = new System.Windows.Forms.Label();
            this.lblGridLabelStyle = new System.Windows.Forms.Label();
            this.lblGridLabelScale = new System.Windows.Forms.Label();
            this.lblGridLabelResult = new System.Windows.Forms.Label();
            this.lblGridLabelMin = new System.Windows.Forms.Label();
            this.lblGridLabelMax = new System.Windows.Forms.Label();
            this.lblTipLblStatusReady = new System.Windows.Forms.Label();
            this.lblTipLblStatusCoherenceError = new System.Windows.Forms.Label();
            this.lblTipChkSpanDirection = new System.Windows.Forms.Label();
            this.lblTipCboModel = new System.Windows.Forms.Label();
            this.lblTipCboLoadCase = new System.Windows.Forms.Label();
            this.lblTipCboAnalysis = new System.Windows.Forms.Label();
            this.lblTipBtnOk = new System.Windows.Forms.Label();
            this.lblTipBtnNarrowMode = new System.Windows.Forms.Label();
            this.lblTipBtnHelp = new System.Windows.Forms.Label();
            this.lblTipBtnCancel = new System.Windows.Forms.Label();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.btnPackagesManager = new System.Windows.Forms.Button();
            this.chkGlobalSystem = new System.Windows.Forms.CheckBox();
            this.chkLocalSystem = new System.Windows.Forms.CheckBox();
            this.cboModel = new ResultsExplorer.Controls.SeparatorComboBox();
            this.chkSpanDirection = new System.Windows.Forms.CheckBox();
            this.cboAnalysis = new ResultsExplorer.Controls.SeparatorComboBox();
            this.btnNarrowMode = new System.Windows.Forms.Button();
            this.lblLoadCase = new ResultsExplorer.Controls.ResizableLabel();
            this.gridTreeView = new ResultsExplorer.GridTree.GridTreeView();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panelInfo = new System.Windows.Forms.Panel();
            this.txtExclamation = new System.Windows.Forms.TextBox();
            this.picExclamation = new System.Windows.Forms.PictureBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.lblAnalysis = new System.Windows.Forms.Label();
            this.lblModel = new System.Windows.Forms.Label();
            this.cboLoadCase = new ResultsExplorer.Controls.SeparatorComboBox();
            this.chLocalSystemSurfaces = new System.Windows.Forms.CheckBox();
            this.chLocalSystemMembers = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelDovecote = new ResultsExplorer.Controls.VerificationTablePanel();
            this.panelCover = new ResultsExplorer.Controls.TransparentPanel();
            this.statusMain.SuspendLayout();
            this.panelToolTipLabels.SuspendLayout();
            this.panelGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridTreeView)).BeginInit();
            this.panelInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picExclamation)).BeginInit();
            this.SuspendLayout();
            // 
            // statusMain
            // 
            this.statusMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus,
            this.progressStatus});
            resources.ApplyResources(this.statusMain, "statusMain");
            this.statusMain.Name = "statusMain";
            // 
            // lblStatus
            // 
            this.lblStatus.Margin = new System.Windows.Forms.Padding(2, 3, 0, 2);
            this.lblStatus.Name = "lblStatus";
            resources.ApplyResources(this.lblStatus, "lblStatus");
            // 
            // progressStatus
            // 
            this.progressStatus.Name = "progressStatus";
            resources.ApplyResources(this.progressStatus, "progressStatus");
            // 
            // panelToolTipLabels
            // 
            this.panelToolTipLabels.Controls.Add(this.lblHooverSelfWeight);
            this.panelToolTipLabels.Controls.Add(this.lblHooverAnalysisProfile);
            this.panelToolTipLabels.Controls.Add(this.lblReady);
            this.panelToolTipLabels.Controls.Add(this.lblDataIncoherentFull_02);
            this.panelToolTipLabels.Controls.Add(this.lblDataIncoherentFull_01);
            this.panelToolTipLabels.Controls.Add(this.lblDataIncoherent);
            this.panelToolTipLabels.Controls.Add(this.lblProjectName);
            this.panelToolTipLabels.Controls.Add(this.lblProject);
            this.panelToolTipLabels.Controls.Add(this.lblGridLabelUnits);
            this.panelToolTipLabels.Controls.Add(this.lblGridLabelStyle);
            this.panelToolTipLabels.Controls.Add(this.lblGridLabelScale);
            this.panelToolTipLabels.Controls.Add(this.lblGridLabelResult);
            this.panelToolTipLabels.Controls.Add(this.lblGridLabelMin);
            this.panelToolTipLabels.Controls.Add(this.lblGridLabelMax);
            this.panelToolTipLabels.Controls.Add(this.lblTipLblStatusReady);
            this.panelToolTipLabels.Controls.Add(this.lblTipLblStatusCoherenceError);
            this.panelToolTipLabels.Controls.Add(this.lblTipChkSpanDirection);
            this.panelToolTipLabels.Controls.Add(this.lblTipCboModel);
            this.panelToolTipLabels.Controls.Add(this.lblTipCboLoadCase);
            this.panelToolTipLabels.Controls.Add(this.lblTipCboAnalysis);
            this.panelToolTipLabels.Controls.Add(this.lblTipBtnOk);
            this.panelToolTipLabels.Controls.Add(this.lblTipBtnNarrowMode);
            this.panelToolTipLabels.Controls.Add(this.lblTipBtnHelp);
            this.panelToolTipLabels.Controls.Add(this.lblTipBtnCancel);
            resources.ApplyResources(this.panelToolTipLabels, "panelToolTipLabels");
            this.panelToolTipLabels.Name = "panelToolTipLabels";
            // 
            // lblHooverSelfWeight
            // 
            resources.ApplyResources(this.lblHooverSelfWeight, "lblHooverSelfWeight");
            this.lblHooverSelfWeight.Name = "lblHooverSelfWeight";
            // 
            // lblHooverAnalysisProfile
            // 
            resources.ApplyResources(this.lblHooverAnalysisProfile, "lblHooverAnalysisProfile");
            this.lblHooverAnalysisProfile.Name = "lblHooverAnalysisProfile";
            // 
            // lblReady
            // 
            resources.ApplyResources(this.lblReady, "lblReady");
            this.lblReady.Name = "lblReady";
            // 
            // lblDataIncoherentFull_02
            // 
            resources.ApplyResources(this.lblDataIncoherentFull_02, "lblDataIncoherentFull_02");
            this.lblDataIncoherentFull_02.Name = "lblDataIncoherentFull_02";
            // 
            // lblDataIncoherentFull_01
            // 
            resources.ApplyResources(this.lblDataIncoherentFull_01, "lblDataIncoherentFull_01");
            this.lblDataIncoherentFull_01.Name = "lblDataIncoherentFull_01";
            // 
            // lblDataIncoherent
            // 
            resources.ApplyResources(this.lblDataIncoherent, "lblDataIncoherent");
            this.lblDataIncoherent.Name = "lblDataIncoherent";
            // 
            // lblProjectName
            // 
            resources.ApplyResources(this.lblProjectName, "lblProjectName");
            this.lblProjectName.Name = "lblProjectName";
            // 
            // lblProject
            // 
            resources.ApplyResources(this.lblProject, "lblProject");
            this.lblProject.Name = "lblProject";
            // 
            // lblGridLabelUnits
            // 
            resources.ApplyResources(this.lblGridLabelUnits, "lblGridLabelUnits");
            this.lblGridLabelUnits.Name = "lblGridLabelUnits";
            // 
            // lblGridLabelStyle
            // 
            resources.ApplyResources(this.lblGridLabelStyle, "lblGridLabelStyle");
            this.lblGridLabelStyle.Name = "lblGridLabelStyle";
            // 
            // lblGridLabelScale
            // 
            resources.ApplyResources(this.lblGridLabelScale, "lblGridLabelScale");
            this.lblGridLabelScale.Name = "lblGridLabelScale";
            // 
            // lblGridLabelResult
            // 
            resources.ApplyResources(this.lblGridLabelResult, "lblGridLabelResult");
            this.lblGridLabelResult.Name = "lblGridLabelResult";
            // 
            // lblGridLabelMin
            // 
            resources.ApplyResources(this.lblGridLabelMin, "lblGridLabelMin");
            this.lblGridLabelMin.Name = "lblGridLabelMin";
            // 
            // lblGridLabelMax
            // 
            resources.ApplyResources(this.lblGridLabelMax, "lblGridLabelMax");
            this.lblGridLabelMax.Name = "lblGridLabelMax";
            // 
            // lblTipLblStatusReady
            // 
            resources.ApplyResources(this.lblTipLblStatusReady, "lblTipLblStatusReady");
            this.lblTipLblStatusReady.Name = "lblTipLblStatusReady";
            // 
            // lblTipLblStatusCoherenceError
            // 
            resources.ApplyResources(this.lblTipLblStatusCoherenceError, "lblTipLblStatusCoherenceError");
            this.lblTipLblStatusCoherenceError.Name = "lblTipLblStatusCoherenceError";
            // 
            // lblTipChkSpanDirection
            // 
            resources.ApplyResources(this.lblTipChkSpanDirection, "lblTipChkSpanDirection");
            this.lblTipChkSpanDirection.Name = "lblTipChkSpanDirection";
            // 
            // lblTipCboModel
            // 
            resources.ApplyResources(this.lblTipCboModel, "lblTipCboModel");
            this.lblTipCboModel.Name = "lblTipCboModel";
            // 
            // lblTipCboLoadCase
            // 
            resources.ApplyResources(this.lblTipCboLoadCase, "lblTipCboLoadCase");
            this.lblTipCboLoadCase.Name = "lblTipCboLoadCase";
            // 
            // lblTipCboAnalysis
            // 
            resources.ApplyResources(this.lblTipCboAnalysis, "lblTipCboAnalysis");
            this.lblTipCboAnalysis.Name = "lblTipCboAnalysis";
            // 
            // lblTipBtnOk
            // 
            resources.ApplyResources(this.lblTipBtnOk, "lblTipBtnOk");
            this.lblTipBtnOk.Name = "lblTipBtnOk";
            // 
            // lblTipBtnNarrowMode
            // 
            resources.ApplyResources(this.lblTipBtnNarrowMode, "lblTipBtnNarrowMode");
            this.lblTipBtnNarrowMode.Name = "lblTipBtnNarrowMode";
            // 
            // lblTipBtnHelp
            // 
            resources.ApplyResources(this.lblTipBtnHelp, "lblTipBtnHelp");
            this.lblTipBtnHelp.Name = "lblTipBtnHelp";
            // 
            // lblTipBtnCancel
            // 
            resources.ApplyResources(this.lblTipBtnCancel, "lblTipBtnCancel");
            this.lblTipBtnCancel.Name = "lblTipBtnCancel";
            // 
            // panelGrid
            // 
            this.panelGrid.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.panelGrid.Controls.Add(this.btnPackagesManager);
            this.panelGrid.Controls.Add(this.chkGlobalSystem);
            this.panelGrid.Controls.Add(this.cboModel);
            this.panelGrid.Controls.Add(this.cboAnalysis);
            this.panelGrid.Controls.Add(this.btnNarrowMode);
            this.panelGrid.Controls.Add(this.lblLoadCase);
            this.panelGrid.Controls.Add(this.gridTreeView);
            this.panelGrid.Controls.Add(this.btnOk);
            this.panelGrid.Controls.Add(this.btnCancel);
            this.panelGrid.Controls.Add(this.panelInfo);
            this.panelGrid.Controls.Add(this.btnHelp);
            this.panelGrid.Controls.Add(this.lblAnalysis);
            this.panelGrid.Controls.Add(this.lblModel);
            this.panelGrid.Controls.Add(this.cboLoadCase);
            this.panelGrid.Controls.Add(this.chLocalSystemSurfaces);
            this.panelGrid.Controls.Add(this.chLocalSystemMembers);
            this.panelGrid.Controls.Add(this.chkLocalSystem);
            this.panelGrid.Controls.Add(this.chkSpanDirection);
            resources.ApplyResources(this.panelGrid, "panelGrid");
            this.panelGrid.Name = "panelGrid";
            // 
            // btnPackagesManager
            // 
            resources.ApplyResources(this.btnPackagesManager, "btnPackagesManager");
            this.btnPackagesManager.Name = "btnPackagesManager";
            this.btnPackagesManager.UseVisualStyleBackColor = true;
            this.btnPackagesManager.Click += new System.EventHandler(this.btnPackagesManager_Click);
            // 
            // chkGlobalSystem
            // 
            resources.ApplyResources(this.chkGlobalSystem, "chkGlobalSystem");
            this.chkGlobalSystem.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkGlobalSystem.Name = "chkGlobalSystem";
            this.chkGlobalSystem.UseVisualStyleBackColor = true;
            this.chkGlobalSystem.CheckedChanged += new System.EventHandler(this.chkGlobalSystem_CheckedChanged);
            // 
            // chkLocalSystem
            // 
            resources.ApplyResources(this.chkLocalSystem, "chkLocalSystem");
            this.chkLocalSystem.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkLocalSystem.Name = "chkLocalSystem";
            this.chkLocalSystem.UseVisualStyleBackColor = true;
            this.chkLocalSystem.CheckedChanged += new System.EventHandler(this.chkLocalSystem_CheckedChanged);
            // 
            // cboModel
            // 
            this.cboModel.AutoAdjustItemHeight = false;
            this.cboModel.BackColor = System.Drawing.SystemColors.Window;
            this.cboModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboModel, "cboModel");
            this.cboModel.Name = "cboModel";
            this.cboModel.SeparatorColor = System.Drawing.Color.Empty;
            this.cboModel.SeparatorMargin = 0;
            this.cboModel.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.cboModel.SeparatorWidth = 0;
            this.cboModel.ToolTipInfo = null;
            this.cboModel.SelectedIndexChanged += new System.EventHandler(this.OnComboSelectedIndexChanged);
            // 
            // chkSpanDirection
            // 
            resources.ApplyResources(this.chkSpanDirection, "chkSpanDirection");
            this.chkSpanDirection.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkSpanDirection.Name = "chkSpanDirection";
            this.chkSpanDirection.UseVisualStyleBackColor = true;
            this.chkSpanDirection.CheckedChanged += new System.EventHandler(this.ChkSpanDirection_CheckedChanged);
            // 
            // cboAnalysis
            // 
            this.cboAnalysis.AutoAdjustItemHeight = false;
            this.cboAnalysis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboAnalysis, "cboAnalysis");
            this.cboAnalysis.Name = "cboAnalysis";
            this.cboAnalysis.SeparatorColor = System.Drawing.Color.Empty;
            this.cboAnalysis.SeparatorMargin = 0;
            this.cboAnalysis.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.cboAnalysis.SeparatorWidth = 0;
            this.cboAnalysis.ToolTipInfo = null;
            this.cboAnalysis.SelectedIndexChanged += new System.EventHandler(this.OnComboSelectedIndexChanged);
            // 
            // btnNarrowMode
            // 
            resources.ApplyResources(this.btnNarrowMode, "btnNarrowMode");
            this.btnNarrowMode.Name = "btnNarrowMode";
            this.btnNarrowMode.UseVisualStyleBackColor = true;
            this.btnNarrowMode.Click += new System.EventHandler(this.BtnNarrowMode_Click);
            // 
            // lblLoadCase
            // 
            resources.ApplyResources(this.lblLoadCase, "lblLoadCase");
            this.lblLoadCase.Name = "lblLoadCase";
            // 
            // gridTreeView
            // 
            this.gridTreeView.AllowUserToAddRows = false;
            this.gridTreeView.AllowUserToDeleteRows = false;
            this.gridTreeView.AllowUserToResizeRows = false;
            this.gridTreeView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridTreeView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridTreeView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridTreeView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.gridTreeView.KeepSelection = false;
            resources.ApplyResources(this.gridTreeView, "gridTreeView");
            this.gridTreeView.Name = "gridTreeView";
            this.gridTreeView.RowHeadersVisible = false;
            this.gridTreeView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridTreeView.RowTemplate.Height = 24;
            this.gridTreeView.RowTemplate.ReadOnly = true;
            this.gridTreeView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.ColumnHeaderSelect;
            this.gridTreeView.ShowEditingIcon = false;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.BtnApply_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.BtnClose_Click);
            // 
            // panelInfo
            // 
            this.panelInfo.BackColor = System.Drawing.SystemColors.Control;
            this.panelInfo.Controls.Add(this.txtExclamation);
            this.panelInfo.Controls.Add(this.picExclamation);
            resources.ApplyResources(this.panelInfo, "panelInfo");
            this.panelInfo.Name = "panelInfo";
            // 
            // txtExclamation
            // 
            this.txtExclamation.BackColor = System.Drawing.SystemColors.Control;
            this.txtExclamation.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txtExclamation, "txtExclamation");
            this.txtExclamation.Name = "txtExclamation";
            // 
            // picExclamation
            // 
            resources.ApplyResources(this.picExclamation, "picExclamation");
            this.picExclamation.Name = "picExclamation";
            this.picExclamation.TabStop = false;
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.BtnHelp_Click);
            // 
            // lblAnalysis
            // 
            resources.ApplyResources(this.lblAnalysis, "lblAnalysis");
            this.lblAnalysis.Name = "lblAnalysis";
            // 
            // lblModel
            // 
            resources.ApplyResources(this.lblModel, "lblModel");
            this.lblModel.Name = "lblModel";
            // 
            // cboLoadCase
            // 
            this.cboLoadCase.AutoAdjustItemHeight = false;
            this.cboLoadCase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboLoadCase, "cboLoadCase");
            this.cboLoadCase.Name = "cboLoadCase";
            this.cboLoadCase.SeparatorColor = System.Drawing.Color.Empty;
            this.cboLoadCase.SeparatorMargin = 0;
            this.cboLoadCase.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.cboLoadCase.SeparatorWidth = 0;
            this.cboLoadCase.ToolTipInfo = null;
            this.cboLoadCase.SelectedIndexChanged += new System.EventHandler(this.OnComboSelectedIndexChanged);
            // 
            // chLocalSystemSurfaces
            // 
            resources.ApplyResources(this.chLocalSystemSurfaces, "chLocalSystemSurfaces");
            this.chLocalSystemSurfaces.Cursor = System.Windows.Forms.Cursors.Default;
            this.chLocalSystemSurfaces.Name = "chLocalSystemSurfaces";
            this.chLocalSystemSurfaces.UseVisualStyleBackColor = true;
            this.chLocalSystemSurfaces.CheckedChanged += new System.EventHandler(this.chLocalSystemSurfaces_CheckedChanged);
            // 
            // chLocalSystemMembers
            // 
            resources.ApplyResources(this.chLocalSystemMembers, "chLocalSystemMembers");
            this.chLocalSystemMembers.Cursor = System.Windows.Forms.Cursors.Default;
            this.chLocalSystemMembers.Name = "chLocalSystemMembers";
            this.chLocalSystemMembers.UseVisualStyleBackColor = true;
            this.chLocalSystemMembers.CheckedChanged += new System.EventHandler(this.chLocalSystemMembers_CheckedChanged);
            // 
            // panelDovecote
            // 
            this.panelDovecote.AbsoluteWidth = false;
            this.panelDovecote.BackColor = System.Drawing.SystemColors.Window;
            this.panelDovecote.ColumnWidthLabel = 75F;
            this.panelDovecote.ColumnWidthPicture = 25F;
            this.panelDovecote.DefaultRowHeight = 50F;
            this.panelDovecote.DefaultState = ResultsExplorer.Controls.VerificationTablePanel.VerificationState.Unknown;
            resources.ApplyResources(this.panelDovecote, "panelDovecote");
            this.panelDovecote.Name = "panelDovecote";
            // 
            // panelCover
            // 
            resources.ApplyResources(this.panelCover, "panelCover");
            this.panelCover.Name = "panelCover";
            // 
            // AvfSelectResultForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.panelCover);
            this.Controls.Add(this.panelDovecote);
            this.Controls.Add(this.statusMain);
            this.Controls.Add(this.panelToolTipLabels);
            this.Controls.Add(this.panelGrid);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AvfSelectResultForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.statusMain.ResumeLayout(false);
            this.statusMain.PerformLayout();
            this.panelToolTipLabels.ResumeLayout(false);
            this.panelToolTipLabels.PerformLayout();
            this.panelGrid.ResumeLayout(false);
            this.panelGrid.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridTreeView)).EndInit();
            this.panelInfo.ResumeLayout(false);
            this.panelInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picExclamation)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        private System.Windows.Forms.StatusStrip statusMain;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
        private System.Windows.Forms.ToolStripProgressBar progressStatus;
        private System.Windows.Forms.Panel panelToolTipLabels;
        private System.Windows.Forms.Label lblProjectName;
        private System.Windows.Forms.Label lblProject;
        private System.Windows.Forms.Label lblGridLabelUnits;
        private System.Windows.Forms.Label lblGridLabelStyle;
        private System.Windows.Forms.Label lblGridLabelScale;
        private System.Windows.Forms.Label lblGridLabelResult;
        private System.Windows.Forms.Label lblGridLabelMin;
        private System.Windows.Forms.Label lblGridLabelMax;
        private System.Windows.Forms.Label lblTipLblStatusReady;
        private System.Windows.Forms.Label lblTipLblStatusCoherenceError;
        private System.Windows.Forms.Label lblTipChkSpanDirection;
        private System.Windows.Forms.Label lblTipCboModel;
        private System.Windows.Forms.Label lblTipCboLoadCase;
        private System.Windows.Forms.Label lblTipCboAnalysis;
        private System.Windows.Forms.Label lblTipBtnOk;
        private System.Windows.Forms.Label lblTipBtnNarrowMode;
        private System.Windows.Forms.Label lblTipBtnHelp;
        private System.Windows.Forms.Label lblTipBtnCancel;
        private System.Windows.Forms.Panel panelGrid;
        private Controls.SeparatorComboBox cboModel;
        private System.Windows.Forms.CheckBox chkSpanDirection;
        private Controls.SeparatorComboBox cboAnalysis;
        private System.Windows.Forms.Button btnNarrowMode;
        private Controls.ResizableLabel lblLoadCase;
        private GridTree.GridTreeView gridTreeView;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel panelInfo;
        private System.Windows.Forms.TextBox txtExclamation;
        private System.Windows.Forms.PictureBox picExclamation;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Label lblAnalysis;
        private System.Windows.Forms.Label lblModel;
        private Controls.SeparatorComboBox cboLoadCase;
        private System.Windows.Forms.ToolTip toolTip;
        private Controls.VerificationTablePanel panelDovecote;
        private System.Windows.Forms.Label lblDataIncoherent;
        private System.Windows.Forms.Label lblDataIncoherentFull_02;
        private System.Windows.Forms.Label lblDataIncoherentFull_01;
        private System.Windows.Forms.Label lblReady;
        private System.Windows.Forms.Label lblHooverAnalysisProfile;
        private System.Windows.Forms.Label lblHooverSelfWeight;
        private Controls.TransparentPanel panelCover;
        private System.Windows.Forms.CheckBox chkGlobalSystem;
        private System.Windows.Forms.CheckBox chkLocalSystem;
        private System.Windows.Forms.Button btnPackagesManager;
        private System.Windows.Forms.CheckBox chLocalSystemMembers;
        private System.Windows.Forms.CheckBox chLocalSystemSurfaces;
    }
}
