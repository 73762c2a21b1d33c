// Stand-in for the CAD host's data-model API: FailureHandlingOptions, how a transaction's failures are shown.
namespace Autodesk.Revit.DB
{
    public class FailureHandlingOptions
    {
        public bool ForcedModalHandling { get; private set; } = true;

        public bool DelayedMiniWarnings { get; private set; }

        /// <summary>
        /// This stub reads these settings through properties; the host exposes them through Get
        /// methods such as GetForcedModalHandling.
        /// </summary>
        public FailureHandlingOptions SetForcedModalHandling(bool value)
        {
            ForcedModalHandling = value;
            return this;
        }

        public bool ClearAfterRollback { get; private set; }

        public IFailuresPreprocessor FailuresPreprocessor { get; private set; }

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
        {
            FailuresPreprocessor = preprocessor;
            return this;
        }

        public FailureHandlingOptions SetClearAfterRollback(bool value)
        {
            ClearAfterRollback = value;
            return this;
        }

        public FailureHandlingOptions SetDelayedMiniWarnings(bool value)
        {
            DelayedMiniWarnings = value;
            return this;
        }
    }
}
