/*
 * Flags for the kinds of analysis results a package holds. Every member except None and All is a
 * distinct power of two, so kinds combine with bitwise OR.
 */
namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Kinds of analysis a package holds.
    /// </summary>
    [System.Flags]
    public enum ResultsPackageTypes
    {
        None = 0,
        Static = 1,
        /// <summary>
        /// All has Static's value 1, so it stands for that single bit, not for the union of the
        /// other kinds.
        /// </summary>
        All = Static,
        Combination = 2,
        LTDAnalysis = 4,
        LtdaAnalysis = 8,
        Modal = 16,
        Point = 32,
        PointRestraints = 64,
        Reaction = 128,
        Reinforcement = 256,
        ReinforcementFromStructuralCalculations = 512,
        ResultsForMultipleElements = 1024,
        ResultsInLoadsCombination = 2048,
        ResultsTypeReinforcement = 4096,
        StaticAnalysis = 8192,
    }
}
