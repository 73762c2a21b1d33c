using System.Collections.Generic;
using System.Drawing;

namespace ResultsExplorer.Dialog
{
    /// <summary>
    /// Window layout saved between openings of the dialog.
    /// </summary>
    public class DialogLocation
    {
        public bool NarrowMode { get; set; }

        /// <summary>
        /// Dialog opening location
        /// </summary>
        /// 
        /// <remarks>
        /// 
        /// Dialog opening location is relative to the users current monitor. Update
        /// this value before reopening wrapper dialog if this has changed.
        /// 
        /// Only used in debugging.
        /// 
        /// </remarks>
        public Point Location
        {
            get;
            set;
        }

        /// <summary>
        /// Dialog size
        /// </summary>
        /// 
        /// <remarks>
        /// Only used in debugging. 
        /// </remarks>
        public Size Size
        {
            get;
            set;
        }

        /// <summary>
        /// Grid tree column widths
        /// </summary>
        public List<int> ColumnWidth { get; set; }

        public DialogLocation()
        {
        }
    }
}
