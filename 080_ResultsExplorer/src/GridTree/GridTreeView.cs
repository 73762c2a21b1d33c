/*
 * Builds a collapsible tree on top of a WinForms DataGridView. GridTreeRow objects carry parent
 * and child links, level, expansion and visibility, and GridTreeRowList.Add wires each child to
 * its owner. GridTreeView keeps a Root row that never enters Rows, and it removes or inserts grid
 * rows on collapse and expand, placing them by counting the rows shown before them. Check states
 * of GridTreeNode cells are pushed down to children and reconciled up into parents, and inside
 * "excluding" subtrees checking one leaf unchecks the one selected before. Progress cells draw a
 * colored bar and a percentage through a shared static painter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ResultsExplorer.GridTree
{
  public class GridTreeProgressBar : GridTreeTextBoxCell, IGridTreeProgressCell
  {
    const string percentFormat = "{0:0}%";

    public GridTreeProgressBar(GridTreeRow row, GridTreeColumn column)
      : this(row, column, 0.0)
    { }
    public GridTreeProgressBar(GridTreeRow row, GridTreeColumn column, double percent)
      : base(row, column)
    {
      // Value holds a boxed double, and GetProgress unboxes it as double, so SetProgress and the
      // constructors keep it that type.
      Value = percent;
    }

    /// <summary>
    /// Converts the value to a whole percent and a 0..1 factor, for example 42.6 -&gt; 43 -&gt;
    /// 0.43. The base cell paints background and borders, then the bar and the text are drawn over
    /// them.
    /// </summary>
    protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
    {
      if (Convert.ToInt16(value) == 0 || value == null) value = 0;
      // Convert.ToInt32 rounds to the nearest integer, with midpoints going to the even one, so
      // 42.5 gives 42.
      int percent = Convert.ToInt32(value);
      float factor = percent / 100f;

      Brush brushBack = new SolidBrush(cellStyle.BackColor);
      Brush brushFore = new SolidBrush(cellStyle.ForeColor);

      // ContentForeground is masked out so the base text-box cell paints the background and
      // borders but not its own text, which would otherwise overlap the percentage drawn below.
      base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts & ~(DataGridViewPaintParts.ContentForeground));

      float posX, posY;
      string txt = string.Format(percentFormat, percent);
      // The position is computed from the final text, so it follows the cell's Alignment.
      GridTreeProgressPainter.GetTextPosition(txt, cellBounds, cellStyle, out posX, out posY);

      // Zero and positive factors draw the bar first and the text after it, so the text stays on
      // top of the bar.
      if (factor >= 0)
      {
        GridTreeProgressPainter.Paint(graphics, factor, cellBounds);
        graphics.DrawString(txt, cellStyle.Font, brushFore, posX, posY);
      }
      else
      {
        // A negative factor draws no bar. The text uses SelectionForeColor when this row is the
        // current row, to stay readable on the highlighted background.
        if (DataGridView.CurrentRow.Index == rowIndex)
          graphics.DrawString(txt, cellStyle.Font, new SolidBrush(cellStyle.SelectionForeColor), posX, posY);
        else
          graphics.DrawString(txt, cellStyle.Font, brushFore, posX, posY);
      }
    }

    public void SetProgress(double percent)
    {
      Value = percent;
    }

    public double GetProgress()
    {
      return (double)Value;
    }
  }

  /// <summary>
  /// Its state is static and shared by every progress cell, so changing SingleColor or
  /// UseSingleColor recolors all bars.
  /// </summary>
  public static class GridTreeProgressPainter
  {
    static Color MyEndColor = Color.PowderBlue;

    /// <summary>
    /// Each coefficient is 0.75 × (channel − 255), so GetColor at factor 1 yields a color 75% of
    /// the way from white to the end color. For PowderBlue R=176 this gives −59, and at 1.0 R =
    /// 196. It relies on MyEndColor being declared, and so initialized, before this field.
    /// </summary>
    static int[] MyStartColorCoeff = new int[] {
    (int) (0.75 * (GridTreeProgressPainter.SingleColor.R - 255)),
    (int) (0.75 * (GridTreeProgressPainter.SingleColor.G - 255)),
    (int) (0.75 * (GridTreeProgressPainter.SingleColor.B - 255))};

    private const double MyStartPercent = 0.25;

    /// <summary>
    /// When true, bars use the white-to-SingleColor gradient; otherwise they use four fixed color
    /// bands.
    /// </summary>
    public static bool UseSingleColor { get; set; }
    public static Color SingleColor
    {
      get
      {
        return MyEndColor;
      }
      set
      {
        // Setting the color recomputes the coefficients so that GetColor matches the new end
        // color.
        MyEndColor = value;
        SetStartColor();
      }
    }

    private static void SetStartColor()
    {
      Color endColor = SingleColor;
      MyStartColorCoeff = new int[] {
      (int) (0.75 * (endColor.R - 255)),
      (int) (0.75 * (endColor.G - 255)),
      (int) (0.75 * (endColor.B - 255))};
    }

    /// <summary>
    /// Takes the factor in 0..1. In single-color mode each channel is coeff × p + 255: for
    /// PowderBlue R at 0.5, −59 × 0.5 + 255 = 225. Otherwise the bands are split at 0.26/0.51/0.76,
    /// so exactly 0.25 is pink, 0.5 is yellow and 0.75 is GreenYellow.
    /// </summary>
    private static Color GetColor(float percentage)
    {
      if (UseSingleColor)
        return Color.FromArgb(
          (int)(MyStartColorCoeff[0] * percentage + 255),
          (int)(MyStartColorCoeff[1] * percentage + 255),
          (int)(MyStartColorCoeff[2] * percentage + 255));

            if (percentage < 0.26) return Color.LightPink;
            else if (percentage < 0.51) return Color.Yellow;
            else if (percentage < 0.76) return Color.GreenYellow;
            else return Color.LightGreen;
    }

    /// <summary>
    /// The bar is inset 2 px from the top-left corner, with width factor × Width − 5 and height
    /// Height − 5. At Width 100 a factor of 0.43 draws 38 px, and 1.0 draws 95 px.
    /// </summary>
    internal static void Paint(Graphics graphics, float percentage, Rectangle cellBounds)
    {
      graphics.FillRectangle(
        new SolidBrush(GetColor(percentage)),
        cellBounds.X + 2, cellBounds.Y + 2,
        Convert.ToInt32(percentage * cellBounds.Width - 5f), cellBounds.Height - 5);
    }

    /// <summary>
    /// Starts at the top-left corner, so any alignment not listed below (such as NotSet) draws
    /// there. Centering uses integer Width/2: at X 0, width 101 and text width 30 the text starts
    /// at 50 − 15 = 35.
    /// </summary>
    internal static void GetTextPosition(string textToDraw, Rectangle cellBounds, DataGridViewCellStyle cellStyle, out float posX, out float posY)
    {
      posX = cellBounds.X;
      posY = cellBounds.Y;

      float textWidth = TextRenderer.MeasureText(textToDraw, cellStyle.Font).Width;
      float textHeight = TextRenderer.MeasureText(textToDraw, cellStyle.Font).Height;

      switch (cellStyle.Alignment)
      {
        case DataGridViewContentAlignment.BottomCenter:
          posX = cellBounds.X + cellBounds.Width / 2 - textWidth / 2;
          posY = cellBounds.Y + cellBounds.Height - textHeight;
          break;

        case DataGridViewContentAlignment.BottomLeft:
          posX = cellBounds.X;
          posY = cellBounds.Y + cellBounds.Height - textHeight;
          break;

        case DataGridViewContentAlignment.BottomRight:
          posX = cellBounds.X + cellBounds.Width - textWidth;
          posY = cellBounds.Y + cellBounds.Height - textHeight;
          break;

        case DataGridViewContentAlignment.MiddleCenter:
          posX = cellBounds.X + cellBounds.Width / 2 - textWidth / 2;
          posY = cellBounds.Y + cellBounds.Height / 2 - textHeight / 2;
          break;

        case DataGridViewContentAlignment.MiddleLeft:
          posX = cellBounds.X;
          posY = cellBounds.Y + cellBounds.Height / 2 - textHeight / 2;
          break;

        case DataGridViewContentAlignment.MiddleRight:
          posX = cellBounds.X + cellBounds.Width - textWidth;
          posY = cellBounds.Y + cellBounds.Height / 2 - textHeight / 2;
          break;

        case DataGridViewContentAlignment.TopCenter:
          posX = cellBounds.X + cellBounds.Width / 2 - textWidth / 2;
          posY = cellBounds.Y;
          break;

        case DataGridViewContentAlignment.TopLeft:
          posX = cellBounds.X;
          posY = cellBounds.Y;
          break;

        case DataGridViewContentAlignment.TopRight:
          posX = cellBounds.X + cellBounds.Width - textWidth;
          posY = cellBounds.Y;
          break;
      }
    }
  }

  /// <summary>
  /// Tree node row. IsVisible tracks whether the row is currently meant to be in the grid's Rows,
  /// and Level is the depth below Root.
  /// </summary>
  public class GridTreeRow : DataGridViewRow
  {
    public GridTreeView Grid;
    public GridTreeRow Parent;
    /// <summary>
    /// IsExcluding marks rows of an exclusive-check subtree. ExcludingRoot is that subtree's top
    /// row, and ExcludingSelected, kept on the root, is the leaf last checked.
    /// </summary>
    public bool IsRoot;
    public bool IsExcluding;
    public GridTreeRow ExcludingRoot;
    public GridTreeRow ExcludingSelected;
    bool objExpanded = true;
    public bool IsVisible = true;
    GridTreeRowList MyChild;
    /// <summary>
    /// Root keeps −1, so its direct children get level 0 from GridTreeRowList.Add.
    /// </summary>
    int MyLevel = -1;
    public IGridTreeNodeObject MyNodeObject;

    /// <summary>
    /// Raised on every IsExpanded assignment, even when the value does not change.
    /// </summary>
    public delegate void ChangeExpandHandler(IGridTreeNodeObject nodeObject, bool isExpanded);
    public event ChangeExpandHandler OnChangeExpanded;

    public GridTreeRow()
    {
    }
    /// <summary>
    /// Copies the data object's expansion state; the setter writes it back and fires
    /// OnChangeExpanded, which has no handlers yet at this point.
    /// </summary>
    public GridTreeRow(IGridTreeNodeObject dataObject) : this()
    {
      if (dataObject != null)
      {
        this.MyNodeObject = dataObject;
        this.IsExpanded = dataObject.IsExpanded;
      }
    }

    /// <summary>
    /// Children creates its list on first access, so this test reads true for any row. The leaf
    /// test in SetCheckForOthers uses Children.Count instead.
    /// </summary>
    public bool IsParent
    {
      get
      {
        return Children != null;
      }
    }
    /// <summary>
    /// Root counts as both first and last. Any other row needs a Parent, which GridTreeRowList.Add
    /// sets.
    /// </summary>
    public bool IsFirst
    {
      get
      {
        return (IsRoot || Parent.Children.IndexOf(this) == 0);
      }
    }
    public bool IsLast
    {
      get
      {
        return (IsRoot || Parent.Children.IndexOf(this) == Parent.Children.Count - 1);
      }
    }
    internal bool IsExpanded
    {
      get
      {
        return objExpanded;
      }
      set
      {
        objExpanded = value;
        if (MyNodeObject != null)
          MyNodeObject.IsExpanded = objExpanded;
        if (OnChangeExpanded != null)
          OnChangeExpanded.Invoke(GetDataObject(), IsExpanded);
      }
    }
    public GridTreeRowList Children
    {
      get
      {
        if (MyChild == null)
          MyChild = new GridTreeRowList(this);
        return MyChild;
      }
    }
    public int Level
    {
      get
      {
        return MyLevel;
      }
      internal set
      {
        MyLevel = value;
      }
    }

    public IGridTreeNodeObject GetDataObject()
    {
      return MyNodeObject;
    }

    internal void UpdateCellStyle()
    {
      foreach (DataGridViewCell cell in Cells)
        if (cell is GridTreeNode) (cell as GridTreeNode).UpdateStyle();
    }
    /// <summary>
    /// With a grid, the call goes through CollapseRow so the rows really leave the grid, and it
    /// returns false if the row was already collapsed. Without a grid only the flag changes, and
    /// the result is true.
    /// </summary>
    internal bool Collapse()
    {
      if (Grid != null)
        return Grid.CollapseRow(this);
      else
        IsExpanded = false;

      return true;
    }
    internal bool Expand()
    {
      if (Grid != null)
        return Grid.ExpandRow(this);
      else
        IsExpanded = true;

      return true;
    }

    /// <summary>
    /// Only flags the row and its tree cells. GridTreeView.HideRow removes the row from Rows before
    /// calling this.
    /// </summary>
    internal void Hide()
    {
      foreach (DataGridViewCell cell in Cells)
      {
        if (cell is GridTreeNode) (cell as GridTreeNode).IsVisible = false;
        IsVisible = false;
      }
    }
    internal void Show()
    {
      foreach (DataGridViewCell cell in Cells)
      {
        if (cell is GridTreeNode) (cell as GridTreeNode).IsVisible = true;
        IsVisible = true;
      }
    }

    /// <summary>
    /// Returns 0 when row is not a direct child of this row.
    /// </summary>
    internal int PrecedingChildrenCount(GridTreeRow row, bool visibleOnly)
    {
      if (Children.Contains(row))
        return PrecedingChildrenCount(Children.IndexOf(row), visibleOnly);

      return 0;
    }
    /// <summary>
    /// Counts the grid rows that come before child number index: each earlier child adds 1, plus
    /// its whole expanded subtree. Example: A is expanded with 2 visible leaves, B is collapsed
    /// with 3, and C is at index 2, which gives (1+2)+1 = 4. With visibleOnly false every
    /// descendant is counted.
    /// </summary>
    internal int PrecedingChildrenCount(int index, bool visibleOnly)
    {
      if (IsParent == false || index < 0) return 0;

      int counter = 0;
      // Clamps index, so an index past the end counts all children.
      int childCount = Math.Min(index, (from c in Children select c).Count());
      for (int i = 0; i < childCount; i++)
      {
        GridTreeRow child = Children[i];
        if (child.IsVisible || visibleOnly == false)
        {
          counter++;
          if (child.IsExpanded || visibleOnly == false)
            counter += child.PrecedingChildrenCount((from c in child.Children select c).Count(), visibleOnly);
        }
      }

      return counter;
    }

    /// <summary>
    /// Toggles the cell and cascades only when ChangeCheckState returns true.
    /// </summary>
    internal void SetCheck(GridTreeNode sender, int columnIndex, bool doCascade)
    {
      var cell = Cells[columnIndex] as GridTreeNode;
      if (cell != null && cell.ChangeCheckState() && doCascade)
        SetCheckForOthers(sender, columnIndex, cell.Checked);
    }
    /// <summary>
    /// Sets an explicit state and cascades whenever doCascade is set, whether or not the state
    /// changed.
    /// </summary>
    internal void SetCheck(GridTreeNode sender, int columnIndex, GridTreeNode.ECheckState eCheckState, bool doCascade)
    {
      var cell = Cells[columnIndex] as GridTreeNode;
      if (cell != null)
      {
        cell.ChangeCheckState(eCheckState);
        if (doCascade)
          SetCheckForOthers(sender, columnIndex, cell.Checked);
      }
    }
    /// <summary>
    /// Works in three steps: exclusive-group bookkeeping, then pushing the state down to
    /// non-excluding children (which cascade further), then reconciling ancestors. The upward walk
    /// starts only from the row the user's cell belongs to, so it runs once per change.
    /// </summary>
    private void SetCheckForOthers(GridTreeNode sender, int columnIndex, GridTreeNode.ECheckState eCheckState)
    {
      if (IsExcluding)
      {
        // A leaf inside an exclusive subtree reports to its ExcludingRoot, which records it as the
        // selected leaf.
        if (Children.Count == 0) ExcludingRoot.SetCheckOptional(sender, columnIndex, eCheckState);
        // When the exclusive root itself changes, its selected leaf follows without cascading.
        if (ExcludingRoot == this && ExcludingSelected != null) ExcludingSelected.SetCheck(sender, columnIndex, eCheckState, false);
      }
      if (IsParent)
      {
        foreach (GridTreeRow child in Children)
          if (child.IsExcluding == false) child.SetCheck(sender, columnIndex, eCheckState, true);
      }
      // Top-level rows have Root as parent, and Root has no cells to reconcile.
      if (this == sender.OwningRow && Parent.IsRoot == false)
        Parent.VerifyCheckFromOthers(sender.ColumnIndex);
    }
    /// <summary>
    /// Acts only when a leaf of this root is being checked: the previous selection is unchecked
    /// without cascading, and the sender's row becomes the selection. Unchecking leaves
    /// ExcludingSelected as it is.
    /// </summary>
    private void SetCheckOptional(GridTreeNode sender, int columnIndex, GridTreeNode.ECheckState eCheckState)
    {
      GridTreeRow owningRow = sender.OwningGridTreeRow();
      if (owningRow.ExcludingRoot == this && eCheckState == GridTreeNode.ECheckState.Checked)
      {
        if (ExcludingSelected != null && owningRow != ExcludingSelected)
          ExcludingSelected.SetCheck(ExcludingSelected.Cells[columnIndex] as GridTreeNode, columnIndex, GridTreeNode.ECheckState.Unchecked, false);
        ExcludingSelected = owningRow;
      }
    }
    /// <summary>
    /// Derives this row's state from its children and then walks up toward Root. An exclusive root
    /// copies its selected leaf, or is Unchecked if it has none. Any other row is seeded from the
    /// first child, and any differing non-excluding child makes it Undefined:
    /// Checked/Checked/Unchecked -&gt; Undefined.
    /// </summary>
    private void VerifyCheckFromOthers(int columnIndex)
    {
      if (IsParent && IsRoot == false)
      {
        GridTreeNode.ECheckState eCheckState = GridTreeNode.ECheckState.Checked;
        int startPoint = 0;

        if (IsExcluding && ExcludingRoot == this)
        {
          eCheckState = GridTreeNode.ECheckState.Unchecked;
          if (ExcludingSelected != null)
          {
            var cell = ExcludingSelected.Cells[columnIndex] as GridTreeNode;
            if (cell != null) eCheckState = cell.Checked;
          }
        }
        else
        {
          // The first child's state seeds the result, so the comparison starts at 1. If that child
          // has no tree cell in this column, the seed stays Checked and every child is compared.
          var cell = Children[0].Cells[columnIndex] as GridTreeNode;
          if (cell != null)
          {
              eCheckState = cell.Checked;
              startPoint = 1;
          }
        }

        if (eCheckState != GridTreeNode.ECheckState.Undefined)
        {
          for (int i = startPoint, childRowCount = Children.Count; i < childRowCount; i++)
          {
            GridTreeNode cell = Children[i].Cells[columnIndex] as GridTreeNode;
            // Excluding children are left out, since an exclusive group normally mixes checked and
            // unchecked leaves.
            if (cell != null && cell.OwningGridTreeRow().IsExcluding == false && eCheckState != cell.Checked)
            {
              eCheckState = GridTreeNode.ECheckState.Undefined;
              break;
            }
          }
        }

        // No cascade here, so the derived parent state does not overwrite the children's states.
        SetCheck(Cells[columnIndex] as GridTreeNode, columnIndex, eCheckState, false);
        Parent.VerifyCheckFromOthers(columnIndex);
      }
    }
    /// <summary>
    /// Asks the parent to recompute its state once. Because the parent joins UpdatedParents at the
    /// first tree-node column found, later tree-node columns of this row and of its siblings don't
    /// trigger it again.
    /// </summary>
    internal void UpdateCheckRelations(List<GridTreeRow> UpdatedParents)
    {
      for (int i = 0, cellCount = Cells.Count; i < cellCount; i++)
      {
        GridTreeNode cell = Cells[i] as GridTreeNode;
        if (cell != null && Parent != null && !Parent.IsRoot && !UpdatedParents.Contains(Parent))
        {
          UpdatedParents.Add(Parent);
          Parent.VerifyCheckFromOthers(i);
        }
      }
    }

    /// <summary>
    /// Reports the state of the first GridTreeNode cell in the row, or Undefined if the row has
    /// none.
    /// </summary>
    public GridTreeNode.ECheckState Checked()
    {
      foreach (var cell in Cells)
      {
        GridTreeNode theCell = cell as GridTreeNode;
        if (theCell != null)
          return theCell.Checked;
      }
      return GridTreeNode.ECheckState.Undefined;
    }
  }

  public class GridTreeRowList : System.Collections.Generic.List<GridTreeRow>
  {
    GridTreeRow Owner;
    internal GridTreeRowList(GridTreeRow owner)
      : base()
    {
      this.Owner = owner;
    }

    /// <summary>
    /// Hides List.Add with new, so children must be added through a GridTreeRowList reference for
    /// Parent, Grid, Level and the excluding flags to be set. The owner must already have its Grid
    /// and flags when this runs.
    /// </summary>
    internal new void Add(GridTreeRow item)
    {
      item.Parent = Owner;
      item.Grid = Owner.Grid;
      item.Level = item.Parent.Level + 1;
      if (item.Parent.IsExcluding)
      {
        item.IsExcluding = true;
        item.ExcludingRoot = item.Parent.ExcludingRoot;
      }
      // A new child counts as visible only under a visible, expanded parent. It isn't put into the
      // grid's Rows here.
      item.IsVisible = item.Parent.IsVisible && item.Parent.IsExpanded;
      base.Add(item);
    }
  }

  public class GridTreeTextBoxCell : DataGridViewTextBoxCell, IGridTreeCell
  {
    public bool IsEmpty { get; private set; }

    public GridTreeTextBoxCell(GridTreeRow row, GridTreeColumn column)
      : base()
    {
      MyGridTreeRow = row;
      MyGridTreeColumn = column;
    }

    /// <summary>
    /// Builds a placeholder cell with no row or column that never shows a selection highlight and
    /// always paints blank text.
    /// </summary>
    public static GridTreeTextBoxCell Empty()
    {
      return Empty(true);
    }
    public static GridTreeTextBoxCell Empty(bool isLikeControl)
    {
      GridTreeTextBoxCell emptyCell = new GridTreeTextBoxCell(null, null);
      if (isLikeControl)
        emptyCell.Style.BackColor = System.Drawing.SystemColors.Control;

      emptyCell.NoSelectionHighlight = true;
      emptyCell.IsEmpty = true;

      return emptyCell;
    }

    public bool NoSelectionHighlight { get; set; }

    protected GridTreeRow MyGridTreeRow { get; set; }
    protected GridTreeColumn MyGridTreeColumn { get; set; }

    protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
    {
      // Clearing the Selected flag makes the base paint the normal colors instead of the
      // highlight.
      if (NoSelectionHighlight) cellState = cellState & ~DataGridViewElementStates.Selected;
      if (IsEmpty) formattedValue = string.Empty;

      base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
    }

    public GridTreeRow OwningGridTreeRow()
    {
      return MyGridTreeRow;
    }
    public GridTreeColumn OwningGridTreeColumn()
    {
      return MyGridTreeColumn;
    }
  }

  [DesignerCategory("code")]
  [Docking(DockingBehavior.AutoDock)]
  public class GridTreeView : DataGridView
  {
    /// <summary>
    /// Never added to Rows; its Children are the top-level rows.
    /// </summary>
    public GridTreeRow Root;
    private object SyncHideScroll;
    private Control CtrHideScroll;
    /// <summary>
    /// Incremented for every row passed to Add, including hidden ones, and never decremented.
    /// </summary>
    private int ObjAllRowCount;
    private DataGridViewCell[] lastSelection;
    /// <summary>
    /// Setting cell.Selected raises SelectionChanged again, and this flag sends those nested calls
    /// to the base handler.
    /// </summary>
    bool isLastSelectionInProgress;
    private Label infoLabel;

    public GridTreeView()
      : base()
    {
      Root = new GridTreeRow();
      Root.Grid = this;
      Root.IsRoot = true;
      this.KeepSelection = false;
      SyncHideScroll = new object();
      this.CurrentCellDirtyStateChanged += new EventHandler(GridTreeView_CurrentCellDirtyStateChanged);

      infoLabel = new Label();
      infoLabel.Parent = this;
      infoLabel.Text = Resources.Resources.StringNoResultsForThisLoadCase;
      infoLabel.Visible = false;

      // catch and ignore all errors to avoid application freeze
      this.DataError += (s, e) => 
      {
        int rowIndex = e.RowIndex;
        int colIndex = e.ColumnIndex;

        // just to set an imaginary breakpoint if required
        var val = this.Rows[rowIndex].Cells[colIndex].Value;
      };
    }

    /// <summary>
    /// Commits the edit as soon as the cell turns dirty, so a choice takes effect without leaving
    /// the cell. A GridTreeComboBox is then told its value changed.
    /// </summary>
    private void GridTreeView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
    {
      if (sender == null)
        return;

      if (this.IsCurrentCellDirty)
      {
        this.CommitEdit(DataGridViewDataErrorContexts.Commit);
        var dataGridView = sender as DataGridView;
        if (dataGridView == null)
          return;

        var comboboxCell = dataGridView.CurrentCell as GridTreeComboBox;
        if (comboboxCell == null)
          return;

        comboboxCell.ValueChanged();
      }
    }

    public int AllRowCount
    {
      get
      {
        return ObjAllRowCount;
      }
    }
    public bool KeepSelection { get; set; }

    protected override void Dispose(bool disposing)
    {
      // Rows are removed before the base dispose runs with the disposing argument.
      if (disposing)
        HideAllRows();
      base.Dispose(disposing);
    }
    private void HideAllRows()
    {
      if (Root != null)
        HideRow(Root);
    }
    /// <summary>
    /// The hidden control is the temporary parent of the vertical scroll bar in LockScroll, so it
    /// must exist before any expand or collapse.
    /// </summary>
    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);

      CtrHideScroll = new Control();
      CtrHideScroll.Visible = false;
      CtrHideScroll.Enabled = false;
      CtrHideScroll.TabStop = false;

      Controls.Add(CtrHideScroll);
    }
    /// <summary>
    /// Reconciles check states and cell styles over the whole tree. When showLabel is set, the info
    /// label is centered across the width with its top at half the grid height.
    /// </summary>
    public void UpdateLayout(bool showLabel)
    {
      UpdateCheckRelations();
      UpdateCellStyle();

      if (showLabel)
      {
        infoLabel.TextAlign = ContentAlignment.MiddleCenter;
        infoLabel.Width = Convert.ToInt32(Width - 4);
        infoLabel.Left = 2;
        infoLabel.Top = Convert.ToInt32(0.5 * Height);
        infoLabel.BackColor = BackgroundColor;
      }

      infoLabel.Visible = showLabel;
    }

    /// <summary>
    /// Walks every row depth-first from the top level, sharing one list so each parent is
    /// reconciled once.
    /// </summary>
    public void UpdateCheckRelations()
    {
      List<GridTreeRow> UpdatedParents = new List<GridTreeRow>();
      foreach (GridTreeRow child in Root.Children)
      {
        UpdateCheckRelations(child, UpdatedParents);
      }
    }
    private void UpdateCheckRelations(GridTreeRow row, List<GridTreeRow> UpdatedParents)
    {
      if (row != null)
      {
        row.UpdateCheckRelations(UpdatedParents);
        if (row.IsParent)
        {
          foreach (GridTreeRow child in row.Children)
          {
            UpdateCheckRelations(child, UpdatedParents);
          }
        }
      }
    }

    internal void UpdateCellStyle()
    {
      foreach (GridTreeRow child in Root.Children)
      {
        UpdateCellStyle(child);
      }
    }
    private void UpdateCellStyle(GridTreeRow row)
    {
      if (row != null)
      {
        row.UpdateCellStyle();
        if (row.IsParent)
        {
          foreach (GridTreeRow child in row.Children)
          {
            UpdateCellStyle(child);
          }
        }
      }
    }

    /// <summary>
    /// Returns false when the row is already collapsed. The scroll bar is detached and layout
    /// suspended while the subtree rows are removed, and the first cell is invalidated afterwards
    /// so it repaints.
    /// </summary>
    internal bool CollapseRow(GridTreeRow row)
    {
      if (row.IsExpanded)
      {
        LockScroll(true);
        SuspendLayout();

        row.IsExpanded = false;
        foreach (GridTreeRow child in row.Children)
        {
          HideRow(child);
        }

        LockScroll(false);
        ResumeLayout(true);

        InvalidateCell(row.Cells[0]);
        return true;
      }
      return false;
    }
    /// <summary>
    /// IsExpanded is set before the children are shown. The children are shown in order, so each
    /// one's insert position counts the siblings already inserted before it.
    /// </summary>
    internal bool ExpandRow(GridTreeRow row)
    {
      if (!row.IsExpanded)
      {
        LockScroll(true);
        SuspendLayout();

        row.IsExpanded = true;
        foreach (GridTreeRow child in row.Children)
        {
          ShowRow(child);
        }

        LockScroll(false);
        ResumeLayout(true);

        InvalidateCell(row.Cells[0]);
        return true;
      }
      return false;
    }
    /// <summary>
    /// Reparenting the vertical scroll bar to the hidden control detaches it from the grid during
    /// bulk row changes; passing false puts it back.
    /// </summary>
    private void LockScroll(bool lockUpdate)
    {
      lock (SyncHideScroll)
      {
        if (lockUpdate)
          VerticalScrollBar.Parent = CtrHideScroll;
        else
          VerticalScrollBar.Parent = this;
      }
    }

    /// <summary>
    /// Removes descendants before the row itself. Rows already hidden are skipped, and Root is only
    /// traversed because it is never in Rows.
    /// </summary>
    private void HideRow(GridTreeRow row)
    {
      if (row != null)
      {
        if (row.IsVisible || row.IsRoot)
        {
          foreach (GridTreeRow child in row.Children)
          {
            HideRow(child);
          }

          if (!row.IsRoot)
          {
            Rows.Remove(row);
            row.Hide();
          }
        }
      }
    }
    /// <summary>
    /// A nested row goes right after its parent's grid index plus the visible rows before it:
    /// parent at 5 with 3 preceding gives index 9. The parent must already be in Rows. Top-level
    /// rows are appended at the end.
    /// </summary>
    private void ShowRow(GridTreeRow row)
    {
      if (row.Parent != null && !row.Parent.IsRoot)
      {
        int parentIndex = row.Parent.Index + row.Parent.PrecedingChildrenCount(row, true);
        Rows.Insert(parentIndex + 1, row);
      }
      else
      {
        Rows.Add(row);
      }

      if (!row.IsRoot) row.Show();
      if (row.IsExpanded && row.IsParent)
      {
        foreach (GridTreeRow child in row.Children)
        {
          ShowRow(child);
        }
      }
    }

    /// <summary>
    /// Appends visible rows at the end of the grid, so rows must be added in display order. Every
    /// row is counted, shown or not.
    /// </summary>
    public void Add(GridTreeRow gridTreeRow)
    {
      ObjAllRowCount++;
      if (gridTreeRow.IsVisible)
      {
        Rows.Add(gridTreeRow);
      }
    }

    /// <summary>
    /// When KeepSelection is set, the cells recorded at the last mouse down are reselected and the
    /// base event is not raised. KeepSelection then resets, so each setting applies to one
    /// selection change, and exceptions from reselecting are swallowed.
    /// </summary>
    protected override void OnSelectionChanged(EventArgs e)
    {
      if (KeepSelection && !isLastSelectionInProgress)
      {
        if (this.lastSelection != null)
        {
          this.isLastSelectionInProgress = true;

          foreach (DataGridViewCell cell in this.lastSelection)
          {
            try
            { 
              cell.Selected = true; 
            }
            catch { }
          }
          this.lastSelection = null;
        }

        this.isLastSelectionInProgress = false;
        this.KeepSelection = false;
      }
      else
        base.OnSelectionChanged(e);
    }
    /// <summary>
    /// Records the selection before the base handler processes the click and changes it.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      this.lastSelection = new DataGridViewCell[this.SelectedCells.Count];
      this.SelectedCells.CopyTo(this.lastSelection, 0);
      base.OnMouseDown(e);
    }
  }
}
