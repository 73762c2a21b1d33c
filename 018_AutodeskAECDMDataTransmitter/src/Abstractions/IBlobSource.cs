using System.Collections.Generic;

namespace Autodesk.AECDM.DataTransmitter.Abstractions
{
    /// <summary>
    /// Interface for managing and retrieving binary data in blob format.
    /// This interface supports iteration and bulk retrieval of all stored blobs.
    /// </summary>
    public interface IBlobSource
    {
        /// <summary>
        /// Gets the total number of blobs stored.
        /// </summary>
        /// <returns>The count of blobs as an integer.</returns>
        int GetBlobCount();

        /// <summary>
        /// Enumerates all blobs.
        /// </summary>
        /// <returns></returns>
        IReadOnlyList<Blob> GetAllBlobs();

        /// <summary>
        /// The settings configuring how blobs are managed, such as size and part size.
        /// </summary>
        BinaryStorageSettings Settings { get; }


        /// <summary>
        /// Clears all blobs and addiview buffers, freeing memory and resetting this interface to an empty state as if newly constructed.
        /// </summary>
        void ClearAllBlobs();

        /// <summary>
        /// Writes all buffered blobs to the specified directory as .dat files.
        /// </summary>
        /// <param name="directoryPath">The path to the directory where blobs will be written. Will be created if it doesn't exist.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when directoryPath is null or whitespace.</exception>
        /// <exception cref="System.UnauthorizedAccessException">Thrown when lacking write permissions to the directory.</exception>
        void WriteBlobsToDirectory(string directoryPath);
    }
}
