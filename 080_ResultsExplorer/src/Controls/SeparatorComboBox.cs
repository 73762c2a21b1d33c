/*
 * A ComboBox that mixes selectable text items with separator rows, keeps the full text of every
 * added item, and shortens the displayed text so it fits the drop-down width. AddItem stores the
 * full text in originalValues and puts the possibly shortened text in Items. AddSeparator puts a
 * dash row in Items and records its raw position in separatorList. SelectedIndex converts between
 * raw Items positions and positions that count only real items, and that same index looks up
 * originalValues for the tooltip. Clear empties all three lists together so they stay in step.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ResultsExplorer.Controls
{
    public class SeparatorComboBox : ComboBox
    {
        #region Private Fields

        public const string SeparatorString = "—";
        public const string ShortenerString = "...";
        public delegate string GetFormattedToolTipValueHandler (int index, string text);
        public GetFormattedToolTipValueHandler FormattedToolTipText;

        /// <summary>
        /// Raw Items positions, in ascending order because AddSeparator always appends; the
        /// SelectedIndex setter relies on that order.
        /// </summary>
        private List<int> separatorList = new List<int>();  //Contains a list of indexes where the separator are placed.
        /// <summary>
        /// One entry per AddItem call and none for separators, so it is indexed by the
        /// separator-free SelectedIndex.
        /// </summary>
        private List<string> originalValues = new List<string>();

        #endregion

        public SeparatorComboBox()
        {
            this.ToolTipInfo = null;
        }

        #region Public Methods

        /// <summary>
        /// Until this is called, the separator properties keep their type defaults, for example a
        /// width and margin of zero.
        /// </summary>
        public void InitSeparatorMode()
        {
            this.DrawMode = DrawMode.Normal;
            this.AutoAdjustItemHeight = true;
            this.SeparatorColor = SystemColors.ControlText;
            this.SeparatorMargin = 1;
            this.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.SeparatorWidth = 1;
        }

        public void Clear()
        {
            this.Items.Clear();
            this.originalValues.Clear();
            this.separatorList.Clear();
        }

        public int SeparatorWidth
        {
            get;
            set;
        }

        public int SeparatorMargin
        {
            get;
            set;
        }

        public bool AutoAdjustItemHeight
        {
            get;
            set;
        }

        public System.Drawing.Drawing2D.DashStyle SeparatorStyle
        {
            get;
            set;
        }

        public Color SeparatorColor
        {
            get;
            set;
        }

        public ToolTip ToolTipInfo { get; set; }

        /// <summary>
        /// Example: separators at raw positions 2 and 5 with raw selection 6: the getter counts
        /// both and returns 4. For the setter with value 4, position 2 &lt;= 4 raises the count to
        /// 1, then position 5 &lt;= 4+1 raises it to 2, so the raw index becomes 6.
        /// </summary>
        public override int SelectedIndex
        {
            get
            {
                //Separator indexes to be taken into account while returning SelectedIndex.
                int separatorCount = 0;
                if (separatorList != null)
                {
                    foreach (int index in separatorList)
                    {
                        if (index < base.SelectedIndex)
                            separatorCount++;
                    }
                }

                return (base.SelectedIndex - separatorCount);    //Return actual selected index by subtracting separator indexes.
            }
            set
            {
                // Separator indexes to be taken into account while returning SelectedIndex.
                int separatorCount = 0;
                if (separatorList != null)
                {
                    foreach (int index in separatorList)
                    {
                        if (index <= value + separatorCount)
                            separatorCount++;
                    }
                }

                base.SelectedIndex = (value + separatorCount);    //Update SelectedIndex by adding separator indexes.
            }
        }

        /// <summary>
        /// Returns the displayed text at the raw position, which may be the shortened form; the
        /// full text is only in originalValues.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                if (this.Items != null && base.SelectedIndex >= 0 && this.Items.Count > base.SelectedIndex)
                {
                    return this.Items[base.SelectedIndex];
                }
                return null;
            }
        }

        public void AddSeparator()
        {
            // Only the first character of SeparatorString is used, repeated 16 times.
            string separatorStr = new string(SeparatorString.ToCharArray()[0], 16);
            this.Items.Add(separatorStr);
            this.separatorList.Add(this.Items.Count - 1);
        }

        public void AddItem(string item)
        {
            if (string.IsNullOrEmpty(item))
                item = string.Empty;

            this.originalValues.Add(item);

            // Example: text 60 characters and 300 px wide, maxWidth 184, "..." 12 px:
            // percentageVisible = 172/300 ≈ 0.573, so trimSize = (int)(60 × 0.427) − 1 = 24. The
            // first pass cuts 24 characters, and each later pass cuts one until the text plus
            // "..." fits.
            Size measurement = TextRenderer.MeasureText(item, this.Font);
            int maxWidth = this.DropDownWidth - 16 /*specificValueOffset*/;

            if (measurement.Width > maxWidth)
            {
                int measureShortener = TextRenderer.MeasureText(ShortenerString, this.Font).Width;
                double percentageVisible = (maxWidth - measureShortener) / (double)measurement.Width;
                int trimSize = (int)(item.Length * (1 - percentageVisible)) - 1;
                string itemTrimmed = string.Empty;

                do
                {
                    item = item.Substring(0, item.Length - trimSize);
                    trimSize = 1;
                    itemTrimmed = item + ShortenerString;
                    measurement = TextRenderer.MeasureText(itemTrimmed, this.Font);
                }
                while (measurement.Width > maxWidth);

                item = itemTrimmed;
            }

            this.Items.Add(item);
        }

        #endregion
        
        #region Protected Methods

        /// <summary>
        /// Raises OnSelectedItemChanged to update the index and change selection for selected item.
        /// </summary>
        /// <param name="e"></param> 
        protected override void OnSelectedIndexChanged(System.EventArgs e)
        {
            // Setting base.SelectedIndex raises this event again, so a separator selection moves
            // to the row above and the handlers run for that row instead.
            if (separatorList != null && separatorList.Contains(base.SelectedIndex))    //Do not select the separator string.
                base.SelectedIndex -= 1;
            else
                base.OnSelectedIndexChanged(e);

            if (this.ToolTipInfo!= null && this.SelectedIndex >= 0 && this.SelectedIndex < this.originalValues.Count)
            {
                var toolTipStr = this.originalValues [this.SelectedIndex];
                if (FormattedToolTipText!=null)
                    toolTipStr = FormattedToolTipText (this.SelectedIndex, toolTipStr);
                this.ToolTipInfo.SetToolTip (this, toolTipStr);
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            if (this.AutoAdjustItemHeight)
            {
                e.ItemHeight += this.SeparatorWidth;
            }
            base.OnMeasureItem(e);
        }

        #endregion

    }
}
