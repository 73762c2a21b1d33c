namespace BellaZo
{
    /// <summary>
    /// The handrail rules' enumerations. Values are stored in the joint (post type, rail
    /// location) and in the rule tables (handrail type), so they must not be renumbered.
    /// </summary>
    public static class Norvolio_Enums
    {
        public enum mwPostType
        {
            mwPostType_Top = 0,
            mwPostType_Side = 1,
            mwPostType_SideOffset = 2,
            mwPostType_AngleBase = 3,
            mwPostType_Through = 4
        }

        /// <summary>Where the rail runs across the supporting beam.</summary>
        public enum mwHrLocation
        {
            SystemLine = 0,
            Right = 1,
            Left = 2,
            mwSideCentre = 0,
            mwSideRight = 1,
            mwSideLeft = 2
        }

        /// <summary>The kind of rail (the HandRailType column of the rule tables).</summary>
        public enum mwHandRailType
        {
            HandRail = 0,
            CreasedHandRail = 1,
            Tophat = 2
        }

        public enum mwRailType
        {
            Normal = 0,
            Panelised = 1
        }

        public enum mwBendType
        {
            mwBendClosure = 0,
            mwBendType_Corner = 1,
            mwBendType_Tophat = 2,
            mwBendType_YShape = 3
        }

        /// <summary>Where a corner post stands: at the start or end of the run, or of a panel.</summary>
        public enum mwCnrPostLocation
        {
            mwPostAtStart = 0,
            mwPostAtEnd = 1,
            mw_PanelStart = 2,
            mw_PanelEnd = 3
        }

        public enum eMW_SupportBeamCountType
        {
            AllBeamCount = 0,
            StraightBeamCount = 1,
            BentBeamCount = 2
        }

        /// <summary>Index of a plane in the list Common.GetPlanes fills for a support beam.</summary>
        public enum eMW_HandRailPlane
        {
            SystemLineInserts = 0,
            RightOffsetFromInsert = 1,
            LeftOffsetFromInsert = 2,
            RightWeb = 3,
            LeftWeb = 4
        }

        public enum norvalin_eMatrixVectors
        {
            norvalin_XVector = 0,
            norvalin_YVector = 1,
            norvalin_ZVector = 2
        }
    }
}
