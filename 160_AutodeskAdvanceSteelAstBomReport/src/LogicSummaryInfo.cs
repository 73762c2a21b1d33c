namespace Autodesk.AdvanceSteel.AstBomReport
{
    /// <summary>
    /// Summary of the parent (assembly) level handed to each item written under it.
    /// </summary>
    public class LogicSummaryInfo
    {
        public int ItemCount;
        public double TotalWeight;
    }
}
