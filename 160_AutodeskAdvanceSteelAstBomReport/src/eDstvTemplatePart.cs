namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// The record kinds of a DSTV list template (H head, W part, A assembly position, N NC file,
    /// S bolt/other set), each for beams, plates, bolts and the other objects.
    /// </summary>
    public enum eDstvTemplatePart
    {
        kDstvTagH_Beam,
        kDstvTagW_Beam,
        kDstvTagA_Beam,
        kDstvTagN_Beam,
        kDstvTagH_Plate,
        kDstvTagW_Plate,
        kDstvTagA_Plate,
        kDstvTagS_Bolt,
        kDstvTagA_Bolt,
        kDstvTagS_BoltS,
        kDstvTagA_BoltS,
        kDstvTagS_BoltE,
        kDstvTagA_BoltE,
        kDstvTagS_Other,
        kDstvTagA_Other
    }
}
