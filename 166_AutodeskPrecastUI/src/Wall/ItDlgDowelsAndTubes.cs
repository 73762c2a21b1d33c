/*
 * Shows a Windows Forms dialog that, for each distinct thickness among the selected assemblies,
 * lets the user pick a dowel and tube family and family type for the top and for the bottom, along
 * with a layout rule and an edge distance. On Load it builds one grid row per width and then
 * restores earlier choices from a recently-used dictionary, using keys built from each width.
 * Picking a family in a grid combo box refills the family type combo box next to it and reapplies
 * the stored type. OK writes the current choices back to that dictionary, and getData turns the
 * live control state into an ItDowelsAndTubesSettings. Load relies on the document and assemblies,
 * which only the two-argument constructor sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using JalranixLocalisation;
using Jalranix.RPCA;
using Jalranix.RPCA.FileIO;
using Jalranix.RPCA.PrecastWall.DowelsAndTubes;
using Autodesk.Revit.DB.Structure;
using Autodesk.Precast.UI.General;


namespace Autodesk.Precast.UI.Wall
{
    public class ItDlgDowelsAndTubes : Form
    {
        #region private members

        /// <summary>
        /// Used for length unit conversion and family type lookup. Stays null when the
        /// parameterless constructor is used on its own.
        /// </summary>
        readonly Document doc;
        readonly IEnumerable<AssemblyInstance> mAssemblies; // list of all selected assemblies
        /// <summary>
        /// Filled on Load. Each value yields one grid row, in the order it first appears in
        /// mAssemblies.
        /// </summary>
        IEnumerable<double> widths; // distinct widths of the selected assemblies
        /// <summary>
        /// Loaded on Load. Its live dictionary under mruKeyName is read by showMruDataInDialog and
        /// getFamilyTypes and written by saveMruData.
        /// </summary>
        ItRecentlyUsed mru;
        const string mruCreateTopParts = "CreateTopParts";
        const string mruCreateBottomParts = "CreateBottomParts";
        const string mruKeyName = "DowelsAndTubes";
        const string mruEdgeLength = "EdgeDistance";
        const string mruLayoutRule = "RpcaLayoutRule";
        const string mruFixedNumberValue = "FixedNumberValue";
        const string mruMaxDistanceValue = "MaxDistanceValue";
        /// <summary>
        /// The four per-width prefixes are joined with width.toStringCfg(), so every thickness gets
        /// its own family and family type entries.
        /// </summary>
        const string mTopFamilyWidth = "Top.Family.Width";
        const string mBottomFamilyWidth = "Bottom.Family.Width";
        const string mruTopFamilyTypeWidth = "Top.FamilyType.Width";
        const string mruBottomFamilyTypeWidth = "Bottom.FamilyType.Width";

        /// <summary>
        /// These indices must match the column order given to Columns.AddRange in
        /// InitializeComponent. getFamilyTypes also assumes each family type column sits exactly
        /// one to the right of its family column.
        /// </summary>
        private const int INDEXCOLCHECK = 0;
        private const int INDEXCOLWIDTH = 1;
        private const int INDEXCOLTOPFAMILY = 2;
        private const int INDEXCOLTOPFAMILYTYPE = 3;
        private const int INDEXCOLBOTTOMFAMILY = 4;
        private const int INDEXCOLBOTTOMFAMILYTYPE = 5;

        /// <summary>
        /// Resolved once, when the type is initialised, and applied to the column headers on Load.
        /// </summary>
        private static readonly string _lclColBottomFamily = JalranixLocalisation.Localisation.Localise("colBottomFamily.HeaderText");
        private static readonly string _lclColBottomFamilyType = JalranixLocalisation.Localisation.Localise("colBottomFamilyType.HeaderText");
        private static readonly string _lclColElementWidth = JalranixLocalisation.Localisation.Localise("colElementWidth.HeaderText");
        private static readonly string _lclColTopFamily = JalranixLocalisation.Localisation.Localise("colTopFamily.HeaderText");
        private static readonly string _lclColTopFamilyType = JalranixLocalisation.Localisation.Localise("colTopFamilyType.HeaderText");

        /// <summary>
        /// Static, so all dialog instances share it. Each construction replaces it with the
        /// synchronised list that getFamilyTypes passes to FamiliesProvider.GetFamilyTypes.
        /// </summary>
        private static List<RevitFamily> m_FamiliesList = new List<RevitFamily>();
        #endregion

        #region controls

        private System.ComponentModel.IContainer components;
        private DataGridView gridFamilies;
        private CheckBox chkCreateTop;
        private CheckBox chkCreateBottom;
        private GroupBox grpRules;
        private RadioButton rbRuleNumber;
        private RadioButton rbRuleMaxDistance;
        private Label lblUnitMaxDistance;
        private TextBox txtMaxDistance;
        private TextBox txtNumber;
        private Button cmdOk;
        private Button cmdCancel;
        private Label lblUnitEdgeDistance;
        private Label lblEdgeDistanceDowelsTubes;
        private TextBox txtEdgeDistance;
        private DataGridViewCheckBoxColumn colCheck;
        private DataGridViewTextBoxColumn colElementWidth;
        private DataGridViewComboBoxColumn colTopFamily;
        private DataGridViewComboBoxColumn colTopFamilyType;
        private DataGridViewComboBoxColumn colBottomFamily;
        private DataGridViewComboBoxColumn colBottomFamilyType;

        #endregion

        #region constructor

        public ItDlgDowelsAndTubes()
        {
            InitializeComponent();
            Localisation.Localise(this);

            m_FamiliesList.Clear();
            // Synchronises the content for every family group and keeps the resulting list.
            m_FamiliesList = RevitFamilies.SynchroniseContent(FamiliesProvider.GetFamiliesPath(FamilyGroup.All));
        }

        /// <summary>
        /// Runs the parameterless constructor first, which builds the controls, then stores what
        /// Load needs.
        /// </summary>
        public ItDlgDowelsAndTubes(Document document, IEnumerable<AssemblyInstance> assemblies)
            : this()
        {
            doc = document;
            mAssemblies = assemblies;
        }

        #endregion

        #region events

        /// <summary>
        /// The order of steps matters: widths must exist before fillingUpGrid builds rows, and both
        /// the rows and mru must exist before showMruDataInDialog walks the grid and reads stored
        /// values.
        /// </summary>
        private void ItDlgDowelsAndTubes_Load(object sender, EventArgs e)
        {
            colBottomFamily.HeaderText = _lclColBottomFamily;
            colBottomFamilyType.HeaderText = _lclColBottomFamilyType;
            colElementWidth.HeaderText = _lclColElementWidth;
            colTopFamily.HeaderText = _lclColTopFamily;
            colTopFamilyType.HeaderText = _lclColTopFamilyType;

            // Cleared so that any value the MRU data does not restore stays blank.
            txtMaxDistance.Text =
            txtNumber.Text =
            txtEdgeDistance.Text = string.Empty;
            // The enum values carried in these tags are what radioButtonRules_CheckedChanged
            // copies into grpRules.Tag, and getData reads the rule from there.
            rbRuleMaxDistance.Tag = RpcaLayoutRule.MaximumDistanceBetweenObjects;
            rbRuleNumber.Tag = RpcaLayoutRule.FixedNumberOnElement;

            var unit = doc.getUnitString(SpecTypeId.Length);
            lblUnitMaxDistance.Text = unit;
            lblUnitEdgeDistance.Text = unit;

            // header text
            var htext = colElementWidth.HeaderText;
            // A "$$" placeholder in the localised width header is replaced by the document's
            // length unit string.
            colElementWidth.HeaderText = htext.Replace("$$", unit);

            widths = getElementWidths();

            mru = ItRecentlyUsed.getRecentlyUsedData();

            fillingUpGrid();
            showMruDataInDialog();
        }

        /// <summary>
        /// Adds one row per width: an unchecked check cell, the width as a display string, two
        /// family combo boxes holding the same name list, and two empty type combo boxes that
        /// getFamilyTypes fills later.
        /// </summary>
        private void fillingUpGrid()
        {
            foreach (double w in widths)
            {
                var row = new DataGridViewRow();
                // Rows.Add returns the new row's index, and cells are replaced through that index.
                var n = gridFamilies.Rows.Add(row);

                // 1. check
                var cell = new DataGridViewCheckBoxCell(false);
                cell.Value = false;
                gridFamilies.Rows[n].Cells[INDEXCOLCHECK] = cell;

                // 2. element width
                var cell2 = new DataGridViewTextBoxCell();
                cell2.Value = doc.doubleToDisplayUnitString(w, SpecTypeId.Length);
                gridFamilies.Rows[n].Cells[INDEXCOLWIDTH] = cell2;

                // 3. Top Family

                var famGroup = FamilyGroup.DowelsAndTubes;
                // The same DowelsAndTubes family name list is fetched for every row and feeds both
                // the top and the bottom combo box.
                var famList = FamiliesProvider.GetFamilyNames(ProductType.SlabEdge, famGroup, out _, false);
                var family = famList.ToArray();

                var cell5 = new DataGridViewComboBoxCell();
                cell5.ReadOnly = false;
            
                cell5.Items.Clear();
                cell5.Items.AddRange(family);
                cell5.Value = null;
                gridFamilies.Rows[n].Cells[INDEXCOLTOPFAMILY] = cell5;

                // 3. Top Family Type

                var cell4 = new DataGridViewComboBoxCell();
                // Starts empty. Items arrive only after a top family is chosen.
                gridFamilies.Rows[n].Cells[INDEXCOLTOPFAMILYTYPE] = cell4;

                // 4. Bottom Family

                var cell7 = new DataGridViewComboBoxCell();
                cell7.ReadOnly = false;
                cell7.Items.Clear();
                cell7.Items.AddRange(family);
                cell7.Value = null;
                gridFamilies.Rows[n].Cells[INDEXCOLBOTTOMFAMILY] = cell7;
                
                // 5. Bottom Family Type

                var cell6 = new DataGridViewComboBoxCell();
                gridFamilies.Rows[n].Cells[INDEXCOLBOTTOMFAMILYTYPE] = cell6;

            }
        }

        /// <summary>
        /// Clears the controls first and then applies stored values. A missing create flag defaults
        /// to checked, and a missing or unknown rule falls back to the fixed-number rule.
        /// </summary>
        private void showMruDataInDialog()
        {
            // get live mru dictionary
            var dict = mru.getLiveDict(mruKeyName);

            chkCreateTop.Checked = false;
            chkCreateBottom.Checked = false;
            rbRuleNumber.Checked = false;
            rbRuleMaxDistance.Checked = false;

            // create top families checkbox
            if (dict.TryGetValue(mruCreateTopParts, out var value))
            {
                // bool.TryParse yields false when parsing fails, so stored text that is not a
                // boolean unchecks the box.
                bool.TryParse(value, out var result);
                chkCreateTop.Checked = result;
            }
            else { chkCreateTop.Checked = true; }

            // create bottom families checkbox
            if (dict.TryGetValue(mruCreateBottomParts, out value))
            {
                bool.TryParse(value, out var result);
                chkCreateBottom.Checked = result;
            }
            else { chkCreateBottom.Checked = true; }

            // A value that stays false raises no CheckedChanged, so apply the handlers directly.
            chkCreateTop_CheckedChanged(chkCreateTop, EventArgs.Empty);
            chkCreateBottom_CheckedChanged(chkCreateBottom, EventArgs.Empty);

            // The edge distance is stored as an internal-unit number and turned back into a
            // display string here. Text that does not parse is ignored.
            if (dict.TryGetValue(mruEdgeLength, out value))
            {
                if (double.TryParse(value, out var result))
                {
                    txtEdgeDistance.Text = doc.doubleToDisplayUnitString(result, SpecTypeId.Length);
                }
            }

            // rule
            // Rule and Values for Maximum distance to two objects
            // Number of dowels and tubes on a side of the Element (Via List)
            if (dict.TryGetValue(mruLayoutRule, out value))
            {
                // Setting Checked raises radioButtonRules_CheckedChanged, which stores the rule
                // tag and enables the matching text box.
                if (value == RpcaLayoutRule.FixedNumberOnElement.ToString())
                {
                    rbRuleNumber.Checked = true;
                }
                else if (value == RpcaLayoutRule.MaximumDistanceBetweenObjects.ToString())
                {
                    rbRuleMaxDistance.Checked = true;
                }
                else
                {
                    rbRuleNumber.Checked = true;
                }

            }
            else
            {
                rbRuleNumber.Checked = true;
            }

            if (dict.TryGetValue(mruFixedNumberValue, out value))
            {
                // The fixed number is stored as raw text and restored as it is.
                txtNumber.Text = value;
            }

            if (dict.TryGetValue(mruMaxDistanceValue, out value))
            {
                if (double.TryParse(value, out var result))
                {
                    txtMaxDistance.Text = doc.doubleToDisplayUnitString(result, SpecTypeId.Length);
                }
            }

            // grid
            foreach (DataGridViewRow row in gridFamilies.Rows)
            {
                // width
                if (row.Cells[0] is DataGridViewCheckBoxCell cell0)
                {
                    cell0.Value = true;
                }

                if (row.Cells[1] is DataGridViewTextBoxCell cell1)
                {
                    // The key width is parsed back from the displayed string, so keys depend on
                    // the displayed rounding. saveMruData and getFamilyTypes derive the width the
                    // same way, so their keys match.
                    var w = doc.displayUnitStringToDouble(cell1.Value.ToString(), SpecTypeId.Length);


                    // Top Family

                    if (dict.TryGetValue(mTopFamilyWidth + w.toStringCfg(), out value))
                    {

                        if (row.Cells[2] is DataGridViewComboBoxCell cell2)
                        {
                            // A stored family is applied only if it is still offered. The row and
                            // column are passed explicitly because no cell is current while the
                            // dialog loads.
                            if (cell2.Items.Contains(value))
                            {
                                cell2.Value = value;
                                getFamilyTypes(value, cell2.RowIndex, cell2.ColumnIndex);
                            }
                        }

                    }

                    // Bottom Family

                    if (dict.TryGetValue(mBottomFamilyWidth + w.toStringCfg(), out value))
                    {
                        if (row.Cells[4] is DataGridViewComboBoxCell cell4)
                        {
                            if (cell4.Items.Contains(value))
                            {
                                cell4.Value = value;
                                getFamilyTypes(value, cell4.RowIndex, cell4.ColumnIndex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the distinct widths of the selected assemblies
        /// </summary>
        /// <returns></returns>
        private IEnumerable<double> getElementWidths()
        {
            // Distinct compares the doubles exactly, so thicknesses that differ only slightly
            // still produce separate rows.
            var list = mAssemblies.Select(x => x.thickness());
            return list.Distinct();
        }

        /// <summary>
        /// Reacts only to the check column: clearing a row's check makes its four family and type
        /// cells read-only. The cast requires the check cell's value to be a bool.
        /// </summary>
        private void gridFamilies_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;

            if (e.ColumnIndex != INDEXCOLCHECK) return;

            if (e.ColumnIndex == INDEXCOLCHECK)
            {
                var row = gridFamilies.Rows[e.RowIndex];

                row.Cells[INDEXCOLTOPFAMILY].ReadOnly = !(bool)row.Cells[INDEXCOLCHECK].Value;
                row.Cells[INDEXCOLTOPFAMILYTYPE].ReadOnly = !(bool)row.Cells[INDEXCOLCHECK].Value;

                row.Cells[INDEXCOLBOTTOMFAMILY].ReadOnly = !(bool)row.Cells[INDEXCOLCHECK].Value;
                row.Cells[INDEXCOLBOTTOMFAMILYTYPE].ReadOnly = !(bool)row.Cells[INDEXCOLCHECK].Value;
            }
        }

        /// <summary>
        /// Shows the top columns only while top parts are wanted. OK stays enabled only while at
        /// least one side is selected.
        /// </summary>
        private void chkCreateTop_CheckedChanged(object sender, EventArgs e)
        {
            colTopFamily.Visible = chkCreateTop.Checked;
            colTopFamilyType.Visible = chkCreateTop.Checked;

            cmdOk.Enabled = chkCreateTop.Checked || chkCreateBottom.Checked;
        }

        /// <summary>
        /// The same logic as the top handler, applied to the bottom columns.
        /// </summary>
        private void chkCreateBottom_CheckedChanged(object sender, EventArgs e)
        {
            colBottomFamily.Visible = chkCreateBottom.Checked;
            colBottomFamilyType.Visible = chkCreateBottom.Checked;

            cmdOk.Enabled = chkCreateTop.Checked || chkCreateBottom.Checked;
        }

        /// <summary>
        /// Both radio buttons are wired to this handler, so it can run twice per switch. Each run
        /// reads both states, so the final result matches whichever button ends up checked.
        /// </summary>
        private void radioButtonRules_CheckedChanged(object sender, EventArgs e)
        {
            if (rbRuleMaxDistance.Checked)
            {
                grpRules.Tag = rbRuleMaxDistance.Tag;
                txtMaxDistance.Enabled = true;
                txtNumber.Enabled = false;
                lblUnitMaxDistance.Enabled = true;
            }
            else if (rbRuleNumber.Checked)
            {
                grpRules.Tag = rbRuleNumber.Tag;
                txtMaxDistance.Enabled = false;
                txtNumber.Enabled = true;
                lblUnitMaxDistance.Enabled = false;
            }
            else
            {
                // With neither button checked, the dialog behaves as if the fixed-number rule were
                // chosen.
                grpRules.Tag = rbRuleNumber.Tag;
                txtMaxDistance.Enabled = false;
                txtNumber.Enabled = true;
                lblUnitMaxDistance.Enabled = false;
            }
        }
        #endregion

        #region OK Events

        private void cmdOk_Click(object sender, EventArgs e)
        {
            // cmdOk has DialogResult.OK, so the dialog closes after the data is saved.
            saveMruData();
        }

        /// <summary>
        /// Save data to mru-dictionary
        /// </summary>
        private void saveMruData()
        {
            // Only rows that are checked, and only sides that are enabled, write family entries.
            // Entries for other widths or sides keep their earlier values.
            var dict = mru.getLiveDict(mruKeyName);

            dict[mruCreateTopParts] = chkCreateTop.Checked.ToString(System.Globalization.CultureInfo.InvariantCulture);
            dict[mruCreateBottomParts] = chkCreateBottom.Checked.ToString(System.Globalization.CultureInfo.InvariantCulture);

            // rule
            string rule = rbRuleNumber.Checked ?
                    RpcaLayoutRule.FixedNumberOnElement.ToString() :
                    rbRuleMaxDistance.Checked ?
                        RpcaLayoutRule.MaximumDistanceBetweenObjects.ToString() :
                    RpcaLayoutRule.Undefined.ToString();
            // Undefined is stored only when neither rule button is checked.
            dict[mruLayoutRule] = rule;

            dict[mruEdgeLength] = string.Empty + doc.displayUnitStringToDouble(txtEdgeDistance.Text, SpecTypeId.Length);

            // Each rule value is saved only while its rule is selected, so the value for the other
            // rule keeps its earlier entry.
            if (rbRuleNumber.Checked)
            {
                dict[mruFixedNumberValue] = txtNumber.Text;
            }

            if (rbRuleMaxDistance.Checked)
            {
                dict[mruMaxDistanceValue] = string.Empty + doc.displayUnitStringToDouble(txtMaxDistance.Text, SpecTypeId.Length);
            }

            // grid
            foreach (DataGridViewRow row in gridFamilies.Rows)
            {
                var cellCheck = row.Cells[INDEXCOLCHECK] as DataGridViewCheckBoxCell;
                ItDebug.assert(cellCheck != null, "cellCheck != null");

                // Rows that are not checked are skipped, so their stored family choices stay
                // untouched.
                if (!cellCheck.Value.Equals(true))
                {
                    continue;
                }

                var cellWidth = row.Cells[INDEXCOLWIDTH] as DataGridViewTextBoxCell;
                ItDebug.assert(cellWidth != null, "cellWidth != null");

                var width = doc.displayUnitStringToDouble(cellWidth.Value.ToString(), SpecTypeId.Length);

                // top parts
                if (chkCreateTop.Checked)
                {
                    var cellTopFamily = row.Cells[INDEXCOLTOPFAMILY] as DataGridViewComboBoxCell;
                    ItDebug.assert(cellTopFamily != null, "cellTopFamily != null");

                    // An empty selection is stored as an empty string. On restore that string
                    // matches no item, so the combo box stays blank.
                    dict[mTopFamilyWidth + width.toStringCfg()] = cellTopFamily.Value?.ToString() ?? string.Empty;

                    var cellTopFamilyType = row.Cells[INDEXCOLTOPFAMILYTYPE] as DataGridViewComboBoxCell;
                    ItDebug.assert(cellTopFamilyType != null, "cellTopFamilyType != null");

                    dict[mruTopFamilyTypeWidth + width.toStringCfg()] = cellTopFamilyType.Value?.ToString() ?? string.Empty;
                }

                // bottom parts
                if (chkCreateBottom.Checked)
                {

                    var cellBottomFamily = row.Cells[INDEXCOLBOTTOMFAMILY] as DataGridViewComboBoxCell;
                    ItDebug.assert(cellBottomFamily != null, "cellBottomFamily != null");

                    dict[mBottomFamilyWidth + width.toStringCfg()] = cellBottomFamily.Value?.ToString() ?? string.Empty;

                    var cellBottomFamilyType = row.Cells[INDEXCOLBOTTOMFAMILYTYPE] as DataGridViewComboBoxCell;
                    ItDebug.assert(cellBottomFamilyType != null, "cellBottomFamilyType != null");

                    dict[mruBottomFamilyTypeWidth + width.toStringCfg()] = cellBottomFamilyType.Value?.ToString() ?? string.Empty;
                }
            }

            // Writes the updated dictionary back through the recently-used store.
            mru.saveRecentlyUsedData(true);
        }
        #endregion



        /// <summary>
        /// The grid reuses its ComboBox editing control across cells, so the "done" tag makes sure
        /// the handler is subscribed only once. Because the control is shared, the handler can also
        /// fire while a family type column is being edited, and getFamilyTypes ignores that case.
        /// </summary>
        private void gridFamilies_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // get boxes
            if (!(e.Control is ComboBox box))
            {
                return;
            }

            if (gridFamilies.CurrentCell.ColumnIndex != INDEXCOLTOPFAMILY && gridFamilies.CurrentCell.ColumnIndex != INDEXCOLBOTTOMFAMILY)
            {
                return;
            }

            // event
            if (!("done".Equals(box.Tag)))
            {
                box.SelectedIndexChanged += boxOnSelectedIndexChanged;
            }

            box.Tag = "done";
        }

        private void boxOnSelectedIndexChanged(object sender, EventArgs e)
        {
            // get boxes
            if (!(sender is ComboBox box))
            {
                return;
            }

            // The box's text is the family name the user just picked.
            var family = box.Text;
            getFamilyTypes(family);
        }

        /// <summary>
        /// The -2 defaults mean "use the current cell". For example, Load passes (name, 0, 2),
        /// which refills the type cell at column 3 of row 0. A row of -1, or a column that is not a
        /// family column, returns without changes.
        /// </summary>
        private void getFamilyTypes(string family, int rowIndex = -2, int colIndex= -2)
        {
            string familyPath = default;
            FamilyHostingBehavior hostingBehavior = default;

            if (colIndex < -1) { colIndex = gridFamilies.CurrentCell.ColumnIndex; }
            if (rowIndex < -1) { rowIndex = gridFamilies.CurrentCell.RowIndex; }

            // referred family types
            if (rowIndex < 0) { return; }
            switch (colIndex)
            {
                case INDEXCOLTOPFAMILY:
                case INDEXCOLBOTTOMFAMILY:
                    break;
                default:
                    return;
            }

            var row = gridFamilies.Rows[rowIndex];

            // width cell
            var cell1 = row.Cells[INDEXCOLWIDTH] as DataGridViewTextBoxCell;

            // get family types of the selected family
            List<string> types = null;
            if (family != null)
            {
                // When family is null, types stays null and the type list ends up empty.
                types = FamiliesProvider.GetFamilyTypes(doc, m_FamiliesList, family, FamilyGroup.DowelsAndTubes, ref hostingBehavior, ref familyPath);
            }

            // refresh family type dropdowns
            if (!(row.Cells[colIndex + 1] is DataGridViewComboBoxCell cell))
            {
                return;
            }

            var oldValue = cell.Value as String;
            cell.Value = null;
            cell.Items.Clear();

            if (types != null)
            {
                cell.Items.AddRange(types.ToArray());
            }

            // The previous type survives only if the new family still offers it.
            if (cell.Items.Contains(oldValue ?? string.Empty))
            {
                cell.Value = oldValue;
            }

            // get dictionary
            var dict = mru.getLiveDict(mruKeyName);

            // check if width in dictionary -> set autom:
            // Element widths
            ItDebug.assert(cell1 != null, "cellWidth != null");
            var width = doc.displayUnitStringToDouble(cell1.Value.ToString(), SpecTypeId.Length);
            var key = colIndex == INDEXCOLTOPFAMILY ? mruTopFamilyTypeWidth : mruBottomFamilyTypeWidth;

            // A stored type for this width and side takes precedence. If that type is no longer
            // offered, the cell ends up empty even when the previous value was kept above.
            if (dict.TryGetValue(key + width.toStringCfg(), out var value))
            {
                cell.Value = null;
                if (cell.Items.Contains(value))
                {
                    cell.Value = value;
                }
            }
        }

        /// <summary>
        /// Reads the controls directly, so it has to run while the form's controls still exist. The
        /// rule is set only if a radio button has put an enum value into grpRules.Tag.
        /// </summary>
        public ItDowelsAndTubesSettings getData()
        {
            var ret = new ItDowelsAndTubesSettings();
            ret.createTopParts = chkCreateTop.Checked;
            ret.createBottomParts = chkCreateBottom.Checked;

            if (grpRules.Tag is RpcaLayoutRule rule)
            {
                ret.rule = rule;
            }

            var edge = txtEdgeDistance.Text;
            if (!string.IsNullOrWhiteSpace(edge))
            {
                ret.edgeDistance = 0;
                ret.edgeDistance = doc.displayUnitStringToDouble(edge, SpecTypeId.Length);
            }

            var maxDist = txtMaxDistance.Text;
            // Blank distance fields leave the settings' own default values in place.
            if (!string.IsNullOrWhiteSpace(maxDist))
            {
                ret.ruleMaxDistance = 0;
                ret.ruleMaxDistance = doc.displayUnitStringToDouble(maxDist, SpecTypeId.Length);
            }

            var maxNum = txtNumber.Text;
            if (!string.IsNullOrWhiteSpace(maxNum))
            {
                ret.ruleNumber = 0;
                // Text that is not an integer leaves ruleNumber at 0.
                if (int.TryParse(maxNum, out var result))
                {
                    ret.ruleNumber = result;
                }
            }

            foreach (DataGridViewRow row in gridFamilies.Rows)
            {
                // Only checked rows produce a setting, and the cast requires a bool value.
                if (row.Cells[INDEXCOLCHECK] is DataGridViewCheckBoxCell cell1 && (bool)cell1.Value)
                {
                    var cellWidth = row.Cells[INDEXCOLWIDTH] as DataGridViewTextBoxCell;
                    ItDebug.assert(cellWidth != null, "Failure in: ");
                    // A null width text is read as "0".
                    var width = doc.displayUnitStringToDouble(cellWidth.Value as string ?? "0", SpecTypeId.Length);

                    var cur = new ItDowelsAndTubesSetting();

                    // top parts
                    if (ret.createTopParts)
                    {
                        var cellTopFamily = row.Cells[INDEXCOLTOPFAMILY] as DataGridViewComboBoxCell;

                        ItDebug.assert(cellTopFamily != null, "Failure in: ");

                        var cellTopFamilyType = row.Cells[INDEXCOLTOPFAMILYTYPE] as DataGridViewComboBoxCell;

                        ItDebug.assert(cellTopFamilyType != null, "Failure in: ");

                        cur.topFamily = cellTopFamily.Value as String;
                        // A family type is kept only when a family is named, so a blank family
                        // never carries a leftover type.
                        if(string.IsNullOrWhiteSpace(cur.topFamily))
                        {
                            cur.topFamilyType = null;
                        }else
                            cur.topFamilyType = cellTopFamilyType.Value as String;
                    }

                    // bottom parts
                    if (ret.createBottomParts)
                    {
                        var cellBottomFamily = row.Cells[INDEXCOLBOTTOMFAMILY] as DataGridViewComboBoxCell;

                        ItDebug.assert(cellBottomFamily != null, "Failure in: ");

                        var cellBottomFamilyType = row.Cells[INDEXCOLBOTTOMFAMILYTYPE] as DataGridViewComboBoxCell;

                        ItDebug.assert(cellBottomFamilyType != null, "Failure in: ");

                        cur.bottomFamily = cellBottomFamily.Value as String;
                        if (string.IsNullOrWhiteSpace(cur.bottomFamily))
                        {
                            cur.bottomFamilyType = null;
                        }
                        else
                            cur.bottomFamilyType = cellBottomFamilyType.Value as String;
                    }

                    // Rows are keyed by the width parsed from their display text. If two widths
                    // show the same display string, the later row overwrites the earlier one.
                    ret.settings[width] = cur;
                }
            }

            return ret;
        }

        private void ItDlgDowelsAndTubes_FormClosed(object sender, FormClosedEventArgs e)
        {

        }

        #region designer

        /// <summary>
        /// Releases the designer components container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order given to Columns.AddRange defines the INDEXCOL constants. EditOnEnter opens a
        /// cell's editor as soon as the cell is entered, which raises EditingControlShowing and
        /// attaches the family handler. Enter maps to OK and Esc maps to Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ItDlgDowelsAndTubes));
            gridFamilies = new DataGridView();
            colCheck = new DataGridViewCheckBoxColumn();
            colElementWidth = new DataGridViewTextBoxColumn();
            colTopFamily = new DataGridViewComboBoxColumn();
            colTopFamilyType = new DataGridViewComboBoxColumn();
            colBottomFamily = new DataGridViewComboBoxColumn();
            colBottomFamilyType = new DataGridViewComboBoxColumn();
            chkCreateTop = new CheckBox();
            chkCreateBottom = new CheckBox();
            grpRules = new GroupBox();
            lblUnitEdgeDistance = new Label();
            lblEdgeDistanceDowelsTubes = new Label();
            txtEdgeDistance = new TextBox();
            lblUnitMaxDistance = new Label();
            txtMaxDistance = new TextBox();
            txtNumber = new TextBox();
            rbRuleMaxDistance = new RadioButton();
            rbRuleNumber = new RadioButton();
            cmdOk = new Button();
            cmdCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)gridFamilies).BeginInit();
            grpRules.SuspendLayout();
            SuspendLayout();
            // 
            // gridFamilies
            // 
            gridFamilies.AllowUserToAddRows = false;
            gridFamilies.AllowUserToDeleteRows = false;
            gridFamilies.AllowUserToResizeColumns = false;
            gridFamilies.AllowUserToResizeRows = false;
            resources.ApplyResources(gridFamilies, "gridFamilies");
            gridFamilies.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            gridFamilies.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            gridFamilies.Columns.AddRange(new DataGridViewColumn[] { colCheck, colElementWidth, colTopFamily, colTopFamilyType, colBottomFamily, colBottomFamilyType });
            gridFamilies.EditMode = DataGridViewEditMode.EditOnEnter;
            gridFamilies.MultiSelect = false;
            gridFamilies.Name = "gridFamilies";
            gridFamilies.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            gridFamilies.RowHeadersVisible = false;
            gridFamilies.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            gridFamilies.CellValueChanged += gridFamilies_CellValueChanged;
            gridFamilies.EditingControlShowing += gridFamilies_EditingControlShowing;
            // 
            // colCheck
            // 
            colCheck.DividerWidth = 1;
            resources.ApplyResources(colCheck, "colCheck");
            colCheck.Name = "colCheck";
            // 
            // colElementWidth
            // 
            colElementWidth.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            colElementWidth.DividerWidth = 1;
            resources.ApplyResources(colElementWidth, "colElementWidth");
            colElementWidth.MaxInputLength = 10;
            colElementWidth.Name = "colElementWidth";
            colElementWidth.ReadOnly = true;
            colElementWidth.Resizable = DataGridViewTriState.False;
            colElementWidth.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colTopFamily
            // 
            colTopFamily.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            colTopFamily.DividerWidth = 1;
            resources.ApplyResources(colTopFamily, "colTopFamily");
            colTopFamily.Name = "colTopFamily";
            colTopFamily.Resizable = DataGridViewTriState.False;
            colTopFamily.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            // 
            // colTopFamilyType
            // 
            colTopFamilyType.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            colTopFamilyType.DividerWidth = 1;
            resources.ApplyResources(colTopFamilyType, "colTopFamilyType");
            colTopFamilyType.Name = "colTopFamilyType";
            colTopFamilyType.Resizable = DataGridViewTriState.False;
            colTopFamilyType.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            // 
            // colBottomFamily
            // 
            colBottomFamily.DividerWidth = 1;
            resources.ApplyResources(colBottomFamily, "colBottomFamily");
            colBottomFamily.Name = "colBottomFamily";
            colBottomFamily.Resizable = DataGridViewTriState.False;
            colBottomFamily.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            // 
            // colBottomFamilyType
            // 
            colBottomFamilyType.DividerWidth = 1;
            resources.ApplyResources(colBottomFamilyType, "colBottomFamilyType");
            colBottomFamilyType.Name = "colBottomFamilyType";
            colBottomFamilyType.Resizable = DataGridViewTriState.False;
            colBottomFamilyType.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            // 
            // chkCreateTop
            // 
            resources.ApplyResources(chkCreateTop, "chkCreateTop");
            chkCreateTop.Name = "chkCreateTop";
            chkCreateTop.UseVisualStyleBackColor = true;
            chkCreateTop.CheckedChanged += chkCreateTop_CheckedChanged;
            // 
            // chkCreateBottom
            // 
            resources.ApplyResources(chkCreateBottom, "chkCreateBottom");
            chkCreateBottom.Name = "chkCreateBottom";
            chkCreateBottom.UseVisualStyleBackColor = true;
            chkCreateBottom.CheckedChanged += chkCreateBottom_CheckedChanged;
            // 
            // grpRules
            // 
            resources.ApplyResources(grpRules, "grpRules");
            grpRules.Controls.Add(lblUnitEdgeDistance);
            grpRules.Controls.Add(lblEdgeDistanceDowelsTubes);
            grpRules.Controls.Add(txtEdgeDistance);
            grpRules.Controls.Add(lblUnitMaxDistance);
            grpRules.Controls.Add(txtMaxDistance);
            grpRules.Controls.Add(txtNumber);
            grpRules.Controls.Add(rbRuleMaxDistance);
            grpRules.Controls.Add(rbRuleNumber);
            grpRules.Name = "grpRules";
            grpRules.TabStop = false;
            // 
            // lblUnitEdgeDistance
            // 
            resources.ApplyResources(lblUnitEdgeDistance, "lblUnitEdgeDistance");
            lblUnitEdgeDistance.Name = "lblUnitEdgeDistance";
            // 
            // lblEdgeDistanceDowelsTubes
            // 
            resources.ApplyResources(lblEdgeDistanceDowelsTubes, "lblEdgeDistanceDowelsTubes");
            lblEdgeDistanceDowelsTubes.Name = "lblEdgeDistanceDowelsTubes";
            // 
            // txtEdgeDistance
            // 
            resources.ApplyResources(txtEdgeDistance, "txtEdgeDistance");
            txtEdgeDistance.Name = "txtEdgeDistance";
            // 
            // lblUnitMaxDistance
            // 
            resources.ApplyResources(lblUnitMaxDistance, "lblUnitMaxDistance");
            lblUnitMaxDistance.Name = "lblUnitMaxDistance";
            // 
            // txtMaxDistance
            // 
            resources.ApplyResources(txtMaxDistance, "txtMaxDistance");
            txtMaxDistance.Name = "txtMaxDistance";
            // 
            // txtNumber
            // 
            resources.ApplyResources(txtNumber, "txtNumber");
            txtNumber.Name = "txtNumber";
            // 
            // rbRuleMaxDistance
            // 
            resources.ApplyResources(rbRuleMaxDistance, "rbRuleMaxDistance");
            rbRuleMaxDistance.Name = "rbRuleMaxDistance";
            rbRuleMaxDistance.TabStop = true;
            rbRuleMaxDistance.UseVisualStyleBackColor = true;
            rbRuleMaxDistance.CheckedChanged += radioButtonRules_CheckedChanged;
            // 
            // rbRuleNumber
            // 
            resources.ApplyResources(rbRuleNumber, "rbRuleNumber");
            rbRuleNumber.Name = "rbRuleNumber";
            rbRuleNumber.TabStop = true;
            rbRuleNumber.UseVisualStyleBackColor = true;
            rbRuleNumber.CheckedChanged += radioButtonRules_CheckedChanged;
            // 
            // cmdOk
            // 
            resources.ApplyResources(cmdOk, "cmdOk");
            cmdOk.AutoEllipsis = true;
            cmdOk.DialogResult = DialogResult.OK;
            cmdOk.Name = "cmdOk";
            cmdOk.UseVisualStyleBackColor = true;
            cmdOk.Click += cmdOk_Click;
            // 
            // cmdCancel
            // 
            resources.ApplyResources(cmdCancel, "cmdCancel");
            cmdCancel.AutoEllipsis = true;
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.Name = "cmdCancel";
            cmdCancel.UseVisualStyleBackColor = true;
            // 
            // ItDlgDowelsAndTubes
            // 
            AcceptButton = cmdOk;
            AutoScaleMode = AutoScaleMode.None;
            CancelButton = cmdCancel;
            resources.ApplyResources(this, "$this");
            Controls.Add(cmdCancel);
            Controls.Add(cmdOk);
            Controls.Add(grpRules);
            Controls.Add(chkCreateBottom);
            Controls.Add(chkCreateTop);
            Controls.Add(gridFamilies);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ItDlgDowelsAndTubes";
            ShowIcon = false;
            ShowInTaskbar = false;
            FormClosed += ItDlgDowelsAndTubes_FormClosed;
            Load += ItDlgDowelsAndTubes_Load;
            ((System.ComponentModel.ISupportInitialize)gridFamilies).EndInit();
            grpRules.ResumeLayout(false);
            grpRules.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
