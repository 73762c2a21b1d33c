using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.DataTransmitter.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.AECDM;

/// <summary>
/// Thread-safe wrapper around a BinaryDataStore.
/// </summary>
public sealed class ConcurrentBinaryDataStore : IBinaryDataStore, IBlobSource, IDisposable
{
    /// <summary>
    /// Sync calls and StoreStreamAsBlobAsync all take _asyncLock, so the two kinds of call
    /// exclude each other while sharing the inner store's blob list.
    /// </summary>
    private readonly BinaryDataStore _innerStore;
    private readonly object _lock = new object(); // not taken by the methods of binary data store
    private readonly SemaphoreSlim _asyncLock = new SemaphoreSlim(1, 1); // the lock for all methods of binary data store

    /// <summary>
    /// Initializes a new instance of the ConcurrentBinaryDataStore that wraps the specified BinaryDataStore instance.
    /// </summary>
    /// <remarks>Use this constructor to create a thread-safe wrapper around an existing BinaryDataStore. The
    /// caller retains responsibility for managing the lifetime of the inner store.</remarks>
    /// <param name="innerStore">The BinaryDataStore instance to be wrapped and accessed in a thread-safe manner. Cannot be null.</param>
    /// <exception cref="ArgumentNullException">Thrown if innerStore is null.</exception>
    public ConcurrentBinaryDataStore(BinaryDataStore innerStore)
    {
        // The wrapper does not dispose the inner store.
        _innerStore = innerStore ?? throw new ArgumentNullException(nameof(innerStore));
    }

    public ConcurrentBinaryDataStore() : this(new BinaryDataStore()) { }

    public int GetBlobCount()
    {
        using (AcquireSync())
        {
            return _innerStore.GetBlobCount();
        }
    }

    /// <summary>
    /// Settings are read and changed without the lock.
    /// </summary>
    public BinaryStorageSettings Settings => _innerStore.Settings;

    public BinaryReference StoreBytes(IReadOnlyList<byte> data, string alternateHash)
    {
        using (AcquireSync())
        {
            return _innerStore.StoreBytes(data, alternateHash);
        }
    }

    public async Task StoreStreamAsBlobAsync(Guid blobId, Stream dataStream, int streamLength, CancellationToken cancellationToken = default)
    {
        // a SemaphoreSlim is used here because a lock cannot be held across await
        await _asyncLock.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            await _innerStore.StoreStreamAsBlobAsync(blobId, dataStream, streamLength, cancellationToken).ConfigureAwait(false);
        }
        finally
        {
            _asyncLock.Release();
        }
    }

    public IReadOnlyList<Blob> GetAllBlobs()
    {
        using (AcquireSync())
        {
            // The inner store returns a copied list, so it can be used after the lock is released.
            return _innerStore.GetAllBlobs();
        }
    }

    public void ClearAllBlobs()
    {
        using (AcquireSync())
        {
            _innerStore.ClearAllBlobs();
        }
    }

    public void WriteBlobsToDirectory(string directoryPath)
    {
        using (AcquireSync())
        {
            _innerStore.WriteBlobsToDirectory(directoryPath);
        }
    }

    public void Dispose()
    {
        // Only the semaphore is released here; the inner store belongs to the caller.
        _asyncLock?.Dispose();
    }

    private IDisposable AcquireSync()
    {
        _asyncLock.Wait();
        return new Releaser(_asyncLock);
    }

    private sealed class Releaser : IDisposable
    {
        private readonly SemaphoreSlim _semaphore;
        public Releaser(SemaphoreSlim semaphore) { _semaphore = semaphore; }
        public void Dispose() => _semaphore.Release();
    }
}
