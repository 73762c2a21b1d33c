/*
 * Declares the two options an AnalyticalAdjustment selection filter can take.
 */
namespace AnalyticalAutomation.AnalyticalAdjustment
{
    public static partial class AnalyticalAdjustment
    {
        internal enum FilterForSelectionOption {
            DeleteHostElement = 0,
            CreateOnlyNew = 1
        }
    }
}
