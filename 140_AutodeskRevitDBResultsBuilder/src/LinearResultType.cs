namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Result types of bar elements, read from measurement names.
    /// </summary>
    public enum LinearResultType
    {
        Unknown,
        Fx,
        Fy,
        Fz,
        Mx,
        My,
        Mz,
        Ux,
        Uy,
        Uz,
        SFx,
        Smax,
        Smin,
        SmaxMy,
        SmaxMz,
        SminMy,
        SminMz,
        ReactionFx,
        ReactionFy,
        ReactionFz,
        ReactionMx,
        ReactionMy,
        ReactionMz,
        LineLoadX,
        LineLoadY,
        LineLoadZ,
        LineReactionX,
        LineReactionY,
        LineReactionZ,
        PointLoadX,
        PointLoadY,
        PointLoadZ,
        ReductionCoefficient
    }
}
