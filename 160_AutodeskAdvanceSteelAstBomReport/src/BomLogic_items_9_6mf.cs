namespace Autodesk.AdvanceSteel.AstBomReport
{
    using DSCROOTSCOMLib;
    using ASConstants = Autodesk.AdvanceSteel.ConstantData.Constants;
    using ASRDefines = Autodesk.AdvanceSteel.Recognition.Defines;

    /// <summary>
    /// class BomLogicItemWall : BomLogicItemPlate
    /// </summary>
    // ReSharper restore InconsistentNaming
    // ReSharper restore EmptyNamespace
    // ReSharper restore CheckNamespace
    internal class BomLogicItemWall : BomLogicItemPlate
    {
        /// <summary>
        /// Wall Item Constructor
        /// </summary>
        public BomLogicItemWall(LogicItemType nType, BomItem bomItem)
            : base(nType, bomItem)
        {
        }
    }
}
