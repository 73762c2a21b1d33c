using System;
using System.Collections.Generic;

namespace LightboxCoreImpl.UnitOfWork
{
    /// <summary>
    /// Collects the changes made to one project's repositories while it is open. Commit hands them
    /// to the commit helper; disposing without Commit reverts them in memory. Units of work of one
    /// project nest: the innermost collects.
    /// </summary>
    public class UnitOfWork : IDisposable
    {
        private static readonly Dictionary<string, Stack<UnitOfWork>> _open = new Dictionary<string, Stack<UnitOfWork>>();

        private readonly IChangesCommitHelper _commitHelper;
        private bool _committed;
        private bool _disposed;

        public string ProjectId { get; }
        public ChangeSet Changes { get; }

        /// <summary>A unit of work whose commit keeps the changes in memory only.</summary>
        public UnitOfWork(string projectId) : this(projectId, null)
        {
        }

        public UnitOfWork(string projectId, IChangesCommitHelper commitHelper)
        {
            ProjectId = projectId ?? string.Empty;
            _commitHelper = commitHelper;
            Changes = new ChangeSet(ProjectId);
            lock (_open)
            {
                if (!_open.TryGetValue(ProjectId, out var stack))
                    _open[ProjectId] = stack = new Stack<UnitOfWork>();
                stack.Push(this);
            }
        }

        public void Commit()
        {
            if (_committed || _disposed)
                return;
            _committed = true;
            if (Changes.Any())
                _commitHelper?.CommitChanges(ProjectId, Changes);
        }

        /// <summary>Reverts the changes in memory now; the unit of work commits nothing afterwards.</summary>
        public void Cancel()
        {
            if (_committed || _disposed)
                return;
            Changes.UndoChanges();
            _committed = true;
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            lock (_open)
            {
                if (_open.TryGetValue(ProjectId, out var stack) && stack.Count > 0 && stack.Peek() == this)
                    stack.Pop();
            }
            if (!_committed)
                Changes.UndoChanges();
        }

        /// <summary>The change set the project's repositories record into, null when no unit of work is open.</summary>
        internal static ChangeSet Current(string projectId)
        {
            lock (_open)
            {
                return projectId != null && _open.TryGetValue(projectId, out var stack) && stack.Count > 0 ? stack.Peek().Changes : null;
            }
        }
    }
}
