/*
 * Extends the cell contract with a progress percent value that can be set and read back.
 */
namespace ResultsExplorer.GridTree;

public interface IGridTreeProgressCell : IGridTreeCell
{
    void SetProgress(double percent);
    double GetProgress();
}
