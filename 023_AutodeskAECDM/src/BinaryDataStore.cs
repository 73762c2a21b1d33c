/*
 * Packs byte arrays into size-limited in-memory blobs and returns each one's blob id with an
 * inclusive byte range. It also stores a whole stream as one blob under an id the caller chooses.
 * Small writes fill one open blob; a write that would overflow it either gets a blob of its own or
 * seals the open blob into the list. Counting, listing and export treat the open blob as stored
 * only while it holds bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.DataTransmitter.Abstractions;

namespace Autodesk.AECDM;

public sealed class BinaryDataStore : IBinaryDataStore, IBlobSource
{
    /// <summary>
    /// Holds sealed blobs and blobs stored whole; the open blob is kept apart in _currentBlob.
    /// </summary>
    private List<Blob> _blobs = [];

    private Blob _currentBlob = Blob.NewBlob();
    
    public BinaryStorageSettings Settings { get; set; } = new();

    public int GetBlobCount() => _blobs.Count + (_currentBlob.Size > 0 ? 1 : 0);

    public BinaryReference StoreBytes(IReadOnlyList<byte> data, string alternateHash)
    {
        if (data == null || data.Count == 0)
            throw new ArgumentException("Buffer cannot be null or empty.", nameof(data));
        
        if (_currentBlob.Size + data.Count > Settings.MaxBlobSize)
        {
            // With MaxBlobSize 100 and SingleBlobThreshold 0.5: an open blob of 30 bytes plus 80
            // new bytes gives 0.3, so the 80 bytes get their own blob at 0..79 and the open blob
            // stays open. An open blob of 90 bytes plus 20 new bytes gives 0.9, so the open blob
            // is sealed and the 20 bytes start a fresh one.
            if ((double)_currentBlob.Size / Settings.MaxBlobSize < Settings.SingleBlobThreshold ||
                data.Count > Settings.MaxBlobSize)
            {
                _blobs.Add(Blob.NewBlob(data.ToArray()));
                return new BinaryReference(_blobs.Last().Id.ToString(),
                    0,
                    (uint)(data.Count - 1)
                );
            }

            _blobs.Add(_currentBlob);
            _currentBlob = Blob.NewBlob();
        }
        
        // Offsets are absolute within the blob and the end is inclusive, so 10 bytes written to a
        // blob already holding 40 give 40..49.
        var start = (uint)_currentBlob.Size;
        _currentBlob.Write(data.ToArray());
        return new BinaryReference(_currentBlob.Id.ToString(), start, (uint)(_currentBlob.Size - 1));
    }

    public async Task StoreStreamAsBlobAsync(Guid blobId, Stream dataStream, int streamLength, CancellationToken cancellationToken = default)
    {
        if (blobId == Guid.Empty)
            throw new ArgumentException("Blob ID cannot be empty.", nameof(blobId));
        if (dataStream == null)
            throw new ArgumentNullException(nameof(dataStream));
        if (streamLength <= 0)
            throw new ArgumentException("Stream length must be greater than zero.", nameof(streamLength));
        
        try 
        {
            // Reading one byte past streamLength is what tells a longer stream apart from an exact
            // one; for example, streamLength 10 on a 12-byte stream reads 11 bytes.
            int bufferSize = streamLength + 1;
            byte[] buffer = new byte[bufferSize];
            int totalBytesRead = 0;
            int bytesRead;
            while (totalBytesRead < bufferSize && 
                   (bytesRead = await dataStream.ReadAsync(buffer, totalBytesRead, bufferSize - totalBytesRead, cancellationToken).ConfigureAwait(false)) > 0)
            {
                totalBytesRead += bytesRead;
            }

            if (totalBytesRead != streamLength)
            {
                string status = totalBytesRead < streamLength ? "incomplete" : "contains more data than expected";
                throw new IOException(
                    $"Stream length mismatch: expected {streamLength} bytes, but read {totalBytesRead} bytes. Stream {status}.");
            }
            var actual = new byte[streamLength];
            Array.Copy(buffer, 0, actual, 0, streamLength);
            var blob = Blob.NewBlob(blobId, actual);
            _blobs.Add(blob);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // This also catches the length-mismatch IOException above, which then arrives as the
            // inner exception.
            throw new IOException("Failed to read data from stream.", ex);
        }
    }

    // read-only, has no side effects
    public IReadOnlyList<Blob> GetAllBlobs()
    {
        // Builds a new list, so later stores do not show up in it; the open blob is appended last.
        var allBlobs = _blobs.ToList();
        if (_currentBlob.Size > 0)
        {
            allBlobs.Add(_currentBlob);
        }
        return allBlobs.AsReadOnly();
    }

    public void ClearAllBlobs()
    {
        _blobs.Clear();
        _currentBlob = Blob.NewBlob();
    }

    public void WriteBlobsToDirectory(string directoryPath)
    {
        if (string.IsNullOrEmpty(directoryPath))
            throw new ArgumentException("Directory path cannot be null or empty.", nameof(directoryPath));
        if (!Directory.Exists(directoryPath))
        {
            Directory.CreateDirectory(directoryPath);
        }
        var allBlobs = GetAllBlobs();
        foreach (var blob in allBlobs)
        {
            var filePath = Path.Combine(directoryPath, $"{blob.Id}.bin");
            using var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
            using var binaryWriter = new BinaryWriter(fileStream);
            // Only the first Size bytes of Buffer are written, and FileMode.Create replaces an
            // existing file with the same id.
            binaryWriter.Write(blob.Buffer, 0, blob.Size);
        }
    }
}
