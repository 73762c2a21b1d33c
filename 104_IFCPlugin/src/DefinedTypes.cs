/*
 * Enumerates the export views and the export unit systems, metric or imperial.
 */
namespace IFCPlugin
{
    public enum ViewType
    {
        kFabrication = 0,
        kCoordination = 1,
    }

    public enum ExportUnitType
    {
        Metric = 0,
        Imperial = 1
    }
}
