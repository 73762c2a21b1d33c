/*
 * Defines a disposable batch writer. Element inserts, updates and deletes and binary uploads are
 * queued against one job, then Close finishes it within a timeout, or Cancel stops it. Job id,
 * chunk count, total bytes and revision id are readable.
 */
using System;
using Autodesk.AECDM.DataTransmitter.Abstractions;

namespace Autodesk.AECDM.DataTransmitter.Writer
{
    public interface IDataTransmitterWriter : IDisposable
    {
        string JobId { get; }
        int ChunkSizeLimit { get; set; }
        int ChunkCount { get; }
        long TotalSize { get; }
        string RevisionId { get; }

        event EventHandler<TimeSpan> PollCompleted;
        event EventHandler<TimeSpan> WriteCompleted;

        void Cancel();
        void Close(TimeSpan timeout);
        void DeleteElementById(string id);
        void InsertElement(string id, string json);
        void UpdateElement(string id, string json);
        void WriteBinaries(IBlobSource blobSource);
    }
}
