namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// The kind of a report item, chosen from the extracted item when the report is built.
    /// </summary>
    public enum LogicItemType
    {
        kBeam,
        kBeamBent,
        kBeamCompound,
        kBeamConcrete,
        kBeamTimber,
        kPlate,
        kGrating,
        kSlab,
        kWall,
        kFootingIsolated,
        kBoltShop,
        kBoltSite,
        kAnchorShop,
        kAnchorSite,
        kConnectorPattern,
        kArticle,
        kDetail,
        kDetailDrawing
    }
}
