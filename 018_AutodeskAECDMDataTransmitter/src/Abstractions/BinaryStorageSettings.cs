namespace Autodesk.AECDM.DataTransmitter.Abstractions
{
    /// <summary>
    /// Immutable configuration settings for binary storage and upload operations.
    /// </summary>
    /// <remarks>
    /// Constructor is internal to enable testing with arbitrary values while maintaining
    /// a stable public API. Use BinaryStorageSettings.Default for production usage.
    /// </remarks>
    public sealed class BinaryStorageSettings
    {
        /// <summary>
        /// Bytes per mebibyte, used to express the defaults below.
        /// </summary>
        private const int mb = 1024 * 1024;

        /// <summary>
        /// Gets the maximum allowable size in bytes for a single blob.
        /// </summary>
        public int MaxBlobSize { get; }

        /// <summary>
        /// Gets the minimum size in bytes for each part when uploading blobs.
        /// </summary>
        public int MinPartSize { get; }

        /// <summary>
        /// Gets the maximum number of parts allowed per blob, corresponding to the underlying APS submission API restrictions
        /// </summary>
        public int MaxParts { get; }

        /// <summary>
        /// Gets the ratio of MaxBlobSize to be considered a single blob;
        /// sub-blobs above this size will not be concatenated.
        /// </summary>
        public double SingleBlobThreshold { get; }


        /// <summary>
        /// Initializes a new instance of BinaryStorageSettings with default values(e.g; AWS presigned-url limitations for transmitting binary blobs).
        /// </summary>
        public BinaryStorageSettings()
        {
            // Default limits: a 200 MB blob, 10 MB minimum parts, at most 5 parts, and a threshold
            // of 0.5 of the blob size, i.e. 100 MB.
            MaxBlobSize = 200 * mb;
            MinPartSize = 10 * mb;
            MaxParts = 5;
            SingleBlobThreshold = 0.5;
        }


        /// <summary>
        /// Initializes a new instance of BinaryStorageSettings with custom values.
        /// Constructor is internal to enable testing with arbitrary configurations.
        /// </summary>
        /// <param name="maxBlobSize">Maximum allowable size in bytes for a single blob.</param>
        /// <param name="minPartSize">Minimum size in bytes for each part when uploading blobs.</param>
        /// <param name="maxParts">Maximum number of parts allowed per blob.</param>
        /// <param name="singleBlobThreshold">Ratio of MaxBlobSize to determine single blob classification.</param>
        internal BinaryStorageSettings(int maxBlobSize, int minPartSize, int maxParts, double singleBlobThreshold)
        {
            // Values are stored without validation, so tests can build settings that the defaults
            // would never produce.
            MaxBlobSize = maxBlobSize;
            MinPartSize = minPartSize;
            MaxParts = maxParts;
            SingleBlobThreshold = singleBlobThreshold;
        }

        /// <summary>
        /// Default AECDM data-transmission settings for managing and uploading binary data (AWS presigned-url limitations).
        /// </summary>
        public static BinaryStorageSettings Default => new BinaryStorageSettings();
    }
}
