/// <summary>
/// Passes a background execution pointer straight to SecondaryDataCalculationItem and adds no
/// behavior of its own.
/// </summary>
internal unsafe class BackgroundExportCalculationItem : SecondaryDataCalculationItem
{
    public BackgroundExportCalculationItem(BackgroundProcessTask.Execution* pCalculation) : base(pCalculation)
    {
    }
}
