namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// The extraction in progress: whether its list template is a DSTV one.
    /// </summary>
    public static class BomModelExtractRepr
    {
        public static bool DstvTemplate;

        public static bool IsDstvTemplate()
        {
            return DstvTemplate;
        }
    }
}
