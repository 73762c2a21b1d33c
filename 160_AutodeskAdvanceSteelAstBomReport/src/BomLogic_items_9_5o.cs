namespace Autodesk.AdvanceSteel.AstBomReport
{
    using DSCROOTSCOMLib;
    using ASConstants = Autodesk.AdvanceSteel.ConstantData.Constants;
    using ASRDefines = Autodesk.AdvanceSteel.Recognition.Defines;

    /// <summary>
    /// class BomLogicItemSlab : BomLogicItemPlate
    /// </summary>
    // ReSharper restore InconsistentNaming
    // ReSharper restore EmptyNamespace
    // ReSharper restore CheckNamespace
    internal class BomLogicItemSlab : BomLogicItemPlate
    {
        /// <summary>
        /// Slab Item Constructor
        /// </summary>
        public BomLogicItemSlab(LogicItemType nType, BomItem bomItem)
            : base(nType, bomItem)
        {
        }
    }
}
