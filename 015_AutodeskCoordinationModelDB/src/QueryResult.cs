using System.Collections.Generic;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// The result of the Query
    /// 
    /// 20250423 CMP-100322 Add "Download Queue discards hosted file not yet processed by translator" (SYNC CMP-73142 UNO)
    /// </summary>
    public enum QueryResult
    {
        /// <summary>
        /// Values are explicit; keep them fixed wherever results are stored or compared as
        /// integers.
        /// </summary>
        eOk = 0,

        eUnauthorized = 1,

        eNotFound = 2,

        eProcessing = 3,

        eInvalidCurrentVersion = 4,

        eInvalidPreviousVersion = 5,

        eUnsupportedFormat = 6,

        eNoInternet = 7,

        /// <summary>
        /// Catch-all for outcomes that match no other member.
        /// </summary>
        eUndefined = 8,// something other didn't match

        Success,

        Failed,

        ConnectionIssue,

        NoAccess,

        BadReference,

        StillProcessing,

        JobNotFound,

        InvalidVersion,

        ReferenceNotChanged,

        Unauthorized,

        NotFound,

        Processing,

        InvalidCurrVersion,

        InvalidPrevVersion,

        UnsupportedFormat,

        NoInternet,

        Undefined,
    }
}
