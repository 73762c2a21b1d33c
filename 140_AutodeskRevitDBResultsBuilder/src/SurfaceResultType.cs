namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Result types of surface elements. A measurement whose name is one of these members gives that type; other names give Unknown.
    /// </summary>
    public enum SurfaceResultType
    {
        Unknown,
        Fxx,
        Fyy,
        Fxy,
        Mxx,
        Myy,
        Mxy,
        Qxx,
        Qyy,
        Sxx,
        Syy,
        Sxy,
        Txx,
        Tyy,
        UX,
        UY,
        UZ,
        RX,
        RY,
        RZ,
        ReactionFX,
        ReactionFY,
        ReactionFZ,
        ReactionMX,
        ReactionMY,
        ReactionMZ,
        LineLoadX,
        LineLoadY,
        LineLoadZ,
        LineReactionX,
        LineReactionY,
        LineReactionZ,
        PointLoadX,
        PointLoadY,
        PointLoadZ,
        Moment,
        Stress
    }
}
