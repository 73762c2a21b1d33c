/*
 * Box between minimum and maximum points, with a tolerance-based containment test.
 */
namespace Autodesk.FCC.Abstractions
{
    public interface IOutline
    {
        IXYZ MinimumPoint { get; }
        IXYZ MaximumPoint { get; }

       bool Contains(IXYZ point, double tolerance);
    }
}
