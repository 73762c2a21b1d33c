/*
 * Defines the integer-backed choices for bolt shape, projection reference, cage bolt arrangement,
 * cage shape and cage direction, all nested in one sealed class.
 */
namespace ZalviRo
{
    [global::Microsoft.VisualBasic.CompilerServices.StandardModule()]
    public sealed class Enums
    {
        public enum eHDCreateType
        {
            U_Type,
            I_Type,
            J_Type,
            J_FlatType,
            J_RoundType,
            XU_Type,
            XI_Type,
            XJ_Type
        }

        public enum eHDProjectionType : int
        {
            /// <summary>
            /// The values are set by hand and not in declared order, so Proj_USBP is 0 and
            /// Proj_FO_Welded sits apart at 110.
            /// </summary>
            Proj_FO_Welded = 110,
            Proj_TOC = 1,
            Proj_USBP = 0,
            Proj_TOBP = 2,
            Proj_TON = 3
        }

        public enum eHDBolt : int
        {
            Bolt_U = 100,
            Bolt_J = 101,
            Bolt_I = 102,
            Bolt_JHook = 103,
            Bolt_JFlat = 104

        }

        // what cage boltarray 
        public enum eCageBoltArranger : int
        {
            /// <summary>
            /// None is -1, so the implicit members run from Left at 0 through Outwards_Side at 7,
            /// and Corners jumps to 10.
            /// </summary>
            None = -1,
            Left,
            Right,
            Out_Horizontal,
            Out_Vertical,
            Out_Horizontal_Opp ,
            Out_Vertical_Opp ,
            Outwards_Top ,
            Outwards_Side ,
            Corners = 10
        }

        // Create the different options for A cage such as triangle, Rectangular and Round cages
       public enum eCageShape : int {
            CageRectangular,
            CageCircular,
            CageTriangular
        }

        public enum eCageDirection : int
        {
            CadgeDirection_X = 0,
            CadgeDirection_Y = 1,
        }

    }

}
