// Stand-in for the CAD host's native core compiled into part 111: the native calls of the parallel-calculations panel item.
using System.Runtime.InteropServices;

internal partial class CalculationsPanelItem
{
    /// <summary>Slot holding the shared crash-log writer; zero until initializeLogging runs.</summary>
    internal static readonly unsafe void* LogWriterPtr = NativeMemory.AllocZeroed(8);

    private static unsafe ParallelCalculation* toNativePtr(ParallelCalculation* calculation) => calculation;

    /// <summary>The calculation's state is the value held in its storage word.</summary>
    private static unsafe ParallelCalculation.CalculationState getCalculationState(ParallelCalculation* calculation)
        => (ParallelCalculation.CalculationState)(*(long*)calculation);

    private static unsafe ManageParallelCalculations* initializeLogging()
    {
        var writer = (ManageParallelCalculations*)NativeMemory.AllocZeroed((nuint)sizeof(ManageParallelCalculations));
        *(ManageParallelCalculations**)LogWriterPtr = writer;
        return writer;
    }

    private static unsafe bool nativeRestartCalculation(ParallelCalculation* calculation)
    {
        *(long*)calculation = (long)ParallelCalculation.CalculationState.Running;
        return true;
    }

    private static unsafe bool nativeCancelCalculation(ParallelCalculation* calculation)
    {
        *(long*)calculation = (long)ParallelCalculation.CalculationState.Completed;
        return true;
    }

    private static unsafe bool nativeReportCalculationCrash(ManageParallelCalculations* writer) => writer != null;

    private static unsafe bool equalTo(ParallelCalculation* left, ParallelCalculation* right) => left == right;

    /// <summary>Lets go of the native calculation; the host owns and frees it.</summary>
    private unsafe void releaseNative() => m_pCalculation = null;
}
