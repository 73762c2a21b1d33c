/*
 * Shows and edits the double cleat settings of a TrimmerConnectionDouble rule on a property page.
 * Setting CurrentRule registers the angle section classes the profile list accepts and then calls
 * UpdateDisplay. UpdateDisplay reloads the rule through its joint, copies the rule's values into
 * the controls, and enables or disables each control. When a control raises its event and
 * m_IsInitialising is clear, the handler writes the new value to the rule, saves it through the
 * joint, updates the driven construction and redisplays. The m_IsInitialising flag is the shared
 * state that makes handlers ignore control changes made while UpdateDisplay is writing to the
 * controls.
 */
using System;
using Microsoft.VisualBasic;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.VisualBasic.CompilerServices;
using AstSTEELAUTOMATIONLib;

namespace TrimmerConnection
{

	/// <summary>
	/// The page holds one rule reference and mirrors eight of its settings in ActiveX controls; a
	/// bitmap control is also placed on the page but has no handler.
	/// </summary>
	[Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public class DoubleCleatPage : ASBaseLibrary.ASPropertyPageBase
	{

		//Overrides dispose to clean up the component list.
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			// The component container is disposed only when disposing is true, which is the
			// explicit Dispose path; base.Dispose runs in both cases.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set to true only for the span of UpdateDisplay. If writing a value to a control raises
		/// that control's event, the handler sees the flag and returns, so a redisplay does not
		/// save again or recurse.
		/// </summary>
		private bool m_IsInitialising;
		/// <summary>
		/// Stays null until CurrentRule is given a rule. UpdateDisplay and every handler
		/// dereference it without a check, so they need a non-null rule to have been assigned
		/// first.
		/// </summary>
		private TrimmerConnectionDouble m_ThisRule;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DoubleCleatPage));
			this.HotRolledCleatBitMap = new AxASTCONTROLSLib.AxAstControls();
			this.SwapCleatOrientCheck = new AxASTCONTROLSLib.AxAstCheckBoxControl();
			this.CleatProfileList = new AxASTCONTROLSLib.AxAstComboProfile();
			this.StdCleatCheck = new AxASTCONTROLSLib.AxAstCheckBoxControl();
			this.OffsetCleatEdit = new AxASTCONTROLSLib.AxAstUnitControl();
			this.EdgeDistBottomEdit = new AxASTCONTROLSLib.AxAstUnitControl();
			this.BackMarkSecondaryText = new AxASTCONTROLSLib.AxAstUnitControl();
			this.EdgeDistTop_Text = new AxASTCONTROLSLib.AxAstUnitControl();
			this.BackMarkMain_Text = new AxASTCONTROLSLib.AxAstUnitControl();
			this.FixBoltCentText = new AxASTCONTROLSLib.AxAstUnitControl();
			((System.ComponentModel.ISupportInitialize)this.InvalidInputIndicator).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.HotRolledCleatBitMap).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.SwapCleatOrientCheck).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.CleatProfileList).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.StdCleatCheck).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.OffsetCleatEdit).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.EdgeDistBottomEdit).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.BackMarkSecondaryText).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.EdgeDistTop_Text).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.BackMarkMain_Text).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.FixBoltCentText).BeginInit();
			this.SuspendLayout();
			// 
			// HotRolledCleatBitMap
			// 
			this.HotRolledCleatBitMap.Location = new System.Drawing.Point(301, 10);
			this.HotRolledCleatBitMap.Name = "HotRolledCleatBitMap";
			this.HotRolledCleatBitMap.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("HotRolledCleatBitMap.OcxState")));
			this.HotRolledCleatBitMap.Size = new System.Drawing.Size(208, 208);
			this.HotRolledCleatBitMap.TabIndex = 52;
			// 
			// SwapCleatOrientCheck
			// 
			this.SwapCleatOrientCheck.Location = new System.Drawing.Point(12, 72);
			this.SwapCleatOrientCheck.Name = "SwapCleatOrientCheck";
			this.SwapCleatOrientCheck.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("SwapCleatOrientCheck.OcxState")));
			this.SwapCleatOrientCheck.Size = new System.Drawing.Size(162, 20);
			this.SwapCleatOrientCheck.TabIndex = 48;
			// 
			// CleatProfileList
			// 
			this.CleatProfileList.Location = new System.Drawing.Point(12, 26);
			this.CleatProfileList.Name = "CleatProfileList";
			this.CleatProfileList.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("CleatProfileList.OcxState")));
			this.CleatProfileList.Size = new System.Drawing.Size(288, 44);
			this.CleatProfileList.TabIndex = 46;
			// 
			// StdCleatCheck
			// 
			this.StdCleatCheck.Location = new System.Drawing.Point(12, 4);
			this.StdCleatCheck.Name = "StdCleatCheck";
			this.StdCleatCheck.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("StdCleatCheck.OcxState")));
			this.StdCleatCheck.Size = new System.Drawing.Size(162, 20);
			this.StdCleatCheck.TabIndex = 45;
			// 
			// OffsetCleatEdit
			// 
			this.OffsetCleatEdit.Location = new System.Drawing.Point(12, 206);
			this.OffsetCleatEdit.Name = "OffsetCleatEdit";
			this.OffsetCleatEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("OffsetCleatEdit.OcxState")));
			this.OffsetCleatEdit.Size = new System.Drawing.Size(252, 20);
			this.OffsetCleatEdit.TabIndex = 58;
			// 
			// EdgeDistBottomEdit
			// 
			this.EdgeDistBottomEdit.Location = new System.Drawing.Point(12, 184);
			this.EdgeDistBottomEdit.Name = "EdgeDistBottomEdit";
			this.EdgeDistBottomEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("EdgeDistBottomEdit.OcxState")));
			this.EdgeDistBottomEdit.Size = new System.Drawing.Size(252, 20);
			this.EdgeDistBottomEdit.TabIndex = 57;
			// 
			// BackMarkSecondaryText
			// 
			this.BackMarkSecondaryText.Location = new System.Drawing.Point(12, 96);
			this.BackMarkSecondaryText.Name = "BackMarkSecondaryText";
			this.BackMarkSecondaryText.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("BackMarkSecondaryText.OcxState")));
			this.BackMarkSecondaryText.Size = new System.Drawing.Size(252, 20);
			this.BackMarkSecondaryText.TabIndex = 56;
			// 
			// EdgeDistTop_Text
			// 
			this.EdgeDistTop_Text.Location = new System.Drawing.Point(12, 162);
			this.EdgeDistTop_Text.Name = "EdgeDistTop_Text";
			this.EdgeDistTop_Text.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("EdgeDistTop_Text.OcxState")));
			this.EdgeDistTop_Text.Size = new System.Drawing.Size(252, 20);
			this.EdgeDistTop_Text.TabIndex = 55;
			// 
			// BackMarkMain_Text
			// 
			this.BackMarkMain_Text.Location = new System.Drawing.Point(12, 118);
			this.BackMarkMain_Text.Name = "BackMarkMain_Text";
			this.BackMarkMain_Text.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("BackMarkMain_Text.OcxState")));
			this.BackMarkMain_Text.Size = new System.Drawing.Size(252, 20);
			this.BackMarkMain_Text.TabIndex = 54;
			// 
			// FixBoltCentText
			// 
			this.FixBoltCentText.Location = new System.Drawing.Point(12, 140);
			this.FixBoltCentText.Name = "FixBoltCentText";
			this.FixBoltCentText.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("FixBoltCentText.OcxState")));
			this.FixBoltCentText.Size = new System.Drawing.Size(252, 20);
			this.FixBoltCentText.TabIndex = 53;
			// 
			// DoubleCleatPage
			// 
			this.ClientSize = new System.Drawing.Size(517, 229);
			this.Controls.Add(this.OffsetCleatEdit);
			this.Controls.Add(this.EdgeDistBottomEdit);
			this.Controls.Add(this.BackMarkSecondaryText);
			this.Controls.Add(this.EdgeDistTop_Text);
			this.Controls.Add(this.BackMarkMain_Text);
			this.Controls.Add(this.FixBoltCentText);
			this.Controls.Add(this.HotRolledCleatBitMap);
			this.Controls.Add(this.SwapCleatOrientCheck);
			this.Controls.Add(this.CleatProfileList);
			this.Controls.Add(this.StdCleatCheck);
			this.Name = "DoubleCleatPage";
			((System.ComponentModel.ISupportInitialize)this.InvalidInputIndicator).EndInit();
			((System.ComponentModel.ISupportInitialize)this.HotRolledCleatBitMap).EndInit();
			((System.ComponentModel.ISupportInitialize)this.SwapCleatOrientCheck).EndInit();
			((System.ComponentModel.ISupportInitialize)this.CleatProfileList).EndInit();
			((System.ComponentModel.ISupportInitialize)this.StdCleatCheck).EndInit();
			((System.ComponentModel.ISupportInitialize)this.OffsetCleatEdit).EndInit();
			((System.ComponentModel.ISupportInitialize)this.EdgeDistBottomEdit).EndInit();
			((System.ComponentModel.ISupportInitialize)this.BackMarkSecondaryText).EndInit();
			((System.ComponentModel.ISupportInitialize)this.EdgeDistTop_Text).EndInit();
			((System.ComponentModel.ISupportInitialize)this.BackMarkMain_Text).EndInit();
			((System.ComponentModel.ISupportInitialize)this.FixBoltCentText).EndInit();
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Only stores the control; no event is wired, because the page has no handler for it.
		/// </summary>
		internal virtual AxASTCONTROLSLib.AxAstControls HotRolledCleatBitMap
		{
			get { return _HotRolledCleatBitMap; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { _HotRolledCleatBitMap = value; }
		}
		private AxASTCONTROLSLib.AxAstControls _HotRolledCleatBitMap;

		internal virtual AxASTCONTROLSLib.AxAstCheckBoxControl SwapCleatOrientCheck
		{
			get { return _SwapCleatOrientCheck; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				// The handler is detached from the old control before the new one is stored. This
				// keeps it attached to one control at a time, so reassigning the property never
				// fires the handler twice.
				System.EventHandler handler = this.SwapCleatOrientCheck_ClickEvent;
				if (_SwapCleatOrientCheck != null)
				{
					_SwapCleatOrientCheck.ClickEvent -= handler;
				}
				_SwapCleatOrientCheck = value;
				if (_SwapCleatOrientCheck != null)
				{
					_SwapCleatOrientCheck.ClickEvent += handler;
				}
			}
		}
		private AxASTCONTROLSLib.AxAstCheckBoxControl _SwapCleatOrientCheck;

		internal virtual AxASTCONTROLSLib.AxAstComboProfile CleatProfileList
		{
			get { return _CleatProfileList; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				// Same wiring pattern, listening to ProfileChanged instead of a click.
				System.EventHandler handler = this.CleatProfileList_ProfileChanged;
				if (_CleatProfileList != null)
				{
					_CleatProfileList.ProfileChanged -= handler;
				}
				_CleatProfileList = value;
				if (_CleatProfileList != null)
				{
					_CleatProfileList.ProfileChanged += handler;
				}
			}
		}
		private AxASTCONTROLSLib.AxAstComboProfile _CleatProfileList;

		internal virtual AxASTCONTROLSLib.AxAstCheckBoxControl StdCleatCheck
		{
			get { return _StdCleatCheck; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				// Same wiring pattern, connecting the standard cleat checkbox to its click
				// handler.
				System.EventHandler handler = this.StdCleatCheck_ClickEvent;
				if (_StdCleatCheck != null)
				{
					_StdCleatCheck.ClickEvent -= handler;
				}
				_StdCleatCheck = value;
				if (_StdCleatCheck != null)
				{
					_StdCleatCheck.ClickEvent += handler;
				}
			}
		}
		private AxASTCONTROLSLib.AxAstCheckBoxControl _StdCleatCheck;

		internal virtual AxASTCONTROLSLib.AxAstUnitControl OffsetCleatEdit
		{
			get { return _OffsetCleatEdit; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				// This property and the four below follow the same pattern, hooking each unit
				// control's ValueChanged to its own handler.
				System.EventHandler handler = this.OffsetCleatEdit_ValueChanged;
				if (_OffsetCleatEdit != null)
				{
					_OffsetCleatEdit.ValueChanged -= handler;
				}
				_OffsetCleatEdit = value;
				if (_OffsetCleatEdit != null)
				{
					_OffsetCleatEdit.ValueChanged += handler;
				}
			}
		}
		private AxASTCONTROLSLib.AxAstUnitControl _OffsetCleatEdit;

		internal virtual AxASTCONTROLSLib.AxAstUnitControl EdgeDistBottomEdit
		{
			get { return _EdgeDistBottomEdit; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler handler = this.EdgeDistBottomEdit_ValueChanged;
				if (_EdgeDistBottomEdit != null)
				{
					_EdgeDistBottomEdit.ValueChanged -= handler;
				}
				_EdgeDistBottomEdit = value;
				if (_EdgeDistBottomEdit != null)
				{
					_EdgeDistBottomEdit.ValueChanged += handler;
				}
			}
		}
		private AxASTCONTROLSLib.AxAstUnitControl _EdgeDistBottomEdit;

		internal virtual AxASTCONTROLSLib.AxAstUnitControl BackMarkSecondaryText
		{
			get { return _BackMarkSecondaryText; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler handler = this.BackMarkSecondaryText_ValueChanged;
				if (_BackMarkSecondaryText != null)
				{
					_BackMarkSecondaryText.ValueChanged -= handler;
				}
				_BackMarkSecondaryText = value;
				if (_BackMarkSecondaryText != null)
				{
					_BackMarkSecondaryText.ValueChanged += handler;
				}
			}
		}
		private AxASTCONTROLSLib.AxAstUnitControl _BackMarkSecondaryText;

		internal virtual AxASTCONTROLSLib.AxAstUnitControl EdgeDistTop_Text
		{
			get { return _EdgeDistTop_Text; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler handler = this.EdgeDistTop_Text_ValueChanged;
				if (_EdgeDistTop_Text != null)
				{
					_EdgeDistTop_Text.ValueChanged -= handler;
				}
				_EdgeDistTop_Text = value;
				if (_EdgeDistTop_Text != null)
				{
					_EdgeDistTop_Text.ValueChanged += handler;
				}
			}
		}
		private AxASTCONTROLSLib.AxAstUnitControl _EdgeDistTop_Text;

		internal virtual AxASTCONTROLSLib.AxAstUnitControl BackMarkMain_Text
		{
			get { return _BackMarkMain_Text; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler handler = this.BackMarkMain_Text_ValueChanged;
				if (_BackMarkMain_Text != null)
				{
					_BackMarkMain_Text.ValueChanged -= handler;
				}
				_BackMarkMain_Text = value;
				if (_BackMarkMain_Text != null)
				{
					_BackMarkMain_Text.ValueChanged += handler;
				}
			}
		}
		private AxASTCONTROLSLib.AxAstUnitControl _BackMarkMain_Text;

		internal virtual AxASTCONTROLSLib.AxAstUnitControl FixBoltCentText
		{
			get { return _FixBoltCentText; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler handler = this.FixBoltCentText_ValueChanged;
				if (_FixBoltCentText != null)
				{
					_FixBoltCentText.ValueChanged -= handler;
				}
				_FixBoltCentText = value;
				if (_FixBoltCentText != null)
				{
					_FixBoltCentText.ValueChanged += handler;
				}
			}
		}
		private AxASTCONTROLSLib.AxAstUnitControl _FixBoltCentText;
		/// <summary>
		/// InitializeComponent assigns every control through the properties above, so their event
		/// handlers are attached during this call.
		/// </summary>
		public DoubleCleatPage() : base()
		{

			//This call is required by the Windows Form Designer.
			m_IsInitialising = false;
			InitializeComponent();
		}

		/// <summary>
		/// The setter casts to TrimmerConnectionDouble, so a rule of any other type throws
		/// InvalidCastException. Setting null clears the rule and skips both the class list and the
		/// refresh.
		/// </summary>
		public override ASBaseLibrary.ASRuleBase CurrentRule
		{
			get
			{
				return m_ThisRule;
			}
			set
			{
				m_ThisRule = (TrimmerConnectionDouble)value;

				if (m_ThisRule != null)
				{
					// These calls limit the profile list to angle section tables from several
					// national ranges. They run again every time a non-null rule is assigned.
					CleatProfileList.AppendAcceptedClass("Angle_eq BS EN10210-2 1990");
					CleatProfileList.AppendAcceptedClass("Angle_uneq BS EN10210-2 1990");
					CleatProfileList.AppendAcceptedClass("Advance UKA Equal");
					CleatProfileList.AppendAcceptedClass("Advance UKA Unequal");
					CleatProfileList.AppendAcceptedClass("INDIAN IS Equal Angle");
					CleatProfileList.AppendAcceptedClass("INDIAN IS Unequal Angle");
					CleatProfileList.AppendAcceptedClass("INDIAN IS Bulb Angle");
					CleatProfileList.AppendAcceptedClass("Angle_eq nach DIN");
					CleatProfileList.AppendAcceptedClass("WINKEL_eq_KALT nach Voest");
					CleatProfileList.AppendAcceptedClass("Angle_uneq nach DIN");
					CleatProfileList.AppendAcceptedClass("WINKEL_uneq_KALT nach Voest");
					CleatProfileList.AppendAcceptedClass("AS-NZS Angle - CF");
					CleatProfileList.AppendAcceptedClass("AS-NZS Equal Angle");
					CleatProfileList.AppendAcceptedClass("AS-NZS Unequal Angle");
					CleatProfileList.AppendAcceptedClass("ICHA CA");
					CleatProfileList.AppendAcceptedClass("ICHA Rolled L");
					CleatProfileList.AppendAcceptedClass("China Angle eq");
					CleatProfileList.AppendAcceptedClass("China Angle uneq");
					CleatProfileList.AppendAcceptedClass("JIS_Angle_eq");
					CleatProfileList.AppendAcceptedClass("JIS_Angle_uneq");
					CleatProfileList.AppendAcceptedClass("Korea Angles");
					CleatProfileList.AppendAcceptedClass("Korea Unequal Angle");
					CleatProfileList.AppendAcceptedClass("L equal Rom");
					CleatProfileList.AppendAcceptedClass("IMCA Angle Equal");
					CleatProfileList.AppendAcceptedClass("IMCA Angle Unequal");
					CleatProfileList.AppendAcceptedClass("Lnr wg PN");
					CleatProfileList.AppendAcceptedClass("Lr wg PN");
					CleatProfileList.AppendAcceptedClass("RUS_L8509-93");
					CleatProfileList.AppendAcceptedClass("RUS_L8510-86");
					CleatProfileList.AppendAcceptedClass("SA_Angle_equal");
					CleatProfileList.AppendAcceptedClass("SA_Angle_unequal");
					CleatProfileList.AppendAcceptedClass("AISC Angle equal");
					CleatProfileList.AppendAcceptedClass("AISC Angle unequal");
					CleatProfileList.AppendAcceptedClass("CISC Angle equal");
					CleatProfileList.AppendAcceptedClass("CISC Angle unequal");
					// The refresh runs after the accepted classes are registered, so the rule's
					// cleat class and size are written to a list that already accepts them.
					UpdateDisplay();
				}

			}
		}

		public override void UpdateDisplay()
		{

			// The flag goes up before any control is written, so every value and Enabled change
			// below is ignored by the handlers.
			m_IsInitialising = true;
			// The rule is reloaded from the joint first, so the page shows the stored state,
			// including any values changed after a handler called UpdateDrivenConstruction.
			m_ThisRule.Joint.LoadData(m_ThisRule);

			//Display common data
			StdCleatCheck.Value = m_ThisRule.StandardCleat;
			CleatProfileList.CurrentClass = m_ThisRule.TrimmerCleatClass;
			CleatProfileList.CurrentSection = m_ThisRule.TrimmerCleatSize;
			SwapCleatOrientCheck.Value = m_ThisRule.SwapCleatOrient;
			BackMarkSecondaryText.DoubleValue = m_ThisRule.BackMarkSecondary;
			BackMarkMain_Text.DoubleValue = m_ThisRule.BackMarkMain;
			FixBoltCentText.DoubleValue = m_ThisRule.FixingBoltCentres;
			EdgeDistTop_Text.DoubleValue = m_ThisRule.EdgeDistanceTop;
			EdgeDistBottomEdit.DoubleValue = m_ThisRule.EdgeDistanceBottom;
			OffsetCleatEdit.DoubleValue = m_ThisRule.OffsetCleat;

			// With a standard cleat, every editor except the standard cleat checkbox itself is
			// disabled, so the user can only switch that mode back off.
			if (m_ThisRule.StandardCleat)
			{
				//All controls are grayed if the data is default
				CleatProfileList.Enabled = false;
				SwapCleatOrientCheck.Enabled = false;
				BackMarkSecondaryText.Enabled = false;
				BackMarkMain_Text.Enabled = false;
				FixBoltCentText.Enabled = false;
				EdgeDistTop_Text.Enabled = false;
				EdgeDistBottomEdit.Enabled = false;
				OffsetCleatEdit.Enabled = false;

			}
			else
			{
				CleatProfileList.Enabled = true;
				// The orientation swap is offered only for unequal angles. With equal legs,
				// swapping would give the same cleat.
				if (m_ThisRule.IsEqualAngle)
				{
					SwapCleatOrientCheck.Enabled = false;
				}
				else
				{
					SwapCleatOrientCheck.Enabled = true;
				}

				// The fixing bolt centres and both edge distances are editable only when
				// HotRolledExist is true. The offset also needs SwapCleatSide. Example: standard
				// off, HotRolledExist true, SwapCleatSide false gives the bolt and edge editors
				// enabled and the offset disabled.
				if (m_ThisRule.HotRolledExist)
				{
					FixBoltCentText.Enabled = true;
					EdgeDistTop_Text.Enabled = true;
					EdgeDistBottomEdit.Enabled = true;
					if (m_ThisRule.SwapCleatSide)
					{
						OffsetCleatEdit.Enabled = true;
					}
					else
					{
						OffsetCleatEdit.Enabled = false;
					}
				}
				else
				{
					FixBoltCentText.Enabled = false;
					EdgeDistTop_Text.Enabled = false;
					EdgeDistBottomEdit.Enabled = false;
					OffsetCleatEdit.Enabled = false;
				}
				// Both back marks are editable whenever the cleat is not standard, whatever the
				// hot-rolled state.
				BackMarkSecondaryText.Enabled = true;
				BackMarkMain_Text.Enabled = true;

			}

			// The flag is cleared only at the end, after every control has been written.
			m_IsInitialising = false;
		}
		private void StdCleatCheck_ClickEvent(System.Object sender, System.EventArgs e)
		{
			if (!m_IsInitialising)
			{
				// The comparison skips the save when a click leaves the rule's value as it was.
				if (m_ThisRule.StandardCleat != StdCleatCheck.Value)
				{
					m_ThisRule.StandardCleat = StdCleatCheck.Value;
					// The order is set, save, rebuild, redisplay. The redisplay reloads the saved
					// data and reapplies the enabling rules, which toggling StandardCleat changes
					// for all the other controls.
					m_ThisRule.Joint.SaveData(m_ThisRule);
					m_ThisRule.Joint.UpdateDrivenConstruction();
					UpdateDisplay();
				}
			}
		}
		private void CleatProfileList_ProfileChanged(System.Object sender, System.EventArgs e)
		{
			if (!m_IsInitialising)
			{
				// Class and size are both copied before saving, so the joint never stores a new
				// class with an old size. Unlike the other handlers, there is no equality check,
				// so every ProfileChanged event saves and rebuilds.
				m_ThisRule.TrimmerCleatClass = CleatProfileList.CurrentClass;
				m_ThisRule.TrimmerCleatSize = CleatProfileList.CurrentSection;
				m_ThisRule.Joint.SaveData(m_ThisRule);
				m_ThisRule.Joint.UpdateDrivenConstruction();
				UpdateDisplay();
			}
		}
		private void SwapCleatOrientCheck_ClickEvent(System.Object sender, System.EventArgs e)
		{
			if (!m_IsInitialising)
			{
				// After a change, the redisplay may enable or disable controls again, because the
				// rule values the enabling rules read are reloaded from the joint.
				if (m_ThisRule.SwapCleatOrient != SwapCleatOrientCheck.Value)
				{
					m_ThisRule.SwapCleatOrient = SwapCleatOrientCheck.Value;
					m_ThisRule.Joint.SaveData(m_ThisRule);
					m_ThisRule.Joint.UpdateDrivenConstruction();
					UpdateDisplay();
				}
			}
		}
		private void BackMarkSecondaryText_ValueChanged(System.Object sender, System.EventArgs e)
		{
			if (!m_IsInitialising)
			{
				// Doubles are compared exactly, so any difference, however small, triggers a save
				// and a rebuild. Writing an equal value back during UpdateDisplay is filtered by
				// both the flag and this check.
				if (m_ThisRule.BackMarkSecondary != BackMarkSecondaryText.DoubleValue)
				{
					m_ThisRule.BackMarkSecondary = BackMarkSecondaryText.DoubleValue;
					m_ThisRule.Joint.SaveData(m_ThisRule);
					m_ThisRule.Joint.UpdateDrivenConstruction();
					UpdateDisplay();
				}
			}
		}
		private void BackMarkMain_Text_ValueChanged(System.Object sender, System.EventArgs e)
		{
			if (!m_IsInitialising)
			{
				// Same exact-compare, save, rebuild and redisplay sequence, applied to the main
				// back mark.
				if (m_ThisRule.BackMarkMain != BackMarkMain_Text.DoubleValue)
				{
					m_ThisRule.BackMarkMain = BackMarkMain_Text.DoubleValue;
					m_ThisRule.Joint.SaveData(m_ThisRule);
					m_ThisRule.Joint.UpdateDrivenConstruction();
					UpdateDisplay();
				}
			}
		}
		private void EdgeDistTop_Text_ValueChanged(System.Object sender, System.EventArgs e)
		{
			if (!m_IsInitialising)
			{
				// This editor can be changed only while HotRolledExist is true, because
				// UpdateDisplay disables it otherwise.
				if (m_ThisRule.EdgeDistanceTop != EdgeDistTop_Text.DoubleValue)
				{
					m_ThisRule.EdgeDistanceTop = EdgeDistTop_Text.DoubleValue;
					m_ThisRule.Joint.SaveData(m_ThisRule);
					m_ThisRule.Joint.UpdateDrivenConstruction();
					UpdateDisplay();
				}
			}
		}
		private void EdgeDistBottomEdit_ValueChanged(System.Object sender, System.EventArgs e)
		{
			if (!m_IsInitialising)
			{
				// Like the top edge distance, this editor is enabled only for a non-standard cleat
				// with HotRolledExist true.
				if (m_ThisRule.EdgeDistanceBottom != EdgeDistBottomEdit.DoubleValue)
				{
					m_ThisRule.EdgeDistanceBottom = EdgeDistBottomEdit.DoubleValue;
					m_ThisRule.Joint.SaveData(m_ThisRule);
					m_ThisRule.Joint.UpdateDrivenConstruction();
					UpdateDisplay();
				}
			}
		}
		private void OffsetCleatEdit_ValueChanged(System.Object sender, System.EventArgs e)
		{
			if (!m_IsInitialising)
			{
				// The offset editor is enabled only for a non-standard cleat with both
				// HotRolledExist and SwapCleatSide true. The redisplay after saving can disable it
				// again if the rebuilt rule no longer meets both.
				if (m_ThisRule.OffsetCleat != OffsetCleatEdit.DoubleValue)
				{
					m_ThisRule.OffsetCleat = OffsetCleatEdit.DoubleValue;
					m_ThisRule.Joint.SaveData(m_ThisRule);
					m_ThisRule.Joint.UpdateDrivenConstruction();
					UpdateDisplay();
				}
			}
		}
		private void FixBoltCentText_ValueChanged(System.Object sender, System.EventArgs e)
		{
			if (!m_IsInitialising)
			{
				// Fixing bolt centres follow the same hot-rolled enabling rule as the edge
				// distances, and the same compare, save, rebuild and redisplay order.
				if (m_ThisRule.FixingBoltCentres != FixBoltCentText.DoubleValue)
				{
					m_ThisRule.FixingBoltCentres = FixBoltCentText.DoubleValue;
					m_ThisRule.Joint.SaveData(m_ThisRule);
					m_ThisRule.Joint.UpdateDrivenConstruction();
					UpdateDisplay();
				}
			}
		}
	}
}
