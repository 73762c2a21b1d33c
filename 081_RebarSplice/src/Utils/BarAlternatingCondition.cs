/*
 * Ways a splice offsets bars: the bar plane, the OOPE or both, moving up or down.
 */
namespace RebarSplice.Utils
{
    internal enum BarAlternatingCondition
    {
        BarPlaneMovesUp,
        BarPlaneMovesDown,
        OOPEMovesUp,
        OOPEMovesDown,
        BothPlanesMoveUp,
        BothPlanesMoveDown
    }
}
