using System;
using System.Runtime.InteropServices;

namespace AstDocReport
{
    /// <summary>
    /// Display options enum
    /// </summary>
    [Guid("1D7100CE-070C-4b8e-82CC-E8BBCBCE4D50")]
    [ComVisible(true)]
    public enum eDisplayOptions
    {
        /// <summary>
        /// Detailed version
        /// </summary>
        Detailed = 0,

        /// <summary>
        /// Simplified version
        /// </summary>
        Simplified = 1,

        /// <summary>
        /// Only failed check detailed
        /// </summary>
        DetailedForFailedChecksOnly = 2,

        /// <summary>
        /// No display
        /// </summary>
        None = 3,

        /// <summary>
        /// For all loadcases
        /// </summary>
        ForAllLoadcases = 4
    }
}
