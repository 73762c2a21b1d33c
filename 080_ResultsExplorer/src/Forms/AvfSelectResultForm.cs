/*
 * Runs a Windows Forms dialog where the user picks a model, an analysis and a load case from three
 * combo boxes, ticks results in a tree grid, and then raises events so the host can act on the
 * choice. DataProject and DataView are fetched again through the DataSetProvider delegate on every
 * read. Combo changes go to the host through the ChangeAnalysis and ChangeLoadCase delegates, and
 * the host calls ShowAnalysis or ShowLoadCase back to refresh the form. Narrow mode shrinks the
 * window and hides every grid column except the result column. On close, the size, location and
 * mode are kept in a static field for the next instance. The IsEventHandlerEnabled flag silences
 * the combo handler while the form fills combos itself, and whenever the host turns it off.
 */
using Autodesk.Revit.DB;
using ResultsExplorer.Avf;
using ResultsExplorer.Controls;
using ResultsExplorer.Dialog;
using ResultsExplorer.GridTree;
using ResultsExploration.Common;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ResultsExplorer.Wpf;
using System.Text;
using ResultsExplorer.Explorer;
using Form = System.Windows.Forms.Form;
using Point = System.Drawing.Point;
using Color = System.Drawing.Color;

namespace ResultsExplorer.Forms
{
  public partial class AvfSelectResultForm : Form, IMessageFilter
  {
    #region Nested types

    /// <summary>
    /// The int value of each member is used as a column index throughout the grid code.
    /// InitializeGridColumns adds columns in the order GetGridColumnsNames enumerates, and
    /// GridAddItem adds cells in the same order: node, style, unit, scale, max, min. Reordering
    /// members therefore shifts every cast-based cell lookup.
    /// </summary>
    private enum EGridColumnLabel
    {
      ResultColumn,
      StyleColumn,
      Unit,
      Scale,
      Max,
      Min,
    }

        #endregion

        #region Events

        /// <summary>
        /// Called on every read of DataProject and DataView, so it must be assigned before any data
        /// method runs. GetActiveResultsGuid calls it directly, without the exception guard those
        /// properties have.
        /// </summary>
        public delegate DialogDataSet DataSetProvideHandler();
    public DataSetProvideHandler DataSetProvider;

    /// <summary>
    /// These are raised unchanged, with the sender and args of the OK, Help and packages-manager
    /// button clicks.
    /// </summary>
    public EventHandler<EventArgs> ApplyClicked;
    public EventHandler<EventArgs> HelpClicked;
        public EventHandler<EventArgs> ResultsManagerClicked;

        #endregion

        #region Properties

        /// <summary>
        /// A failing provider makes this null rather than throwing, and so does an unassigned one,
        /// whose invocation throws and is caught. Most callers first pass IsDialogDataValid, which
        /// rejects that null.
        /// </summary>
        private DialogDataProject DataProject
    {
      get
      {
        try
        {
          return DataSetProvider().Project;
        }
        catch
        {
          return null;
        }
      }
    }

    private DialogDataView DataView
    {
      get
      {
        try
        {
          return DataSetProvider().View;
        }
        catch
        {
          return null;
        }
      }
    }

    public Document RevitDocument { get; set; }

        /// <summary>
        /// Read only by OnComboSelectedIndexChanged. While it is false, combo selections made in
        /// code are not passed on to the host.
        /// </summary>
        private bool IsEventHandlerEnabled { get; set; }

        /// <summary>
        /// Filled once by InitializeGridColumns. Its Count also decides how many blank cells a
        /// non-physical row gets.
        /// </summary>
        private Dictionary<EGridColumnLabel, string> GridColumnNames { get; set; }

        /// <summary>
        /// Maps measure id to unit name to multiplier for the selected analysis. GridShow rebuilds
        /// it before any row is built, because unit combos and max/min cells read it.
        /// </summary>
        private Dictionary<int, Dictionary<string, double>> GridUnits { get; set; }

        /// <summary>
        /// Created on the first walk of the grid for selected results, then reused for every
        /// callback made later.
        /// </summary>
        private DialogRemoteCallback RemoteCallback { get; set; }

        #endregion

        #region Members

        /// <summary>
        /// The base sizes are scaled by the DPI factor of each axis. With a factor of 1.5 on both
        /// axes, this gives 1395 x 975, and the location below gives (15, 45).
        /// </summary>
        private readonly Size DefaultClientSize = new Size(
      (int)(930 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X)),
      (int)(650 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_Y))
    );
    private readonly Point DefaultClientLocation = new Point(
      (int)(10 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X)),
      (int)(30 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_Y))
    );
    /// <summary>
    /// Both margin and spacing are scaled by the horizontal factor even where they are used as
    /// vertical offsets. At a factor of 1.25, margin is 12 and spacing is 3, since 3.75 is
    /// truncated.
    /// </summary>
    private int ControlMargin = (int)(10 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X));
    private int ControlSpacing = (int)(3 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X));
    /// <summary>
    /// Serves as both width and minimum width of the result column, and as the floor in
    /// CalculateButtonsSize. It is 258 at factor 1.
    /// </summary>
    private int minimumGridNodeColumnWidth = (int)(258 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X));
    private int clientWidthNarrow;
    /// <summary>
    /// Refreshed from ClientSize.Width on every resize while the form is wide, so switching back
    /// from narrow mode restores the last wide width.
    /// </summary>
    private int clientWidthNotNarrow;
    private int clientMaxWidthNotNarrow;
    private int clientMaxHeight;
    private int clientFrameThickness;
    /// <summary>
    /// The current layout mode. Change it only through SetNarrowMode so that the width, button
    /// text, column visibility and status all follow.
    /// </summary>
    private bool narrowMode;
    /// <summary>
    /// Prints at most two decimals and drops trailing zeros: 12.3456 becomes "12.35" and 5.0
    /// becomes "5". The decimal separator follows the current culture.
    /// </summary>
    private const String FormatMaxMin = "{0:0.##}";
    /// <summary>
    /// A snapshot of the window taken in OnFormClosed. Size is the outer size, not the client size.
    /// </summary>
    private class DimensionsData
    {
      public bool NarrowMode { get; set; }
      public Point Location { get; set; }
      public Size Size { get; set; }

      public List<int> ColumnWidth { get; set; }
    }
    /// <summary>
    /// Shared by all instances and null until the first form closes. Every read and write takes the
    /// lock on syncLastDimensions.
    /// </summary>
    private static DimensionsData lastDimensions = null;
    private static object syncLastDimensions = new object();
    #endregion
    #region Delegates


    /// <summary>
    /// A null delegate counts as coherent, and so does any exception it throws; see
    /// IsResultsCoherentWithModel.
    /// </summary>
    public delegate bool ModelCoherencyCheckHandler(string idModel);
    public ModelCoherencyCheckHandler CheckModelCoherency;

    public delegate bool AnalysisCoherencyCheckHandler(Guid idAnalysis);
    public AnalysisCoherencyCheckHandler CheckAnalysisCoherency;

    /// <summary>
    /// Invoked with the current model id and the analysis just picked in cboAnalysis. The form does
    /// not itself write that analysis id into DataView.
    /// </summary>
    public delegate void AnalysisChangeHandler(string idModel, Guid idAnalysis);
    public AnalysisChangeHandler ChangeAnalysis;

    /// <summary>
    /// Receives ElementId(-1) when the selected analysis has no load cases.
    /// </summary>
    public delegate void LoadCaseChangeHandler(string idModel, Guid idAnalysis, ElementId idLoadCase);
    public LoadCaseChangeHandler ChangeLoadCase;

        #endregion

        #region Constructor

        /// <summary>
        /// The order of steps matters: later layout steps read positions set by earlier ones, such
        /// as combo rows, then the button row, then the check-box stack, then the grid.
        /// </summary>
        public AvfSelectResultForm()
        {
            InitializeComponent();

            // Keeps the combo filling during construction from sending selection callbacks to the
            // host.
            IsEventHandlerEnabled = false;
            // Set before SetDefaultDimensions, so the default location is the fixed top-left
            // offset. A saved wide state then goes through SetNarrowMode and resizes the form.
            narrowMode = true;

            SetExtremes();

            SetDefaultDimensions();
            // ReadLastDimensions returns null until some instance has closed, and then the
            // defaults set above stay.
            SetDimensions(ReadLastDimensions());

            InitializeMainPanels();
            InitializeComboBoxes();
            InitializeButtons();
            // Must follow InitializeComboBoxes, because the packages button takes its X from
            // cboAnalysis and its side from the heights of the model and analysis combos.
            InitializeButtonRight();
            // The check boxes are placed above btnOk's Y, which InitializeButtons has just set.
            // InitializeGrid then sizes the grid down to the top of the check boxes.
            InitializeCheckBox();
            InitializeGrid();
            InitializeInfoPanel();

            SetToolTip();
            SetStatus();

            SetButtonState(btnNarrowMode, true, true);

            // Handlers are turned on only after every combo has been filled.
            IsEventHandlerEnabled = true;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Refills the model combo, then updates both status checks. SetStatusAnalysis runs last,
        /// so the analysis coherence decides the final look.
        /// </summary>
        public void ShowProject()
    {
      if (!IsDialogDataValid())
        return;

      ChangeDialogData();

      SetStatus();
      SetStatusAnalysis();
    }

    /// <summary>
    /// Refills the model combo only; the status line is left untouched.
    /// </summary>
    public void ShowView()
    {
      if (!IsDialogDataValid())
        return;

      ChangeDialogData();
    }

    /// <summary>
    /// While the filter is registered, PreFilterMessage drops every left and right button press,
    /// release and double-click. This applies to the thread's whole message loop, not only to this
    /// form.
    /// </summary>
    public void SetMouseMessages(bool state)
    {
      if(state)
          Application.AddMessageFilter(this);
      else
          Application.RemoveMessageFilter(this);
    }

    /// <summary>
    /// The selected analysis id must be a key of DataLoadCase; otherwise the dictionary indexer
    /// throws. When that analysis has no load cases, cboLoadCase keeps its current items.
    /// </summary>
    public void ShowAnalysis()
    {
      if (!IsDialogDataValid())
        return;

      var selectedIndex = 0;
      var separatorIndex = -1;

      if (DataProject.DataLoadCase[DataView.SelectedAnalysisId].Count > 0)
      {
        // A null or unknown load case id is replaced by the first key, and that key is written
        // back into DataView.
        if (DataView.SelectedLoadCaseId == null ||
          !DataProject.DataLoadCase[DataView.SelectedAnalysisId].ContainsKey(DataView.SelectedLoadCaseId))
        {
          DataView.SelectedLoadCaseId = DataProject.DataLoadCase[DataView.SelectedAnalysisId].Keys.ElementAt(0);
        }

        var loadCaseIdList = DataProject.DataLoadCase[DataView.SelectedAnalysisId].Keys.ToList();
        // Key order and Values order come from the same dictionary, so the index selects the
        // matching label. With keys [101, 205, 307] and 205 selected, index 1 is chosen.
        selectedIndex = loadCaseIdList.IndexOf(DataView.SelectedLoadCaseId);

        SetSeparatorComboItems(cboLoadCase,
          DataProject.DataLoadCase[DataView.SelectedAnalysisId].Values.ToArray(),
          selectedIndex,
          separatorIndex);

        // The load-case controls are disabled only when the analysis has exactly one key and that
        // key is -1, the same id ChangeLoadCaseSelection sends for an analysis without load cases.
        // A single key of 42, or two keys, keeps them enabled.
        var isEnableLoadCase =
          !(DataProject.DataLoadCase[DataView.SelectedAnalysisId].Count == 1 &&
            DataProject.DataLoadCase[DataView.SelectedAnalysisId].Keys.ElementAt(0).Value == -1);

        lblLoadCase.Enabled = isEnableLoadCase;
        cboLoadCase.Enabled = isEnableLoadCase;
      }
    }

    /// <summary>
    /// Throws away the grid contents and rebuilds them from DataView.Result.
    /// </summary>
    public void ShowLoadCase()
    {
      if (!IsDialogDataValid())
        return;

      GridShow();
    }

    /// <summary>
    /// The SetVerification and GetVerification methods forward straight to panelDovecote. Here
    /// DefaultState is assigned before Initialize receives the labels.
    /// </summary>
    public void SetVerificationPanel(List<string> labels, Controls.VerificationTablePanel.VerificationState initialState)
    {
      panelDovecote.DefaultState = initialState;
      panelDovecote.Initialize(labels);
    }

    public void SetVerificationBreak(int FirstFailed, string Message)
    {
        panelDovecote.SetBreakInfoAndHide(FirstFailed, Message, true);
    }


    /// <summary>
    /// Sets the state of one row by index; the overload further down sets every row at once.
    /// </summary>
    public void SetVerificationState(int index, Controls.VerificationTablePanel.VerificationState state)
    {
      panelDovecote.SetState(index, state);
    }

    public void SetVerificationPanelData(VerificationTablePanel.VerificationData verificationData)
    {
      panelDovecote.SetData(verificationData);
    }

    public VerificationTablePanel.VerificationData GetVerificationPanelData()
    {
      return panelDovecote.GetData();
    }

    public void SetVerificationState(Controls.VerificationTablePanel.VerificationState state)
    {
      panelDovecote.SetStateAll(state);
    }

    public void SetVerificationText(List<string> labels)
    {
      panelDovecote.SetText(labels);
    }

    public void SetVerificationPanelVisible(bool isVisible)
    {
      panelDovecote.Visible = isVisible;
    }

    /// <summary>
    /// panelGrid and panelDovecote both sit at the origin with the same size, so the host shows one
    /// by toggling these two methods.
    /// </summary>
    public void SetGridPanelVisible(bool isVisible)
    {
      panelGrid.Visible = isVisible;
    }


        private void btnPackagesManager_Click(object sender, EventArgs e)
        {
            ResultsManagerClicked?.Invoke(sender, e);
            
        }

        /// <summary>
        /// Calls the provider directly, so a null provider or a failing one throws here instead of
        /// returning null.
        /// </summary>
        public Guid GetActiveResultsGuid()
        {
            var view = DataSetProvider().View;
            return view.SelectedAnalysisId;
        }

        /// <summary>
        /// The model id is written first so ChangeDialogData positions cboModel on it. The analysis
        /// id is written next, because ChangeModelSelection looks it up when refilling cboAnalysis.
        /// ChangeModelSelection also reads the model id back from cboModel's index, so the given
        /// model must be one of its entries.
        /// </summary>
        public void SelectResults(string model, Guid analysisId)
        {
            if(DataView != null)
            {
                DataView.SelectedModelId = model;
                UpdateComboModel();

                DataView.SelectedAnalysisId = analysisId;
                UpdateComboAnalysis();

                SetStatusAnalysis();

            }


        }

        /// <summary>
        /// Examines each row in Rows. A row without children is matched directly. A row with
        /// children is matched only through its grandchildren (each child's Children), not through
        /// its own children. The first physical match gets fresh Max and Min text and ends the
        /// search; no match leaves the grid as it is.
        /// </summary>
        public void SetMinMaxValueForCell(int idPhysical)
        {
            for (int rowIndex = 0; rowIndex < gridTreeView.Rows.Count; rowIndex++)
            {
                var row = gridTreeView.Rows[rowIndex] as GridTreeRow;
                if (row == null)
                    continue;

                if (row.Children.Count > 0)
                {
                    for (int childIndex = 0; childIndex < row.Children.Count; childIndex++)
                    {
                        var child = row.Children[childIndex];
                        for (int leafIndex = 0; leafIndex < child.Children.Count; leafIndex++)
                        {
                            var leaf = child.Children[leafIndex];
                            var leafResult = leaf.MyNodeObject as DialogGridTreeResult;
                            if (leafResult.IsPhysical && leafResult.IdPhysical == idPhysical)
                            {
                                GridUpdateMinMaxCells(leaf, leafResult);
                                return;
                            }
                        }
                    }
                }
                else
                {
                    var result = row.MyNodeObject as DialogGridTreeResult;
                    if (result.IsPhysical && result.IdPhysical == idPhysical)
                    {
                        GridUpdateMinMaxCells(row, result);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// A top-level row that is checked or partly checked counts as a selection. Failing that,
        /// the span-direction flag in DataView decides the result.
        /// </summary>
        public bool IsGridResultSelected()
        {
            if (gridTreeView != null)
            {
                foreach (GridTreeRow row in gridTreeView.Root.Children)
                {
                    if (row.Checked() != GridTreeNode.ECheckState.Unchecked)
                        return true;
                }
            }

            return DataView.SpanDirection.IsChecked;
        }

        /// <summary>
        /// When DebugModeHelper.IsNewResultsExplorer() is true, callbacks come from
        /// PanelRemoteCallbacksHelper. Otherwise the grid tree is walked recursively.
        /// </summary>
        public Dictionary<DialogGridTreeResult, DialogProgressCallbackManager.Callback> GetGridSelectedResultCallback(DialogProgressCallbackManager callbackManager)
        {
            var resultCollection = new Dictionary<DialogGridTreeResult, DialogProgressCallbackManager.Callback>();

            if (DebugModeHelper.IsNewResultsExplorer())
                PanelRemoteCallbacksHelper.GetSelectedResultsCallbackList(callbackManager, resultCollection);
            else
                GetGridSelectedResultCallbackList(gridTreeView.Root.Children, callbackManager, resultCollection);

            return resultCollection;
        }

        /// <summary>
        /// Update() repaints at once, so the text shows during long synchronous work that would
        /// otherwise hold back painting.
        /// </summary>
        public void SetStatusText(string text)
        {
            lblStatus.Text = text;
            Update();
        }

        public void SetStatusTextDefault()
        {
            SetStatusTextDefault(false);
        }

        /// <summary>
        /// With forceCoherent set, the coherence delegate is not called at all and the ready text
        /// is shown.
        /// </summary>
        public void SetStatusTextDefault(bool forceCoherent)
        {
            SetStatusText(forceCoherent || IsResultsCoherentWithModel() ? lblReady.Text : lblDataIncoherent.Text);
        }

        public void SetStatusTextDefaultAnalysis(bool forceCoherent)
        {
            SetStatusText(forceCoherent || IsResultsCoherentWithAnalysis() ? lblReady.Text : lblDataIncoherent.Text);
        }

        public void SetCursor(Cursor cursor)
        {
            Cursor = cursor;
        }

        /// <summary>
        /// Only the combo handler reads this flag; button and check-box handlers ignore it.
        /// </summary>
        public void SetHandleEvents(bool enabled)
        {
            IsEventHandlerEnabled = enabled;
        }

        /// <summary>
        /// panelCover covers the whole client area and is kept in front, so making it visible stops
        /// clicks reaching the controls below.
        /// </summary>
        public void SetInteraction(bool enabled)
        {
            panelCover.Visible = !enabled;
        }

        /// <summary>
        /// Minimum and Maximum are set before Value, and value must lie in [minimum, maximum] or
        /// the progress bar setter throws.
        /// </summary>
        public void SetStatusProgressData(int minimum, int maximum, int value = 0, int step = 1)
        {
            progressStatus.Minimum = minimum;
            progressStatus.Maximum = maximum;
            progressStatus.Value = value;
            progressStatus.Step = step;
            Update();
        }

        /// <summary>
        /// The out values are always filled. The return value only tells whether the bar is
        /// visible.
        /// </summary>
        public bool GetStatusProgressData(out int minimum, out int maximum, out int value, out int step)
        {
            minimum = progressStatus.Minimum;
            maximum = progressStatus.Maximum;
            value = progressStatus.Value;
            step = progressStatus.Step;
            return progressStatus.Visible;
        }

        /// <summary>
        /// In narrow mode the bar stays hidden whatever is asked.
        /// </summary>
        public void SetStatusProgressVisible(bool visible)
        {
            progressStatus.Visible = visible && !narrowMode;
        }

        /// <summary>
        /// A step is taken only if it fits within Maximum, so a last partial step is skipped. With
        /// min 0, max 10 and step 3, the value goes 0, 3, 6, 9 and then stays at 9.
        /// </summary>
        public void PerformStatusProgressStep()
        {
            if (progressStatus.Value <= progressStatus.Maximum - progressStatus.Step)
                progressStatus.PerformStep();

            Update();
        }

        /// <summary>
        /// Unknown ids are ignored. Setting SelectedIndex can raise SelectedIndexChanged, which
        /// leads to ChangeLoadCaseSelection when handlers are enabled.
        /// </summary>
        public void SetSelectedLoadCase(ElementId idLoadCase)
        {
            if (DataProject.DataLoadCase[DataView.SelectedAnalysisId].ContainsKey(idLoadCase))
                cboLoadCase.SelectedIndex = DataProject.DataLoadCase[DataView.SelectedAnalysisId].Keys.ToList().IndexOf(idLoadCase);
        }

        public void SetSelectedAnalysis(Guid idAnalysis)
        {
            // Keys.Contains is checked before IndexOf, so an unknown analysis leaves the combo
            // untouched; a known one can raise SelectedIndexChanged.
            if (DataProject.DataAnalysis[DataView.SelectedModelId].Keys.Contains(idAnalysis))
                cboAnalysis.SelectedIndex = DataProject.DataAnalysis[DataView.SelectedModelId].Keys.ToList().IndexOf(idAnalysis);
        }

        public void SetStatusAnalysis()
        {
            SetStatusAnalysis(false);
        }

        public void SetStatus()
        {
            SetStatus(false);
        }

        /// <summary>
        /// Checks coherence against the model; SetStatusAnalysis checks it against the analysis.
        /// Each call overwrites the whole status look, so the one called last wins.
        /// </summary>
        public void SetStatus(bool forceCoherent)
        {
            SetStatusAppearance(forceCoherent || IsResultsCoherentWithModel());
            SetStatusTextDefault(forceCoherent);
        }

        public void SetStatusAnalysis(bool forceCoherent)
        {
            SetStatusAppearance(forceCoherent || IsResultsCoherentWithAnalysis());
            SetStatusTextDefaultAnalysis(forceCoherent);
        }

        public void UpdateComboModel()
        {
            ChangeDialogData();
        }

        /// <summary>
        /// Reads the model from cboModel's current index and refills the analysis combo for it.
        /// </summary>
        public void UpdateComboAnalysis()
        {
            ChangeModelSelection();
        }

        #endregion

        #region Gui events

        private void BtnApply_Click(object sender, EventArgs e)
        {
            ApplyClicked?.Invoke(sender, e);
        }

        private void BtnHelp_Click(object sender, EventArgs e)
        {
            HelpClicked?.Invoke(sender, e);
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The toggle runs when ResultsBuilderExternalEvent executes the action, which need not be
        /// inside this click.
        /// </summary>
        private void BtnNarrowMode_Click(object sender, EventArgs e)
        {
          ResultsExplorerClass.Instance.ResultsBuilderExternalEvent.Execute(() =>{
              SetNarrowMode(!narrowMode);
          });

        }

        /// <summary>
        /// chkSpanDirection and chLocalSystemSurfaces both write SpanDirection, while
        /// chkLocalSystem and chLocalSystemMembers both write LocalSystem. GridShow later sets
        /// chLocalSystemSurfaces and chLocalSystemMembers from those same flags.
        /// </summary>
        private void ChkSpanDirection_CheckedChanged(object sender, EventArgs e)
        {
            if (DataView == null || !(sender is CheckBox))
                return;

            DataView.SpanDirection.IsChecked = (sender as CheckBox).Checked;
        }

        private void chLocalSystemSurfaces_CheckedChanged(object sender, EventArgs e)
        {
            if (DataView == null || !(sender is CheckBox))
                return;
            DataView.SpanDirection.IsChecked = (sender as CheckBox).Checked;
        }

        private void chkGlobalSystem_CheckedChanged(object sender, EventArgs e)
        {
            if (DataView == null || !(sender is CheckBox))
                return;
            DataView.GlobalSystem.IsChecked = (sender as CheckBox).Checked;
        }

        private void chkLocalSystem_CheckedChanged(object sender, EventArgs e)
        {
            if (DataView == null || !(sender is CheckBox))
                return;
            DataView.LocalSystem.IsChecked = (sender as CheckBox).Checked;
        }

        private void chLocalSystemMembers_CheckedChanged(object sender, EventArgs e)
        {
            if (DataView == null || !(sender is CheckBox))
                return;
            DataView.LocalSystem.IsChecked = (sender as CheckBox).Checked;
        }

        /// <summary>
        /// One handler serves all three combos and chooses the action by reference identity. While
        /// isStartDialog is set the action runs at once; otherwise it is queued on
        /// ResultsBuilderExternalEvent, so the host callbacks run wherever that event executes.
        /// </summary>
        private void OnComboSelectedIndexChanged(object sender, EventArgs e)
        {
            if (!IsEventHandlerEnabled)
                return;

            var combo = sender as ComboBox;
            if (combo == null)
                return;

            Action selectionChange = null;
            if (combo == cboAnalysis)
                selectionChange = ChangeAnalysisSelection;
            else if (combo == cboModel)
                selectionChange = ChangeModelSelection;
            else if (combo == cboLoadCase)
                selectionChange = ChangeLoadCaseSelection;

            if (selectionChange == null)
                return;

            if (ResultsExplorerClass.Instance.isStartDialog)
                selectionChange();
            else
                ResultsExplorerClass.Instance.ResultsBuilderExternalEvent.Execute(selectionChange);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // The constructor sets Size before the handle exists; layout is skipped until then and
            // done by the constructor's own steps.
            if (!Created)
                return;

            if (!narrowMode)
                clientWidthNotNarrow = ClientSize.Width;

            // The order matters: panels and buttons position themselves from the status strip,
            // check boxes from btnOk's Y, the grid from the check boxes, and the info panel from
            // the combos and the packages button.
            SetMainPanelsDimensions();
            SetButtonsDimensions();
            SetCheckBoxDimensions();
            SetGridDimensions();
            SetInfoPanelDimensions();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Written before the base call while the grid columns still exist. The saved widths
            // include hidden columns, in column order.
            WriteLastDimensions();
            base.OnFormClosed(e);
        }

        #region IMessageFilter
        /// <summary>
        /// Returning true consumes the message before any control sees it. The constants are the
        /// standard Win32 ids for left and right button down, up and double-click; every other
        /// message passes through.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            const int WM_LBUTTONDOWN = 0x201;
            const int WM_LBUTTONUP = 0x202;
            const int WM_LBUTTONDBLCLK = 0x0203;
            const int WM_RBUTTONDBLCLK = 0x0206;
            const int WM_RBUTTONDOWN = 0x204;
            const int WM_RBUTTONUP = 0x205;

            if (m.Msg == WM_LBUTTONDOWN || m.Msg == WM_LBUTTONUP || m.Msg == WM_LBUTTONDBLCLK)
            {
                return true;
            }

            if (m.Msg == WM_RBUTTONDOWN || m.Msg == WM_RBUTTONUP || m.Msg == WM_RBUTTONDBLCLK)
            {
                return true;
            }

            return false;
        }

        #endregion
        #endregion

        #region Dimensions

        private void WriteLastDimensions()
        {
            var dimensions = new DimensionsData
            {
                NarrowMode = narrowMode,
                Location = Location,
                Size = Size,
                ColumnWidth = new List<int>(gridTreeView.Columns.Count)
            };

            foreach (DataGridViewColumn column in gridTreeView.Columns)
                dimensions.ColumnWidth.Add(column.Width);

            // Only the assignment of the new snapshot runs under the lock; the snapshot is built
            // beforehand.
            lock (syncLastDimensions)
            {
                lastDimensions = dimensions;
            }
        }

        private DimensionsData ReadLastDimensions()
        {
            lock (syncLastDimensions)
            {
                return lastDimensions;
            }
        }

        /// <summary>
        /// SetNarrowMode runs first because it resets MaximumSize and the client width; the saved
        /// Size is then assigned over that. Column widths are copied only when the grid already has
        /// columns.
        /// </summary>
        private void SetDimensions(DimensionsData dimensions)
        {
            if (dimensions == null)
                return;

            SetNarrowMode(dimensions.NarrowMode);
            Location = dimensions.Location;
            Size = dimensions.Size;
            SetGridColumnsWidths(dimensions.ColumnWidth);
        }

        /// <summary>
        /// Narrow mode uses the fixed DPI-scaled offset near the top-left; wide mode centers the
        /// form on the screen.
        /// </summary>
        private void SetDefaultLocation()
        {
            if (narrowMode)
                Location = DefaultClientLocation;
            else
                CenterToScreen();
        }

        private void SetDefaultDimensions()
        {
            SetDefaultSize();
            SetDefaultLocation();
        }

        /// <summary>
        /// Does nothing when the mode is unchanged, so a saved narrow state on a freshly built
        /// narrow form changes nothing.
        /// </summary>
        private void SetNarrowMode(bool isNarrow)
        {
            if (narrowMode == isNarrow)
                return;

            narrowMode = isNarrow;

            SetButtonNarrowText();
            SetSizeOnNarrowModeChange();
            SetGridColumnsVisibility();
            SetStatus();
            SetStatusAnalysis();
        }

        /// <summary>
        /// MaximumSize is an outer size, so the narrow cap adds both frame borders. With
        /// clientWidthNarrow 300 and frame 8, the cap is 316 and the client width becomes 300. Wide
        /// mode caps at clientMaxWidthNotNarrow and restores the last wide width. Height is kept in
        /// both modes.
        /// </summary>
        private void SetSizeOnNarrowModeChange()
        {
            var width = narrowMode ? clientWidthNarrow + 2 * clientFrameThickness : clientMaxWidthNotNarrow;
            MaximumSize = new Size(width, MaximumSize.Height);

            width = narrowMode ? clientWidthNarrow : clientWidthNotNarrow;
            ClientSize = new Size(width, ClientSize.Height);
        }

        #endregion

        #region Layout

        /// <summary>
        /// The three panels overlap at the origin with the cover in front. All three start hidden
        /// until the host shows one.
        /// </summary>
        private void InitializeMainPanels()
        {
            panelGrid.Location = new Point(0, 0);
            panelDovecote.Location = new Point(0, 0);
            panelCover.Location = new Point(0, 0);
            panelCover.BringToFront();

            SetMainPanelsDimensions();

            panelGrid.Visible = false;
            panelDovecote.Visible = false;
            panelCover.Visible = false;
        }

        private void SetMainPanelsDimensions()
        {
            // The grid panel ends at the top of the status strip, so the strip stays visible under
            // either main panel.
            panelGrid.Size = new Size(ClientRectangle.Width, statusMain.Location.Y);
            panelDovecote.Size = panelGrid.Size;
            panelDovecote.AbsoluteWidth = true;

            // The verification columns always split the narrow width less padding, 70/30, whatever
            // the current width. With clientWidthNarrow 320 and padding 10 on each side, this
            // gives 210 and 90.
            float availableWidth = clientWidthNarrow - panelDovecote.Padding.Left - panelDovecote.Padding.Right;
            panelDovecote.ColumnWidthLabel = 0.7f * availableWidth;
            panelDovecote.ColumnWidthPicture = 0.3f * availableWidth;

            // The cover spans the whole client area, the status strip included.
            panelCover.Size = new Size(ClientRectangle.Width, ClientRectangle.Height);
        }

        /// <summary>
        /// Labels sit on the left and combos start after the widest label plus spacing and margin.
        /// With labels 60, 70 and 55, margin 10 and spacing 3, comboX is 83; a narrow width of 330
        /// leaves 237 for each combo. The model and analysis combos are shortened by
        /// btnPackagesManager's width as it stands here, plus spacing; InitializeButtonRight sizes
        /// that button afterwards.
        /// </summary>
        private void InitializeComboBoxes()
        {
            var comboX = Math.Max(Math.Max(lblAnalysis.Size.Width, lblLoadCase.Size.Width), lblModel.Size.Width);
            comboX += ControlSpacing + ControlMargin;

            var labelX = ClientRectangle.Left + ControlMargin;
            var comboWidth = clientWidthNarrow - ControlMargin - comboX;
            var dropDownWidth = comboWidth;
            var posY = ControlMargin;

            SetComboBoxDimensions(cboModel,
                new Size(comboWidth - btnPackagesManager.Width - ControlSpacing, cboModel.Size.Height),
                new Point(comboX, posY),
                dropDownWidth);
            lblModel.Location = new Point(labelX, posY + ControlSpacing);
            posY += cboModel.Size.Height + ControlSpacing;

            SetComboBoxDimensions(cboAnalysis,
                new Size(comboWidth - btnPackagesManager.Width - ControlSpacing, cboAnalysis.Size.Height),
                new Point(comboX, posY),
                dropDownWidth);
            lblAnalysis.Location = new Point(labelX, posY + ControlSpacing);
            posY += cboAnalysis.Size.Height + ControlSpacing;

            SetComboBoxDimensions(cboLoadCase,
                new Size(comboWidth, cboLoadCase.Size.Height),
                new Point(comboX, posY),
                dropDownWidth);
            lblLoadCase.Location = new Point(labelX, posY + ControlSpacing);

            // A taller load-case label is centered on its combo. A label 40 high beside a combo 24
            // high goes 8 pixels above the combo's top.
            if (lblLoadCase.Height > lblAnalysis.Height)
                lblLoadCase.Location = new Point(labelX, cboLoadCase.Location.Y - (int)(0.5 * (lblLoadCase.Height - cboLoadCase.Height)));

            // Called after the load-case combo is sized and placed.
            cboLoadCase.InitSeparatorMode();
        }

        private void SetComboBoxDimensions(ComboBox combo, Size size, Point location, int widthDropDown)
        {
            if (combo == null)
                return;

            combo.Size = size;
            combo.Location = location;
            combo.DropDownWidth = widthDropDown;
        }

        /// <summary>
        /// The button is square and spans the model and analysis rows: with combo heights 24 and 24
        /// and spacing 3, its side is 51. It sits one spacing to the right of cboAnalysis.
        /// </summary>
        private void InitializeButtonRight()
        {
            var posX = cboAnalysis.Location.X + cboAnalysis.Width + ControlSpacing;
            var buttonSide = cboModel.Height + cboAnalysis.Height + ControlSpacing;

            btnPackagesManager.Height = buttonSide;
            btnPackagesManager.Width = buttonSide;
            btnPackagesManager.Location = new Point(posX, cboModel.Location.Y);

            // The icon is drawn at (0,0) onto a new bitmap sized by the DPI factors, and that
            // bitmap becomes the button image.
            var icon = ResultsExplorer.Resources.Resources.ResultsManager_32;
            var imageWidth = (int)(icon.Width * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X));
            var imageHeight = (int)(icon.Width * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_Y));

            var image = new Bitmap(imageWidth, imageHeight);
            var graphics = Graphics.FromImage(image);
            graphics.DrawImage(icon, 0, 0);

            btnPackagesManager.Image = image;
        }

        private void InitializeButtons()
        {
            SetButtonNarrowText();
            SetButtonsDimensions();
            SetButtonState(true, true);
        }

        /// <summary>
        /// Buttons are laid out right to left in list order. With client width 400, margin 10,
        /// spacing 3 and widths 30, 75, 75, 75, posX starts at 393. Narrow lands at 360, Help at
        /// 282, Cancel at 204 and OK at 126, so the narrow button ends at 390, one margin from the
        /// edge.
        /// </summary>
        private void SetButtonsDimensions()
        {
            var posY = GetButtonsPosY();
            var posX = ClientRectangle.Left + ClientSize.Width - ControlMargin + ControlSpacing;

            var buttons = new List<Button> { btnNarrowMode, btnHelp, btnCancel, btnOk };
            foreach (var button in buttons)
            {
                posX -= button.Width + ControlSpacing;
                button.Location = new Point(posX, posY);
            }
        }

        /// <summary>
        /// Puts the button row one spacing above the status strip.
        /// </summary>
        private int GetButtonsPosY()
        {
            return statusMain.Location.Y - ControlSpacing - btnOk.Height;
        }

        private void SetButtonState(bool isVisible, bool isEnabled)
        {
            SetButtonState(btnOk, isVisible, isEnabled);
            SetButtonState(btnCancel, isVisible, isEnabled);
            SetButtonState(btnHelp, isVisible, isEnabled);
            SetButtonState(btnNarrowMode, isVisible, isEnabled);
        }

        private void SetButtonState(Button button, bool isVisible, bool isEnabled)
        {
            if (button == null)
                return;

            button.Visible = isVisible;
            button.Enabled = isEnabled;
        }

        /// <summary>
        /// Gives all four buttons the tallest height, and OK, Cancel and Help the widest of their
        /// widths. The minimum column width is the larger of the node-column minimum and the button
        /// row width less a scrollbar. With width 75, spacing 3, narrow 30 and scrollbar 17, this
        /// is max(258, 264 - 17) = 258.
        /// </summary>
        private void CalculateButtonsSize(out int minimumColumnWidth)
        {
            var buttonHeight = Math.Max(Math.Max(btnOk.Height, btnCancel.Height), Math.Max(btnHelp.Height, btnNarrowMode.Height));
            var buttonWidth = Math.Max(Math.Max(btnOk.Width, btnCancel.Width), btnHelp.Width);

            SetButtonSize(btnNarrowMode, false, new Size(btnNarrowMode.Width, buttonHeight));
            SetButtonSize(btnOk, false, new Size(buttonWidth, buttonHeight));
            SetButtonSize(btnCancel, false, new Size(buttonWidth, buttonHeight));
            SetButtonSize(btnHelp, false, new Size(buttonWidth, buttonHeight));

            var buttonsWidth = 3 * (buttonWidth + ControlSpacing) + btnNarrowMode.Width;
            minimumColumnWidth = Math.Max(minimumGridNodeColumnWidth, buttonsWidth - SystemInformation.VerticalScrollBarWidth);
        }

        private void SetButtonSize(Button button, bool autosize, Size size)
        {
            if (button == null)
                return;

            button.AutoSize = autosize;
            button.Size = size;
        }

        /// <summary>
        /// "&gt;" offers to widen and "&lt;" offers to narrow.
        /// </summary>
        private void SetButtonNarrowText()
        {
            btnNarrowMode.Text = narrowMode ? ">" : "<";
        }

        private void InitializeInfoPanel()
        {
            SetInfoPanel(false, true);
            SetInfoPanelDimensions();
        }

        private void SetInfoPanelDimensions()
        {
            // The panel starts one margin to the right of the packages button and spans from the
            // top of the model combo to the bottom of the load-case combo.
            var afterComboX = cboModel.Location.X + cboModel.Size.Width + ControlMargin;
            var posY = cboModel.Location.Y;
            var posX = afterComboX + btnPackagesManager.Width + ControlMargin;

            panelInfo.Location = new Point(posX, posY);
            panelInfo.Size = new Size(ClientRectangle.Right - posX - ControlMargin,
                cboLoadCase.Location.Y + cboLoadCase.Size.Height - posY);

            // The text box fills the rest of the panel to the right of the exclamation picture.
            txtExclamation.Location = new Point(picExclamation.Location.X + picExclamation.Size.Width + ControlMargin, picExclamation.Location.Y);
            txtExclamation.Size = new Size(panelInfo.Size.Width - picExclamation.Size.Width - ControlMargin - ControlSpacing,
                panelInfo.Size.Height - picExclamation.Location.Y);
        }

        /// <summary>
        /// Loads the picture and text only when the panel is shown as incoherent; in other cases
        /// the previous picture and text are left in place.
        /// </summary>
        private void SetInfoPanel(bool isVisible, bool isCoherent)
        {
            panelInfo.Visible = isVisible;

            if (isVisible && !isCoherent)
            {
                var icon = new Icon(SystemIcons.Exclamation, 32, 32);
                picExclamation.Image = icon.ToBitmap();
                txtExclamation.Text = lblDataIncoherentFull_01.Text + Environment.NewLine + lblDataIncoherentFull_02.Text;
            }
        }

        private void InitializeCheckBox()
        {
            SetCheckBoxDimensions();
        }

        private void SetCheckBoxDimensions()
        {
            // The three boxes stack downward from GetCheckBoxPosY, each one spacing below the
            // last.
            chLocalSystemMembers.Location = new Point(ControlMargin, GetCheckBoxPosY());
            chLocalSystemSurfaces.Location = new Point(ControlMargin, GetCheckBoxPosY() + chLocalSystemMembers.Height + ControlSpacing);
            chkGlobalSystem.Location = new Point(ControlMargin, chLocalSystemSurfaces.Location.Y + chLocalSystemSurfaces.Height + ControlSpacing);
        }

        /// <summary>
        /// Starts the stack so all three boxes and their spacings end one spacing above the button
        /// row. With btnOk at Y 500, heights of 20 and spacing 3, the start is 431 and the last box
        /// ends at 497.
        /// </summary>
        private int GetCheckBoxPosY()
        {
            return btnOk.Location.Y
                - ControlSpacing - chLocalSystemMembers.Height
                - ControlSpacing - chLocalSystemSurfaces.Height
                - ControlSpacing - chkGlobalSystem.Height;
        }

        /// <summary>
        /// OK and Cancel show their own text; other controls take hidden label texts so the tips
        /// come from the form's resources.
        /// </summary>
        private void SetToolTip()
        {
            toolTip.SetToolTip(btnOk, btnOk.Text);
            toolTip.SetToolTip(btnCancel, btnCancel.Text);
            toolTip.SetToolTip(btnHelp, lblTipBtnHelp.Text);
            toolTip.SetToolTip(btnNarrowMode, lblTipBtnNarrowMode.Text);
            toolTip.SetToolTip(chkSpanDirection, lblTipChkSpanDirection.Text);

            cboModel.ToolTipInfo = toolTip;
            cboAnalysis.ToolTipInfo = toolTip;
            cboAnalysis.FormattedToolTipText = GetFormattedAnalysisToolTipText;
            cboLoadCase.ToolTipInfo = toolTip;
        }

        /// <summary>
        /// Maps the hovered index to the analysis key at the same position in the current model's
        /// DataAnalysis. If parameters exist, the original text is followed by a profile line and a
        /// self-weight line, each ending in a newline. Missing parameters or any exception return
        /// the plain text.
        /// </summary>
        private string GetFormattedAnalysisToolTipText(int index, string text)
        {
            try
            {
                if (IsDialogDataValid())
                {
                    var idAnalysis = DataProject.DataAnalysis[DataView.SelectedModelId].Keys.ElementAt(index);

                    DialogDataProject.AnalysisParameters parameters;
                    if (DataProject.DataAnalysisParameters.TryGetValue(idAnalysis, out parameters))
                    {
                        var format = "{0} {1}";
                        var builder = new StringBuilder();
                        builder.AppendLine(text);
                        builder.AppendLine(string.Format(format, lblHooverAnalysisProfile.Text, parameters.ProfileName));
                        builder.AppendLine(string.Format(format, lblHooverSelfWeight.Text, parameters.DeadLoadCaseName));
                        return builder.ToString();
                    }
                }
            }
            catch
            {
            }

            return text;
        }

        #endregion

        #region Grid

        private void InitializeGrid()
        {
            gridTreeView.Font = new Font(FontFamily.GenericSansSerif, 8f);

            // These are static settings, so they apply to every grid that uses
            // GridTreeProgressPainter, not only this one.
            GridTreeProgressPainter.UseSingleColor = true;
            GridTreeProgressPainter.SingleColor = Color.SkyBlue;

            SetGridDimensions();

            // Columns are added while the grid is hidden; making it visible applies narrow-mode
            // column visibility.
            SetGridVisible(false);
            InitializeGridColumns();
            SetGridVisible(true);
        }

        private void SetGridDimensions()
        {
            var posY = GetGridPosY();
            gridTreeView.Location = new Point(ControlMargin, posY);
            // The grid spans the client width less two margins, from below the load-case row down
            // to one margin above the check-box stack.
            gridTreeView.Size = new Size(ClientSize.Width - 2 * ControlMargin, GetCheckBoxPosY() - posY - ControlMargin);
        }

        private int GetGridPosY()
        {
            // Takes the lower bottom edge of the load-case combo and its label, which may be
            // taller, and adds one margin.
            return Math.Max(cboLoadCase.Location.Y + cboLoadCase.Height, lblLoadCase.Location.Y + lblLoadCase.Height) + ControlMargin;
        }

        private void SetGridVisible(bool isVisible)
        {
            if (isVisible)
                SetGridColumnsVisibility();

            gridTreeView.Visible = isVisible;
        }

        private void InitializeGridColumns()
        {
            GridColumnNames = GetGridColumnsNames();

            foreach (var label in GridColumnNames.Keys)
            {
                var column = new GridTreeColumn();

                // Width and minimum width are made equal, so the user can widen a column but not
                // shrink it. Only the result column's value is DPI-scaled; 200, 68 and 100 are raw
                // pixels.
                if (label == EGridColumnLabel.ResultColumn)
                    column.Width = column.MinimumWidth = minimumGridNodeColumnWidth;
                else if (label == EGridColumnLabel.StyleColumn)
                    column.Width = column.MinimumWidth = 200;
                else if (label == EGridColumnLabel.Scale)
                    column.Width = column.MinimumWidth = 68;
                else
                    column.Width = column.MinimumWidth = 100;

                column.Name = GridColumnNames[label];
                gridTreeView.Columns.Add(column);
            }
        }

        private Dictionary<EGridColumnLabel, string> GetGridColumnsNames()
        {
            return new Dictionary<EGridColumnLabel, string>
            {
                { EGridColumnLabel.ResultColumn, lblGridLabelResult.Text },
                { EGridColumnLabel.StyleColumn, lblGridLabelStyle.Text },
                { EGridColumnLabel.Unit, lblGridLabelUnits.Text },
                { EGridColumnLabel.Scale, lblGridLabelScale.Text },
                { EGridColumnLabel.Max, lblGridLabelMax.Text },
                { EGridColumnLabel.Min, lblGridLabelMin.Text },
            };
        }

        /// <summary>
        /// In narrow mode only column 0, the result column, stays visible; in wide mode all columns
        /// show.
        /// </summary>
        private void SetGridColumnsVisibility()
        {
            if (gridTreeView == null || gridTreeView.Columns == null)
                return;

            var resultColumnIndex = (int)EGridColumnLabel.ResultColumn;
            for (int i = 0, count = gridTreeView.Columns.Count; i < count; i++)
                gridTreeView.Columns[i].Visible = !narrowMode || i == resultColumnIndex;
        }

        private void SetGridColumnsWidths(List<int> width)
        {
            if (gridTreeView == null || gridTreeView.Columns.IsNullOrEmpty() || width.IsNullOrEmpty())
                return;

            // Copies as many widths as both lists allow; extra entries on either side are ignored.
            for (int i = 0, count = Math.Min(width.Count, gridTreeView.Columns.Count); i < count; i++)
                gridTreeView.Columns[i].Width = width[i];
        }

        private void GridShow()
        {
            if (!IsDialogDataValid())
                return;

            // Both the tree nodes and the flat rows are cleared so no stale rows remain. Units are
            // rebuilt before rows because the unit combos and min/max cells read GridUnits.
            gridTreeView.Root.Children.Clear();
            gridTreeView.Rows.Clear();

            GridSetUnits();

            foreach (DialogGridTreeResult result in DataView.Result)
                GridAddItem(result, gridTreeView.Root);

            // Passes true when the view has no results.
            gridTreeView.UpdateLayout(DataView.Result.Count == 0);

            // Setting these raises their CheckedChanged handlers, which write the same values back
            // into DataView.
            chkGlobalSystem.Checked = DataView.GlobalSystem.IsChecked;
            chLocalSystemMembers.Checked = DataView.LocalSystem.IsChecked;
            chLocalSystemSurfaces.Checked = DataView.SpanDirection.IsChecked;
        }

        private void GridAddItem(DialogGridTreeResult item, GridTreeRow parent)
        {
            // An unavailable item is skipped together with its whole subtree.
            if (!item.IsAvailable)
                return;

            var row = GridCreateGridTreeRow(item);
            parent.Children.Add(row);

            var nodeCell = GridCreateGridTreeNodeResult(row, item);
            row.Cells.Add(nodeCell);
            nodeCell.ReadOnly = true;

            // A physical row gets one cell per column in enum order. A non-physical row gets the
            // node cell plus GridColumnNames.Count - 1 blank cells, which is five with six
            // columns.
            if (item.IsPhysical)
            {
                var styleCell = GridCreateGridTreeStyleCombo(row, item);
                row.Cells.Add(styleCell);
                styleCell.ReadOnly = false;

                var unitCell = GridCreateGridTreeUnitCombo(row, item);
                row.Cells.Add(unitCell);
                unitCell.ReadOnly = false;

                var scaleCell = GridCreateGridTreeScaleNumeric(row, item);
                row.Cells.Add(scaleCell);
                scaleCell.ReadOnly = true;

                var maxCell = GridCreateGridTreeExtremeTextBox(row, item, EGridColumnLabel.Max);
                row.Cells.Add(maxCell);
                maxCell.ReadOnly = true;

                var minCell = GridCreateGridTreeExtremeTextBox(row, item, EGridColumnLabel.Min);
                row.Cells.Add(minCell);
                minCell.ReadOnly = true;
            }
            else
            {
                for (int i = 1; i < GridColumnNames.Count; i++)
                {
                    var emptyCell = GridTreeTextBoxCell.Empty();
                    row.Cells.Add(emptyCell);
                    emptyCell.ReadOnly = true;
                    emptyCell.NoSelectionHighlight = false;
                }
            }

            // The row goes to the grid after its cells are filled and before its children, so a
            // parent is added before its children.
            gridTreeView.Add(row);

            if (item.IsParent)
            {
                foreach (DialogGridTreeResult child in item.Children)
                    GridAddItem(child, row);
            }
        }

        private GridTreeRow GridCreateGridTreeRow(DialogGridTreeResult result)
        {
            var row = new GridTreeRow(result);

            // An excluding parent becomes its own ExcludingRoot; the node code below treats that
            // root differently from the rows under it.
            if (result.IsExcludingParent)
            {
                row.IsExcluding = true;
                row.ExcludingRoot = row;
            }

            return row;
        }

        /// <summary>
        /// Rows under an excluding root, other than the root itself, follow exclusive rules:
        /// parents get no control and leaves get radio buttons. Only the first checked leaf met per
        /// root keeps its check; later ones are unchecked in the grid and in the data. If leaves A,
        /// B and C arrive checked, A stays and B and C are cleared.
        /// </summary>
        private GridTreeNode GridCreateGridTreeNodeResult(GridTreeRow row, DialogGridTreeResult result)
        {
            if (row == null || result == null)
                return null;

            var node = new GridTreeNode(row, gridTreeView.Columns[(int)EGridColumnLabel.ResultColumn] as GridTreeColumn);
            node.Value = result.Text;

            if (result.IsChecked)
                node.Checked = GridTreeNode.ECheckState.Checked;

            // This lets a row opt out of the exclusive rules and keep its check box.
            if (result.IsIgnoringExcludingRules)
                row.IsExcluding = false;

            node.ControlMode = GridTreeNode.EControlMode.CheckBox;

            if (row.IsExcluding && row.ExcludingRoot != row)
            {
                if (result.IsParent)
                {
                    node.ControlMode = GridTreeNode.EControlMode.None;
                }
                else
                {
                    node.ControlMode = GridTreeNode.EControlMode.RadioButton;

                    if (node.Checked == GridTreeNode.ECheckState.Checked)
                    {
                        if (row.ExcludingRoot.ExcludingSelected == null)
                        {
                            row.ExcludingRoot.ExcludingSelected = row;
                        }
                        else
                        {
                            node.Checked = GridTreeNode.ECheckState.Unchecked;
                            result.IsChecked = false;
                        }
                    }
                }
            }

            if (result.IsPhysical)
            {
                node.ProgressMode = true;
                // The progress starts full for local results and empty for the rest.
                node.SetProgress(result.IsLocal ? 100 : 0);
            }

            return node;
        }

        private GridTreeTextBoxCell GridCreateGridTreeExtremeTextBox(GridTreeRow row, DialogGridTreeResult result, EGridColumnLabel label)
        {
            var cell = new GridTreeTextBoxCell(row, gridTreeView.Columns[(int)label] as GridTreeColumn);
            cell.Style.ForeColor = SystemColors.GrayText;
            // The raw extreme is multiplied by the unit factor before formatting. A MaxValue of
            // 1500 with a multiplier of 0.001 shows "1.5".
            GridSetMinMaxValue(cell, result.UnitMultiplier * (label == EGridColumnLabel.Max ? result.MaxValue : result.MinValue));

            cell.NoSelectionHighlight = false;
            return cell;
        }

        private GridTreeNumericUpDown GridCreateGridTreeScaleNumeric(GridTreeRow row, DialogGridTreeResult result)
        {
            var numeric = new GridTreeNumericUpDown(row, gridTreeView.Columns[(int)EGridColumnLabel.Scale] as GridTreeColumn);

            // The numeric is active only for a positive scale factor, shown as a percent within
            // 0.01 to 100000. A zero or negative factor leaves it inactive with a greyed
            // background.
            if (result.ScaleFactor > 0)
            {
                numeric.Minimum = 0.01;
                numeric.Maximum = 100000;
                numeric.Step = 0.01;
                numeric.AddStepUpChange(0.1, 0.1);
                numeric.AddStepUpChange(10, 1);
                numeric.AddStepUpChange(100, 10);
                numeric.AddStepUpChange(1000, 100);
                numeric.SetValue(result.ScaleFactor);
                numeric.ViewPercent = true;
            }
            else
            {
                numeric.Style.BackColor = SystemColors.Control;
                numeric.IsActive = false;
            }

            // The handler is attached in both branches, but it writes back only while the numeric
            // is active.
            numeric.OnValueChanged += GridTreeScaleNumeric_OnValueChanged;
            return numeric;
        }

        private void GridTreeScaleNumeric_OnValueChanged(IGridTreeNodeObject node, GridTreeNumericUpDown numUpDown)
        {
            var result = node as DialogGridTreeResult;
            if (result == null || numUpDown == null || !result.IsPhysical)
                return;

            // A failed conversion is swallowed, so ScaleFactor keeps its previous value.
            if (numUpDown.IsActive)
            {
                try
                {
                    var scaleFactor = (double)numUpDown.Value;
                    result.ScaleFactor = scaleFactor;
                }
                catch (Exception)
                {
                }
            }
        }

        private GridTreeComboBox GridCreateGridTreeUnitCombo(GridTreeRow row, DialogGridTreeResult result)
        {
            var combo = new GridTreeComboBox(row, gridTreeView.Columns[(int)EGridColumnLabel.Unit] as GridTreeColumn);
            combo.Items.AddRange(GridGetUnits(result.IdMeasure, result.Unit));
            combo.Value = result.Unit;
            combo.OnValueChanged += GridTreeUnitCombo_OnValueChanged;
            return combo;
        }

        private GridTreeComboBox GridCreateGridTreeStyleCombo(GridTreeRow row, DialogGridTreeResult result)
        {
            var combo = new GridTreeComboBox(row, gridTreeView.Columns[(int)EGridColumnLabel.StyleColumn] as GridTreeColumn);
            combo.Items.AddRange(GridGetStyles(result.IdVisualization, result.Style.StyleName));
            combo.Value = result.Style.StyleName;
            combo.OnValueChanged += GridTreeStyleCombo_OnValueChanged;
            return combo;
        }

        private void GridTreeStyleCombo_OnValueChanged(IGridTreeNodeObject node, GridTreeComboBox combo)
        {
            var result = node as DialogGridTreeResult;
            if (result == null || combo == null)
                return;

            List<StyleKey> styles;
            // The chosen name is looked up among the styles of the row's visualization. An unknown
            // name, or no styles at all, falls back to StyleKey.Default().
            DataProject.VisualisationToDataStyleMap.TryGetValue(result.IdVisualization, out styles);

            var style = styles != null
                ? styles.FirstOrDefault(s => s.StyleName == combo.Value as string)
                : null;

            result.Style = style ?? StyleKey.Default();
        }

        private void GridTreeUnitCombo_OnValueChanged(IGridTreeNodeObject node, GridTreeComboBox combo)
        {
            var result = node as DialogGridTreeResult;
            if (result == null || combo == null)
                return;

            // Both the measure id and the chosen unit must be keys in GridUnits, or the indexer
            // throws. After the multiplier is updated, the Max and Min cells in the combo's row
            // are reformatted: 2500 at 0.001 shows "2.5".
            result.Unit = combo.Value.ToString();
            result.UnitMultiplier = GridUnits[result.IdMeasure][result.Unit];

            var owner = combo.GetOwner();
            // Without an owner, only the result's unit and multiplier change; the cells keep their
            // old text.
            if (owner == null)
                return;

            var extremes = new Dictionary<int, double>
            {
                { (int)EGridColumnLabel.Max, result.MaxValue },
                { (int)EGridColumnLabel.Min, result.MinValue },
            };

            foreach (var columnIndex in extremes.Keys)
            {
                var cell = gridTreeView.Rows[combo.RowIndex].Cells[columnIndex] as DataGridViewTextBoxCell;
                if (cell != null)
                    GridSetMinMaxValue(cell, result.UnitMultiplier * extremes[columnIndex]);
            }
        }

        private void GridUpdateMinMaxCells(GridTreeRow row, DialogGridTreeResult result)
        {
            var cell = row.Cells[(int)EGridColumnLabel.Max] as DataGridViewTextBoxCell;
            GridSetMinMaxValue(cell, result.UnitMultiplier * result.MaxValue);

            cell = row.Cells[(int)EGridColumnLabel.Min] as DataGridViewTextBoxCell;
            GridSetMinMaxValue(cell, result.UnitMultiplier * result.MinValue);
        }

        private void GridSetMinMaxValue(DataGridViewTextBoxCell cell, double value)
        {
            if (cell == null)
                return;

            // Both positive and negative infinity show "N/A"; any other value, NaN included, goes
            // through FormatMaxMin.
            if (double.IsInfinity(value))
            {
                cell.Value = "N/A";
                return;
            }

            cell.Value = string.Format(FormatMaxMin, value);
        }

        /// <summary>
        /// Lists every style name for the visualization and appends the current name at the end if
        /// it is absent. With no styles, the current name is the only choice.
        /// </summary>
        private string[] GridGetStyles(int idVisualization, string styleName)
        {
            List<StyleKey> styles = null;
            if (DataProject.VisualisationToDataStyleMap.TryGetValue(idVisualization, out styles) && styles.Count > 0)
            {
                var styleNames = new List<string>(styles.Select(s => s.StyleName));
                if (!styleNames.Contains(styleName))
                    styleNames.Add(styleName);

                return styleNames.ToArray();
            }

            return new[] { styleName };
        }

        /// <summary>
        /// A known measure offers all its unit names, without adding the row's current unit. An
        /// unknown measure offers only that unit.
        /// </summary>
        private string[] GridGetUnits(int idMeasure, string unit)
        {
            if (GridUnits.ContainsKey(idMeasure))
                return GridUnits[idMeasure].Keys.ToArray();

            return new[] { unit };
        }

        /// <summary>
        /// An analysis missing from DataUnits leaves GridUnits empty, so every unit combo offers
        /// just its row's own unit. The list of pairs is copied into a dictionary, and a duplicate
        /// unit name within one measure makes Add throw.
        /// </summary>
        private void GridSetUnits()
        {
            if (!DataProject.DataUnits.ContainsKey(DataView.SelectedAnalysisId))
            {
                GridUnits = new Dictionary<int, Dictionary<string, double>>();
                return;
            }

            var analysisUnits = DataProject.DataUnits[DataView.SelectedAnalysisId];
            GridUnits = new Dictionary<int, Dictionary<string, double>>(analysisUnits.Count);

            foreach (var idMeasure in analysisUnits.Keys)
            {
                var count = analysisUnits[idMeasure].Count;
                var units = new Dictionary<string, double>(count);

                for (int i = 0; i < count; i++)
                {
                    var unit = analysisUnits[idMeasure][i];
                    units.Add(unit.Key, unit.Value);
                }

                GridUnits.Add(idMeasure, units);
            }
        }

        /// <summary>
        /// Recurses through every parent whatever its own check state. Each checked physical result
        /// is paired with a progress callback bound to its row's node cell, cell 0. The same result
        /// object appearing twice would make Add throw.
        /// </summary>
        private void GetGridSelectedResultCallbackList(GridTreeRowList gridTreeRowList, DialogProgressCallbackManager callbackManager,
            Dictionary<DialogGridTreeResult, DialogProgressCallbackManager.Callback> resultCollection)
        {
            if (RemoteCallback == null)
                RemoteCallback = new DialogRemoteCallback(this);

            foreach (GridTreeRow row in gridTreeRowList)
            {
                var result = row.GetDataObject() as DialogGridTreeResult;
                if (result == null)
                    continue;

                if (result.IsPhysical && result.IsChecked)
                    resultCollection.Add(result, callbackManager.CreateProgressCallback(RemoteCallback, row.Cells[0] as IGridTreeProgressCell));

                if (result.IsParent)
                    GetGridSelectedResultCallbackList(row.Children, callbackManager, resultCollection);
            }
        }

        #endregion

        #region Status

        /// <summary>
        /// Coherent data gets a plain label and the ready tooltip, and the info panel is hidden.
        /// Incoherent data gets red text (white if the label's back color is red), an exclamation
        /// icon and the error tooltip, and the info panel is shown only in wide mode.
        /// </summary>
        private void SetStatusAppearance(bool isCoherent)
        {
            if (isCoherent)
            {
                lblStatus.ForeColor = SystemColors.ControlText;
                lblStatus.Image = null;
                toolTip.SetToolTip(statusMain, lblTipLblStatusReady.Text);
                SetInfoPanel(false, true);
            }
            else
            {
                lblStatus.ForeColor = lblStatus.BackColor == Color.Red ? Color.White : Color.Red;
                var icon = new Icon(SystemIcons.Exclamation, 16, 16);
                lblStatus.Image = icon.ToBitmap();
                toolTip.SetToolTip(statusMain, lblTipLblStatusCoherenceError.Text);
                SetInfoPanel(!narrowMode, false);
            }
        }

        /// <summary>
        /// No delegate, or a delegate that throws, counts as coherent, so a failing check never
        /// marks data as incoherent.
        /// </summary>
        private bool IsResultsCoherentWithModel()
        {
            if (CheckModelCoherency == null)
                return true;

            try
            {
                return CheckModelCoherency(DataView.SelectedModelId);
            }
            catch
            {
                return true;
            }
        }

        private bool IsResultsCoherentWithAnalysis()
        {
            if (CheckAnalysisCoherency == null)
                return true;

            try
            {
                return CheckAnalysisCoherency(DataView.SelectedAnalysisId);
            }
            catch
            {
                return true;
            }
        }

        #endregion

        #region Dialog data

        /// <summary>
        /// A separator is added before the item at separatorIndex; -1 adds none. The selected index
        /// is clamped: IndexOf's -1 becomes 0, and an index at or beyond the item count also
        /// becomes 0. Null or empty values leave the combo disabled with two blank entries and
        /// index 0.
        /// </summary>
        private void SetSeparatorComboItems(SeparatorComboBox combo, string[] values, int selectedIndex, int separatorIndex = -1)
        {
            combo.Clear();

            if (!values.IsNullOrEmpty())
            {
                combo.Enabled = true;

                for (int i = 0, count = values.Count(); i < count; i++)
                {
                    if (i == separatorIndex)
                        combo.AddSeparator();

                    combo.AddItem(values[i]);
                }

                selectedIndex = Math.Max(selectedIndex, 0);
                combo.SelectedIndex = selectedIndex < combo.Items.Count ? selectedIndex : 0;
                return;
            }

            combo.Enabled = false;
            combo.AddItem("");
            combo.AddItem("");
            combo.SelectedIndex = 0;
        }

        /// <summary>
        /// An unknown model id gives IndexOf -1, which SetSeparatorComboItems turns into 0.
        /// Changing cboModel's index can start the chain of model, then analysis, then host
        /// callbacks through OnComboSelectedIndexChanged.
        /// </summary>
        private void ChangeDialogData()
        {
            if (!IsDialogDataValid())
                return;

            var selectedIndex = 0;
            if (DataView != null && !string.IsNullOrEmpty(DataView.SelectedModelId))
            {
                var modelIdList = DataProject.DataModel.Keys.ToList();
                selectedIndex = modelIdList.IndexOf(DataView.SelectedModelId);
            }

            SetSeparatorComboItems(cboModel, DataProject.DataModel.Values.ToArray(), selectedIndex, -1);
        }

        private void ChangeLoadCaseSelection()
        {
            if (!IsDialogDataValid())
                return;

            // Position in cboLoadCase is mapped back to the key at the same position, which holds
            // because the load-case combo gets no separator.
            var idLoadCase = new ElementId(-1L);
            if (DataProject.DataLoadCase[DataView.SelectedAnalysisId].Count > 0)
                idLoadCase = DataProject.DataLoadCase[DataView.SelectedAnalysisId].Keys.ElementAt(cboLoadCase.SelectedIndex);

            ChangeLoadCase?.Invoke(DataView.SelectedModelId, DataView.SelectedAnalysisId, idLoadCase);
        }

        private void ChangeModelSelection()
        {
            if (!IsDialogDataValid())
                return;

            // The model id is taken from cboModel's position among DataModel's keys and written
            // into DataView before the analysis list is read.
            DataView.SelectedModelId = DataProject.DataModel.Keys.ElementAt(cboModel.SelectedIndex);

            var selectedIndex = 0;
            // An analysis id not found for the new model gives -1, so the first analysis is
            // selected.
            if (!DataView.SelectedAnalysisId.IsNullOrEmpty())
            {
                var analysisIdList = DataProject.DataAnalysis[DataView.SelectedModelId].Keys.ToList();
                selectedIndex = analysisIdList.IndexOf(DataView.SelectedAnalysisId);
            }

            SetSeparatorComboItems(cboAnalysis, DataProject.DataAnalysis[DataView.SelectedModelId].Values.ToArray(), selectedIndex, -1);

            SetStatus();
            SetStatusAnalysis();
        }

        private void ChangeAnalysisSelection()
        {
            if (!IsDialogDataValid())
                return;

            var idAnalysis = DataProject.DataAnalysis[DataView.SelectedModelId].Keys.ElementAt(cboAnalysis.SelectedIndex);

            // Nothing happens without a host delegate; the status is refreshed only after the host
            // has handled the change.
            if (ChangeAnalysis != null)
            {
                ChangeAnalysis(DataView.SelectedModelId, idAnalysis);
                SetStatusAnalysis();
            }
        }

        /// <summary>
        /// Both the project and the view must be non-empty and report IsValid. Almost every
        /// data-reading method checks this first.
        /// </summary>
        private bool IsDialogDataValid()
        {
            if (DialogDataProject.IsNullOrEmpty(DataProject) || DialogDataView.IsNullOrEmpty(DataView))
                return false;

            if (!DataProject.IsValid() || !DataView.IsValid())
                return false;

            return true;
        }

        #endregion
    }
}
