/*
 * A property page that shows and edits the cleat settings of a TrimmerConnection rule through
 * ActiveX input controls. Assigning CurrentRule limits the profile list to angle classes and calls
 * UpdateDisplay, which reloads the rule from its joint, copies the rule's values into the
 * controls, and enables or disables inputs from the rule's flags. Each input's change handler is
 * hooked up by its property setter. On a real change, the handler writes the value to the rule,
 * saves it through the joint, rebuilds the driven construction and redisplays. The shared
 * m_IsInitialising flag makes the handlers ignore the events raised while UpdateDisplay fills the
 * controls. CurrentRule must hold a non-null rule before any handler runs, because every handler
 * and UpdateDisplay dereference m_ThisRule.
 */
using Microsoft.VisualBasic;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace TrimmerConnection
{
	/// <summary>
	/// Designer-style page whose layout comes from InitializeComponent and whose behaviour lives in
	/// the property setters and handlers below.
	/// </summary>
	[Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public class SingleCleatPage : ASBaseLibrary.ASPropertyPageBase
	{
		
		//UserControl overrides dispose to clean up the component list.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			// Components are disposed only on an explicit Dispose, not from finalization, and only
			// when the designer created a container.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Backing fields for the controls; AccessedThroughProperty ties each field to the property
		/// whose setter attaches the event handler, so code should assign the property, not the
		/// field.
		/// </summary>
		[AccessedThroughProperty("SwapCleatOrientCheck")]
		private AxASTCONTROLSLib.AxAstCheckBoxControl _SwapCleatOrientCheck;
		[AccessedThroughProperty("CleatProfileList")]
		private AxASTCONTROLSLib.AxAstComboProfile _CleatProfileList;
		[AccessedThroughProperty("StdCleatCheck")]
		private AxASTCONTROLSLib.AxAstCheckBoxControl _StdCleatCheck;
		[AccessedThroughProperty("EdgeDistTop_Text")]
		private AxASTCONTROLSLib.AxAstUnitControl _EdgeDistTop_Text;
		[AccessedThroughProperty("BackMarkMain_Text")]
		private AxASTCONTROLSLib.AxAstUnitControl _BackMarkMain_Text;
		[AccessedThroughProperty("FixBoltCentText")]
		private AxASTCONTROLSLib.AxAstUnitControl _FixBoltCentText;
		[AccessedThroughProperty("HotRolledCleatBitMap")]
		private AxASTCONTROLSLib.AxAstControls _HotRolledCleatBitMap;
		[AccessedThroughProperty("BackMarkSecondaryText")]
		private AxASTCONTROLSLib.AxAstUnitControl _BackMarkSecondaryText;
		[AccessedThroughProperty("EdgeDistBottomEdit")]
		private AxASTCONTROLSLib.AxAstUnitControl _EdgeDistBottomEdit;
		[AccessedThroughProperty("OffsetCleatEdit")]
		private AxASTCONTROLSLib.AxAstUnitControl _OffsetCleatEdit;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SingleCleatPage));
			this.SwapCleatOrientCheck = new AxASTCONTROLSLib.AxAstCheckBoxControl();
			this.CleatProfileList = new AxASTCONTROLSLib.AxAstComboProfile();
			this.StdCleatCheck = new AxASTCONTROLSLib.AxAstCheckBoxControl();
			this.EdgeDistTop_Text = new AxASTCONTROLSLib.AxAstUnitControl();
			this.BackMarkMain_Text = new AxASTCONTROLSLib.AxAstUnitControl();
			this.FixBoltCentText = new AxASTCONTROLSLib.AxAstUnitControl();
			this.HotRolledCleatBitMap = new AxASTCONTROLSLib.AxAstControls();
			this.BackMarkSecondaryText = new AxASTCONTROLSLib.AxAstUnitControl();
			this.EdgeDistBottomEdit = new AxASTCONTROLSLib.AxAstUnitControl();
			this.OffsetCleatEdit = new AxASTCONTROLSLib.AxAstUnitControl();
			((System.ComponentModel.ISupportInitialize)this.InvalidInputIndicator).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.SwapCleatOrientCheck).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.CleatProfileList).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.StdCleatCheck).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.EdgeDistTop_Text).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.BackMarkMain_Text).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.FixBoltCentText).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.HotRolledCleatBitMap).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.BackMarkSecondaryText).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.EdgeDistBottomEdit).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.OffsetCleatEdit).BeginInit();
			this.SuspendLayout();
			// 
			// SwapCleatOrientCheck
			// 
			this.SwapCleatOrientCheck.Location = new System.Drawing.Point(12, 72);
			this.SwapCleatOrientCheck.Name = "SwapCleatOrientCheck";
			this.SwapCleatOrientCheck.OcxState = (System.Windows.Forms.AxHost.State)(resources.GetObject("SwapCleatOrientCheck.OcxState"));
			this.SwapCleatOrientCheck.Size = new System.Drawing.Size(162, 20);
			this.SwapCleatOrientCheck.TabIndex = 39;
			// 
			// CleatProfileList
			// 
			this.CleatProfileList.Location = new System.Drawing.Point(12, 26);
			this.CleatProfileList.Name = "CleatProfileList";
			this.CleatProfileList.OcxState = (System.Windows.Forms.AxHost.State)(resources.GetObject("CleatProfileList.OcxState"));
			this.CleatProfileList.Size = new System.Drawing.Size(288, 44);
			this.CleatProfileList.TabIndex = 37;
			// 
			// StdCleatCheck
			// 
			this.StdCleatCheck.Location = new System.Drawing.Point(12, 4);
			this.StdCleatCheck.Name = "StdCleatCheck";
			this.StdCleatCheck.OcxState = (System.Windows.Forms.AxHost.State)(resources.GetObject("StdCleatCheck.OcxState"));
			this.StdCleatCheck.Size = new System.Drawing.Size(162, 20);
			this.StdCleatCheck.TabIndex = 36;
			// 
			// EdgeDistTop_Text
			// 
			this.EdgeDistTop_Text.Location = new System.Drawing.Point(12, 160);
			this.EdgeDistTop_Text.Name = "EdgeDistTop_Text";
			this.EdgeDistTop_Text.OcxState = (System.Windows.Forms.AxHost.State)(resources.GetObject("EdgeDistTop_Text.OcxState"));
			this.EdgeDistTop_Text.Size = new System.Drawing.Size(252, 20);
			this.EdgeDistTop_Text.TabIndex = 42;
			// 
			// BackMarkMain_Text
			// 
			this.BackMarkMain_Text.Location = new System.Drawing.Point(12, 116);
			this.BackMarkMain_Text.Name = "BackMarkMain_Text";
			this.BackMarkMain_Text.OcxState = (System.Windows.Forms.AxHost.State)(resources.GetObject("BackMarkMain_Text.OcxState"));
			this.BackMarkMain_Text.Size = new System.Drawing.Size(252, 20);
			this.BackMarkMain_Text.TabIndex = 41;
			// 
			// FixBoltCentText
			// 
			this.FixBoltCentText.Location = new System.Drawing.Point(12, 138);
			this.FixBoltCentText.Name = "FixBoltCentText";
			this.FixBoltCentText.OcxState = (System.Windows.Forms.AxHost.State)(resources.GetObject("FixBoltCentText.OcxState"));
			this.FixBoltCentText.Size = new System.Drawing.Size(252, 20);
			this.FixBoltCentText.TabIndex = 40;
			// 
			// HotRolledCleatBitMap
			// 
			this.HotRolledCleatBitMap.Location = new System.Drawing.Point(306, 12);
			this.HotRolledCleatBitMap.Name = "HotRolledCleatBitMap";
			this.HotRolledCleatBitMap.OcxState = (System.Windows.Forms.AxHost.State)(resources.GetObject("HotRolledCleatBitMap.OcxState"));
			this.HotRolledCleatBitMap.Size = new System.Drawing.Size(208, 195);
			this.HotRolledCleatBitMap.TabIndex = 43;
			// 
			// BackMarkSecondaryText
			// 
			this.BackMarkSecondaryText.Location = new System.Drawing.Point(12, 94);
			this.BackMarkSecondaryText.Name = "BackMarkSecondaryText";
			this.BackMarkSecondaryText.OcxState = (System.Windows.Forms.AxHost.State)(resources.GetObject("BackMarkSecondaryText.OcxState"));
			this.BackMarkSecondaryText.Size = new System.Drawing.Size(252, 20);
			this.BackMarkSecondaryText.TabIndex = 44;
			// 
			// EdgeDistBottomEdit
			// 
			this.EdgeDistBottomEdit.Location = new System.Drawing.Point(12, 182);
			this.EdgeDistBottomEdit.Name = "EdgeDistBottomEdit";
			this.EdgeDistBottomEdit.OcxState = (System.Windows.Forms.AxHost.State)(resources.GetObject("EdgeDistBottomEdit.OcxState"));
			this.EdgeDistBottomEdit.Size = new System.Drawing.Size(252, 20);
			this.EdgeDistBottomEdit.TabIndex = 45;
			// 
			// OffsetCleatEdit
			// 
			this.OffsetCleatEdit.Location = new System.Drawing.Point(12, 204);
			this.OffsetCleatEdit.Name = "OffsetCleatEdit";
			this.OffsetCleatEdit.OcxState = (System.Windows.Forms.AxHost.State)(resources.GetObject("OffsetCleatEdit.OcxState"));
			this.OffsetCleatEdit.Size = new System.Drawing.Size(252, 20);
			this.OffsetCleatEdit.TabIndex = 46;
			// 
			// SingleCleatPage
			// 
			this.ClientSize = new System.Drawing.Size(517, 229);
			this.Controls.Add(this.OffsetCleatEdit);
			this.Controls.Add(this.EdgeDistBottomEdit);
			this.Controls.Add(this.BackMarkSecondaryText);
			this.Controls.Add(this.HotRolledCleatBitMap);
			this.Controls.Add(this.EdgeDistTop_Text);
			this.Controls.Add(this.BackMarkMain_Text);
			this.Controls.Add(this.FixBoltCentText);
			this.Controls.Add(this.SwapCleatOrientCheck);
			this.Controls.Add(this.CleatProfileList);
			this.Controls.Add(this.StdCleatCheck);
			this.Name = "SingleCleatPage";
			((System.ComponentModel.ISupportInitialize)this.InvalidInputIndicator).EndInit();
			((System.ComponentModel.ISupportInitialize)this.SwapCleatOrientCheck).EndInit();
			((System.ComponentModel.ISupportInitialize)this.CleatProfileList).EndInit();
			((System.ComponentModel.ISupportInitialize)this.StdCleatCheck).EndInit();
			((System.ComponentModel.ISupportInitialize)this.EdgeDistTop_Text).EndInit();
			((System.ComponentModel.ISupportInitialize)this.BackMarkMain_Text).EndInit();
			((System.ComponentModel.ISupportInitialize)this.FixBoltCentText).EndInit();
			((System.ComponentModel.ISupportInitialize)this.HotRolledCleatBitMap).EndInit();
			((System.ComponentModel.ISupportInitialize)this.BackMarkSecondaryText).EndInit();
			((System.ComponentModel.ISupportInitialize)this.EdgeDistBottomEdit).EndInit();
			((System.ComponentModel.ISupportInitialize)this.OffsetCleatEdit).EndInit();
			this.ResumeLayout(false);

		}
		/// <summary>
		/// The setter detaches the handler from the old control before storing and attaching to the
		/// new one, so replacing a control never leaves the old one still driving the page. A
		/// freshly built delegate still removes the old subscription because delegates compare
		/// equal by target and method. Synchronized locks the instance during the swap.
		/// </summary>
		internal virtual AxASTCONTROLSLib.AxAstCheckBoxControl SwapCleatOrientCheck
		{
			get
			{
				return _SwapCleatOrientCheck;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventValue = new EventHandler(SwapCleatOrientCheck_ClickEvent);
				if (_SwapCleatOrientCheck != null)
				{
					_SwapCleatOrientCheck.ClickEvent -= eventValue;
				}

				_SwapCleatOrientCheck = value;
				if (_SwapCleatOrientCheck != null)
				{
					_SwapCleatOrientCheck.ClickEvent += eventValue;
				}
			}
		}
		/// <summary>
		/// Profile changes from this list go to CleatProfileList_ProfileChanged, which updates both
		/// the class and the section on the rule.
		/// </summary>
		internal virtual AxASTCONTROLSLib.AxAstComboProfile CleatProfileList
		{
			get
			{
				return _CleatProfileList;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventValue = new EventHandler(CleatProfileList_ProfileChanged);
				if (_CleatProfileList != null)
				{
					_CleatProfileList.ProfileChanged -= eventValue;
				}

				_CleatProfileList = value;
				if (_CleatProfileList != null)
				{
					_CleatProfileList.ProfileChanged += eventValue;
				}
			}
		}
		internal virtual AxASTCONTROLSLib.AxAstCheckBoxControl StdCleatCheck
		{
			get
			{
				return _StdCleatCheck;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventValue = new EventHandler(StdCleatCheck_ClickEvent);
				if (_StdCleatCheck != null)
				{
					_StdCleatCheck.ClickEvent -= eventValue;
				}

				_StdCleatCheck = value;
				if (_StdCleatCheck != null)
				{
					_StdCleatCheck.ClickEvent += eventValue;
				}
			}
		}
		/// <summary>
		/// The top edge distance box is wired to EdgeDist_Text_ValueChanged, which handles only the
		/// top value; the bottom box has its own handler.
		/// </summary>
		internal virtual AxASTCONTROLSLib.AxAstUnitControl EdgeDistTop_Text
		{
			get
			{
				return _EdgeDistTop_Text;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventValue = new EventHandler(EdgeDist_Text_ValueChanged);
				if (_EdgeDistTop_Text != null)
				{
					_EdgeDistTop_Text.ValueChanged -= eventValue;
				}

				_EdgeDistTop_Text = value;
				if (_EdgeDistTop_Text != null)
				{
					_EdgeDistTop_Text.ValueChanged += eventValue;
				}
			}
		}
		internal virtual AxASTCONTROLSLib.AxAstUnitControl BackMarkMain_Text
		{
			get
			{
				return _BackMarkMain_Text;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventValue = new EventHandler(Backmark_Text_ValueChanged);
				if (_BackMarkMain_Text != null)
				{
					_BackMarkMain_Text.ValueChanged -= eventValue;
				}

				_BackMarkMain_Text = value;
				if (_BackMarkMain_Text != null)
				{
					_BackMarkMain_Text.ValueChanged += eventValue;
				}
			}
		}
		internal virtual AxASTCONTROLSLib.AxAstUnitControl FixBoltCentText
		{
			get
			{
				return _FixBoltCentText;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventValue = new EventHandler(FixBoltCentText_ValueChanged);
				if (_FixBoltCentText != null)
				{
					_FixBoltCentText.ValueChanged -= eventValue;
				}

				_FixBoltCentText = value;
				if (_FixBoltCentText != null)
				{
					_FixBoltCentText.ValueChanged += eventValue;
				}
			}
		}
		/// <summary>
		/// This picture control raises nothing the page listens to, so its setter only stores the
		/// reference.
		/// </summary>
		internal virtual AxASTCONTROLSLib.AxAstControls HotRolledCleatBitMap
		{
			get
			{
				return _HotRolledCleatBitMap;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_HotRolledCleatBitMap = value;
			}
		}
		/// <summary>
		/// The secondary back mark box is wired to VerbackmarkText_ValueChanged.
		/// </summary>
		internal virtual AxASTCONTROLSLib.AxAstUnitControl BackMarkSecondaryText
		{
			get
			{
				return _BackMarkSecondaryText;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventValue = new EventHandler(VerbackmarkText_ValueChanged);
				if (_BackMarkSecondaryText != null)
				{
					_BackMarkSecondaryText.ValueChanged -= eventValue;
				}

				_BackMarkSecondaryText = value;
				if (_BackMarkSecondaryText != null)
				{
					_BackMarkSecondaryText.ValueChanged += eventValue;
				}
			}
		}
		internal virtual AxASTCONTROLSLib.AxAstUnitControl EdgeDistBottomEdit
		{
			get
			{
				return _EdgeDistBottomEdit;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventValue = new EventHandler(EdgeDistBottomEdit_ValueChanged);
				if (_EdgeDistBottomEdit != null)
				{
					_EdgeDistBottomEdit.ValueChanged -= eventValue;
				}

				_EdgeDistBottomEdit = value;
				if (_EdgeDistBottomEdit != null)
				{
					_EdgeDistBottomEdit.ValueChanged += eventValue;
				}
			}
		}
		internal virtual AxASTCONTROLSLib.AxAstUnitControl OffsetCleatEdit
		{
			get
			{
				return _OffsetCleatEdit;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventValue = new EventHandler(OffsetCleatEdit_ValueChanged);
				if (_OffsetCleatEdit != null)
				{
					_OffsetCleatEdit.ValueChanged -= eventValue;
				}

				_OffsetCleatEdit = value;
				if (_OffsetCleatEdit != null)
				{
					_OffsetCleatEdit.ValueChanged += eventValue;
				}
			}
		}
		/// <summary>
		/// True only while UpdateDisplay writes into the controls; every handler checks it so
		/// programmatic writes are not treated as user edits.
		/// </summary>
		private bool m_IsInitialising = false;
		/// <summary>
		/// The rule being edited; null until CurrentRule is assigned.
		/// </summary>
		private TrimmerConnection m_ThisRule;
		/// <summary>
		/// Sets the initialising flag to false before InitializeComponent, so no handler is blocked
		/// once the page is live.
		/// </summary>
		public SingleCleatPage() : base()
		{
			m_IsInitialising = false;

			//This call is required by the Windows Form Designer.

			InitializeComponent();
		}

		/// <summary>
		/// Assigning this is what first populates the page; the getter returns the same
		/// TrimmerConnection stored by the setter.
		/// </summary>
		public override ASBaseLibrary.ASRuleBase CurrentRule
		{
			get
			{
				return m_ThisRule;
			}
			set
			{

				// A non-null rule of another type throws InvalidCastException here; null passes
				// the cast and is handled next.
				m_ThisRule = (TrimmerConnection)value;

				// With no rule, the method returns before the profile list or UpdateDisplay is
				// touched, leaving the controls as they were.
				if (m_ThisRule is null)
					return;

				//Enable angles
				CleatProfileList.AppendAcceptedClass("Angle_eq BS EN10210-2 1990");
				// These calls restrict the classes the profile list accepts to the angle classes
				// named here, so the chosen cleat section is always drawn from them.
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

				// Fills the controls from the newly assigned rule.
				UpdateDisplay();
			}
		}

		/// <summary>
		/// Refreshes every control from the rule and sets which inputs are editable.
		/// </summary>
		public override void UpdateDisplay()
		{

			// Set first because the assignments below can raise ClickEvent, ValueChanged or
			// ProfileChanged. Without the flag, each write would run a handler that saves and
			// calls UpdateDisplay again.
			this.m_IsInitialising = true;

			// Reloads the rule from its joint before its values are copied into the controls.
			m_ThisRule.Joint.LoadData(m_ThisRule);

			StdCleatCheck.Value = m_ThisRule.StandardCleat;
			// The class is set before the section, matching the order in which the profile handler
			// stores them.
			CleatProfileList.CurrentClass = m_ThisRule.TrimmerCleatClass;
			CleatProfileList.CurrentSection = m_ThisRule.TrimmerCleatSize;
			SwapCleatOrientCheck.Value = m_ThisRule.SwapCleatOrient;
			BackMarkSecondaryText.DoubleValue = m_ThisRule.BackMarkSecondary;
			BackMarkMain_Text.DoubleValue = m_ThisRule.BackMarkMain;
			FixBoltCentText.DoubleValue = m_ThisRule.FixingBoltCentres;
			EdgeDistTop_Text.DoubleValue = m_ThisRule.EdgeDistanceTop;
			EdgeDistBottomEdit.DoubleValue = m_ThisRule.EdgeDistanceBottom;
			OffsetCleatEdit.DoubleValue = m_ThisRule.OffsetCleat;

			// With a standard cleat, every input except the standard checkbox is disabled.
			// Example: ticking StdCleatCheck saves StandardCleat true, then this branch greys out
			// all eight other inputs.
			if (m_ThisRule.StandardCleat)
			{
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
				// The profile list is editable whenever the cleat is not standard.
				CleatProfileList.Enabled = true;
				// If equal angles are selected, there is nothing to swap
				if (m_ThisRule.IsEqualAngle)
				{
					// Swapping orientation only matters for unequal legs, so it is disabled for
					// equal angles.
					SwapCleatOrientCheck.Enabled = false;
				}
				else
				{
					SwapCleatOrientCheck.Enabled = true;
				}

				// Edge distance can be redefined if there is hotrolled cleat and the clip angle cannot be used as the cleat
				if (m_ThisRule.HotRolledExist)
				{
					// Bolt centres and both edge distances are editable only when HotRolledExist
					// is true.
					FixBoltCentText.Enabled = true;
					EdgeDistTop_Text.Enabled = true;
					EdgeDistBottomEdit.Enabled = true;
					// The offset is additionally gated by SwapCleatSide. Example: HotRolledExist
					// true and SwapCleatSide false gives enabled bolt centres and edge distances
					// but a disabled offset.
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

				// Both back marks stay editable for any non-standard cleat, whatever
				// HotRolledExist is.
				BackMarkSecondaryText.Enabled = true;
				BackMarkMain_Text.Enabled = true;
			}
			// Handlers respond to user input again only after every control has been written.
			this.m_IsInitialising = false;

		}

		/// <summary>
		/// Each handler follows the same order: store the value on the rule, SaveData,
		/// UpdateDrivenConstruction, then UpdateDisplay. UpdateDisplay starts by loading from the
		/// joint, so the save must come before it.
		/// </summary>
		private void StdCleatCheck_ClickEvent(object sender, EventArgs e)
		{
			if (!m_IsInitialising)
			{
				// Skips the save and rebuild when the control already matches the rule, for
				// example when a click leaves the value unchanged.
				if (m_ThisRule.StandardCleat != StdCleatCheck.Value)
				{
					m_ThisRule.StandardCleat = StdCleatCheck.Value;
					m_ThisRule.Joint.SaveData(m_ThisRule);
					m_ThisRule.Joint.UpdateDrivenConstruction();
					UpdateDisplay();
				}
			}
		}
		/// <summary>
		/// Unlike the other handlers, this one has no equality check, so every profile event
		/// outside initialisation saves and rebuilds.
		/// </summary>
		private void CleatProfileList_ProfileChanged(object sender, EventArgs e)
		{
			if (!m_IsInitialising)
			{
				m_ThisRule.TrimmerCleatClass = CleatProfileList.CurrentClass;
				m_ThisRule.TrimmerCleatSize = CleatProfileList.CurrentSection;
				m_ThisRule.Joint.SaveData(m_ThisRule);
				m_ThisRule.Joint.UpdateDrivenConstruction();
				UpdateDisplay();
			}
		}
		/// <summary>
		/// Handles the orientation swap checkbox. It can only fire while that box is enabled, which
		/// requires a non-standard cleat with unequal legs.
		/// </summary>
		private void SwapCleatOrientCheck_ClickEvent(object sender, System.EventArgs e)
		{
			if (!m_IsInitialising)
			{
				if (m_ThisRule.SwapCleatOrient != SwapCleatOrientCheck.Value)
				{
					m_ThisRule.SwapCleatOrient = SwapCleatOrientCheck.Value;
					m_ThisRule.Joint.SaveData(m_ThisRule);
					m_ThisRule.Joint.UpdateDrivenConstruction();
					UpdateDisplay();
				}
			}
		}
		/// <summary>
		/// Handles bolt centres, which are editable only when a hot rolled cleat exists.
		/// </summary>
		private void FixBoltCentText_ValueChanged(object sender, EventArgs e)
		{
			if (!m_IsInitialising)
			{
				// The double comparison is exact. Entering 60 over a stored 60 does nothing, while
				// 60.0001 triggers a full save and rebuild.
				if (m_ThisRule.FixingBoltCentres != FixBoltCentText.DoubleValue)
				{

					m_ThisRule.FixingBoltCentres = FixBoltCentText.DoubleValue;
					m_ThisRule.Joint.SaveData(m_ThisRule);
					m_ThisRule.Joint.UpdateDrivenConstruction();
					UpdateDisplay();
				}
			}
		}
		/// <summary>
		/// Handles only the top edge distance, despite the shared-looking name.
		/// </summary>
		private void EdgeDist_Text_ValueChanged(object sender, EventArgs e)
		{
			if (!m_IsInitialising)
			{
				if (m_ThisRule.EdgeDistanceTop != EdgeDistTop_Text.DoubleValue)
				{
					m_ThisRule.EdgeDistanceTop = EdgeDistTop_Text.DoubleValue;
					m_ThisRule.Joint.SaveData(m_ThisRule);
					m_ThisRule.Joint.UpdateDrivenConstruction();
					UpdateDisplay();
				}
			}
		}
		/// <summary>
		/// Handles the main back mark.
		/// </summary>
		private void Backmark_Text_ValueChanged(object sender, EventArgs e)
		{
			if (!m_IsInitialising)
			{
				if (m_ThisRule.BackMarkMain != BackMarkMain_Text.DoubleValue)
				{
					m_ThisRule.BackMarkMain = BackMarkMain_Text.DoubleValue;
					m_ThisRule.Joint.SaveData(m_ThisRule);
					m_ThisRule.Joint.UpdateDrivenConstruction();
					UpdateDisplay();
				}
			}
		}
		/// <summary>
		/// Handles the secondary back mark, using the same pattern as the main back mark handler.
		/// </summary>
		private void VerbackmarkText_ValueChanged(object sender, EventArgs e)
		{
			if (!m_IsInitialising)
			{
				if (m_ThisRule.BackMarkSecondary != BackMarkSecondaryText.DoubleValue)
				{
					m_ThisRule.BackMarkSecondary = BackMarkSecondaryText.DoubleValue;
					m_ThisRule.Joint.SaveData(m_ThisRule);
					m_ThisRule.Joint.UpdateDrivenConstruction();
					UpdateDisplay();
				}
			}
		}
		/// <summary>
		/// Handles the bottom edge distance.
		/// </summary>
		private void EdgeDistBottomEdit_ValueChanged(object sender, EventArgs e)
		{
			if (!m_IsInitialising)
			{
				if (m_ThisRule.EdgeDistanceBottom != EdgeDistBottomEdit.DoubleValue)
				{
					m_ThisRule.EdgeDistanceBottom = EdgeDistBottomEdit.DoubleValue;
					m_ThisRule.Joint.SaveData(m_ThisRule);
					m_ThisRule.Joint.UpdateDrivenConstruction();
					UpdateDisplay();
				}
			}
		}
		/// <summary>
		/// Handles the cleat offset. Its box is enabled only when HotRolledExist and SwapCleatSide
		/// are both true.
		/// </summary>
		private void OffsetCleatEdit_ValueChanged(object sender, EventArgs e)
		{
			if (!m_IsInitialising)
			{
				if (m_ThisRule.OffsetCleat != OffsetCleatEdit.DoubleValue)
				{
					m_ThisRule.OffsetCleat = OffsetCleatEdit.DoubleValue;
					m_ThisRule.Joint.SaveData(m_ThisRule);
					m_ThisRule.Joint.UpdateDrivenConstruction();
					UpdateDisplay();
				}
			}
		}
	}
}
