/*
 * Holds four independent stopwatches, one per export stage; Print writes their elapsed whole
 * milliseconds as a single trace line and Reset zeroes all four.
 */
using System.Diagnostics;

namespace Autodesk.Revit.DB.SPD
{
    /// <summary>
    /// Times the stages of an export and traces them.
    /// </summary>
    internal class TranslatorProfiler
    {
        public Stopwatch NodePreprocessTimer { get; } = new Stopwatch();
        public Stopwatch AssetTranslationTimer { get; } = new Stopwatch();
        public Stopwatch TransformCollapseTimer { get; } = new Stopwatch();
        public Stopwatch MeshRetrievingTimer { get; } = new Stopwatch();

        public void Print()
        {
            // ElapsedMilliseconds adds up every Start/Stop interval since the last Reset, so a
            // stage that is timed many times reports its total.
            Trace.WriteLine($"SPDExporter: node preprocessing {NodePreprocessTimer.ElapsedMilliseconds} ms, asset translation {AssetTranslationTimer.ElapsedMilliseconds} ms, " +
                $"transform collapse {TransformCollapseTimer.ElapsedMilliseconds} ms, mesh retrieval {MeshRetrievingTimer.ElapsedMilliseconds} ms");
        }

        public void Reset()
        {
            NodePreprocessTimer.Reset();
            AssetTranslationTimer.Reset();
            TransformCollapseTimer.Reset();
            MeshRetrievingTimer.Reset();
        }
    }
}
