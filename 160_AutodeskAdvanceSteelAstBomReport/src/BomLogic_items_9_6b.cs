namespace Autodesk.AdvanceSteel.AstBomReport
{
    using DSCROOTSCOMLib;
    using ASConstants = Autodesk.AdvanceSteel.ConstantData.Constants;
    using ASRDefines = Autodesk.AdvanceSteel.Recognition.Defines;

    /// <summary>
    /// class BomLogicItemTimberBeam : BomLogicItemBeam
    /// </summary>
    // ReSharper restore InconsistentNaming
    // ReSharper restore EmptyNamespace
    // ReSharper restore CheckNamespace
    internal class BomLogicItemTimberBeam : BomLogicItemBeam
    {
        /// <summary>
        /// Beam Item constructor
        /// </summary>
        public BomLogicItemTimberBeam(LogicItemType nType, BomItem bomItem)
            : base(nType, bomItem)
        {
        }
    }
}
