using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Autodesk.Extensions.Collections;
using Autodesk.Revit.Issues.Management.Forge;
using Autodesk.Revit.Issues.Management.Forge.Entities;
using Microsoft.Extensions.Logging;

namespace Autodesk.Revit.Issues.Management.PushPins
{
    /// <summary>
    /// Provides position of 2D ACC issues requested on demand and caches the result for subsequent calls.
    /// </summary>
    /// <remarks>
    /// The caller is expected to call <see cref="EnsureAllPositionsAreRequested(Guid, IReadOnlyCollection{Acc2DIssueItem}, CancellationToken)"/>
    /// to trigger the load. After done, the caller may use <see cref="TryGetCachedPosition(Guid, out Acc2DIssuePosition)"/> to
    /// check the result.
    /// </remarks>
    public class PushPin2DAccPositionProvider : IPushPin2DAccPositionProvider
    {
        private const string AnnotationNotFoundError = "Annotation Not Found";

        private readonly IForgeClient _forgeClientProxy;
        private readonly ILogger<PushPin2DAccPositionProvider> _logger;

        private readonly ConcurrentDictionary<Guid, Position2DResult> _positionResults =
            new ConcurrentDictionary<Guid, Position2DResult>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PushPin2DAccPositionProvider"/> class.
        /// </summary>
        /// <param name="forgeClientProxy">The interface with ACC APIs.</param>
        /// <param name="logger">To log details about the APIs called.</param>
        public PushPin2DAccPositionProvider(IForgeClient forgeClientProxy, ILogger<PushPin2DAccPositionProvider> logger)
        {
            _forgeClientProxy = forgeClientProxy;
            _logger = logger;
        }

        /// <inheritdoc />
        public bool TryGetCachedPosition(Guid issueId, out Acc2DIssuePosition position)
        {
            // Cached errors and issues that were never requested both report false, so a caller
            // cannot tell them apart from this method alone.
            if (_positionResults.TryGetValue(issueId, out Position2DResult result)
                && result.Status == PositionRetrievalStatus.Success)
            {
                position = result.Position;
                return true;
            }

            position = null;
            return false;
        }

        /// <inheritdoc />
        public async Task EnsureAllPositionsAreRequested(
            Guid projectId,
            IReadOnlyCollection<Acc2DIssueItem> requiredIssues,
            CancellationToken cancellationToken = default)
        {
            int chunkSize = 100;
            // Splits the issues into batches of at most 100 and requests every batch at once; for
            // example 250 issues give ceil(250 / 100) = 3 requests of 100, 100 and 50. An empty
            // collection gives zero batches, so nothing is requested.
            int chunksCount = (int)Math.Ceiling((double)requiredIssues.Count / chunkSize);

            var tasks = Enumerable.Range(0, chunksCount)
                .Select(x => requiredIssues.Skip(chunkSize * x).Take(chunkSize).ToArray())
                .Select(issues => _forgeClientProxy.GetAcc2DIssuesPositions(projectId, issues.ToList(), cancellationToken))
                .ToArray();

            try
            {
                // If any batch throws, the catch below logs it and nothing from this call is
                // cached, including batches that succeeded.
                var positionResults = (await Task.WhenAll(tasks).ConfigureAwait(false)).ToList();

                var issuesPositions = positionResults
                    .SelectMany(r => r.Results);
                foreach (var result in issuesPositions)
                {
                    var positionResult = new Position2DResult
                    {
                        Position = result,
                        Status = PositionRetrievalStatus.Success
                    };
                    // A fresh success always replaces whatever was cached for the issue, including
                    // an earlier error.
                    _positionResults.AddOrUpdate(result.IssueId, positionResult, (key, existingVal) => positionResult);
                }

                var issuesWithErrors = positionResults
                    .SelectMany(r => r.Errors);

                foreach (var issueError in issuesWithErrors)
                {
                    // Only "Annotation Not Found" errors, compared without regard to case, get
                    // extra telemetry; other error codes are cached without logging.
                    TrackErrorIfAnnotationNotFound(issueError);
                    var positionResult = new Position2DResult
                    {
                        Error = issueError,
                        Status = PositionRetrievalStatus.Error
                    };
                    // An error never overwrites a cached success, so a position that was resolved
                    // once stays usable even if a later batch reports an error for the same issue.
                    _positionResults.AddOrUpdate(issueError.IssueId, positionResult, (key, existingVal) => existingVal.Status != PositionRetrievalStatus.Success ? positionResult : existingVal);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Failed to request 2D positions of ACC issues for project id '{projectId}'.");
            }

            void TrackErrorIfAnnotationNotFound(Acc2DIssuePositionError result)
            {
                // The service's error title carries the code; the telemetry library that recorded the
                // view and model of the error is not part of this build, so the error is logged.
                if (string.Equals(result.Title, AnnotationNotFoundError, StringComparison.OrdinalIgnoreCase))
                {
                    _logger.LogError("PushPinJumpAcc2DError: issue {IssueId} ({ErrorType}): {Detail}, ViewType View", result.IssueId, result.Type, result.Detail);
                }
            }
        }

        private sealed class Position2DResult
        {
            public PositionRetrievalStatus Status { get; set; }

            public Acc2DIssuePosition Position { get; set; }

            public Acc2DIssuePositionError Error { get; set; }
        }

        /// <summary>
        /// Nothing shown here ever stores InProgress; entries are written only as Success or Error.
        /// </summary>
        private enum PositionRetrievalStatus
        {
            InProgress,
            Success,
            Error
        }
    }
}
