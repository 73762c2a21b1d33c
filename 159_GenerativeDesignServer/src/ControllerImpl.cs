/*
 * Maps HTTP endpoints for studies, results, health, shutdown and deletion onto an injected
 * RefineryState. Each action except Shutdown first opens a timed log scope. It then awaits either
 * a call on the state or a query run through UseDbContext, and pattern-matches the outcome into a
 * success value or an ErrorResponseAction. A null outcome means the id is unknown and becomes a
 * 404. A non-null outcome in the wrong state becomes 429 or 403. ErrorResponseAction sets the
 * status code and writes its ErrorResponse body as JSON.
 */
using GenerativeDesignServer.Util;
using GenerativeDesignServer.Storage;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace GenerativeDesignServer
{
    /// <summary>
    /// Keeps no per-request state of its own; every action works only through the two readonly
    /// fields set in the constructor.
    /// </summary>
    public class ControllerImpl : ControllerBase
    {
        public ControllerImpl(RefineryState schedulerService, ILogger<ControllerImpl> logger)
        {
            _refinery = schedulerService;
            // The scope wraps the injected logger once per controller instance and is reused by
            // every timed action below.
            _scope = new LogScope(logger);
        }

        [ProducesResponseType(typeof(SubmittedStudy), 200)]
        [ProducesResponseType(typeof(ErrorResponse), 404)]
        public override async Task<ActionResult<SubmittedStudy>> GetStudyById(Guid study_id)
        {
            // The using declaration disposes the timer when the method returns, which is after the
            // awaited call finishes, so the span covers the lookup.
            using var _ = _scope.Time(nameof(GetStudyById));
            // A null status means the id is unknown and becomes a 404. Otherwise the
            // SubmittedStudy converts implicitly to a 200 result.
            return await _refinery.TryGetStatus(study_id) is not { } result
                ? ErrorResponseAction.TaskNotFound(study_id)
                : result;
        }

        [ProducesResponseType(typeof(SubmittedStudy), 200)]
        [ProducesResponseType(typeof(ErrorResponse), 404)]
        public override async Task<ActionResult<BaseStudy>> GetStudyDefinitionById(Guid study_id)
        {
            using var _ = _scope.Time(nameof(GetStudyDefinitionById));
            // Both a missing task and a task whose batch type cannot be read return the same 404
            // message, so callers cannot tell the two apart.
            return await _refinery.UseDbContext((db) => db.TryGetTask(study_id)) switch {
                { } task when task.TryGetBatchType(out var type) => type,
                _ => ErrorResponseAction.TaskNotFound(study_id)
            };
        }

        [ProducesResponseType(typeof(SubmittedStudy), 200)]
        [ProducesResponseType(typeof(ErrorResponse), 500)]
        public override Task<ActionResult<ICollection<SubmittedStudy>>> GetStudies()
        {
            using var _ = _scope.Time(nameof(GetStudies));
            // The state's task is returned as is, with no translation of its result.
            return _refinery.GetStudies();
        }

        [ProducesResponseType(typeof(SubmittedStudy), 200)]
        [ProducesResponseType(typeof(ErrorResponse), 404)]
        public override async Task<ActionResult<SubmittedStudy>> PauseStudyById(Guid study_id)
        {
            using var _ = _scope.Time(nameof(PauseStudyById));
            // Arms are tried in order. Only a study whose returned status is Paused succeeds, and
            // null means unknown. Any other status falls to the discard arm: a study still
            // reported as Running after the call yields 429 "Task busy".
            return await _refinery.PauseTask(study_id) switch {
                { } result when result.Status == SubmittedStudyStatus.Paused => result,
                null => ErrorResponseAction.TaskNotFound(study_id),
                _ => ErrorResponseAction.Busy("Task busy", $"Can't pause task {study_id}")
            };
        }

        [ProducesResponseType(typeof(SubmittedStudy), 200)]
        [ProducesResponseType(typeof(ErrorResponse), 404)]
        [ProducesResponseType(typeof(ErrorResponse), 429)]
        public override async Task<ActionResult<SubmittedStudy>> ResumeStudyById(Guid study_id)
        {
            using var _ = _scope.Time(nameof(ResumeStudyById));
            // A successful resume reports the study as Queued. The not-null arm catches every
            // other returned status as busy (429), and only null reaches the 404 arm.
            return await _refinery.ResumeTask(study_id) switch {
                { } result when result.Status == SubmittedStudyStatus.Queued => result,
                not null => ErrorResponseAction.Busy("Task busy", $"Task {study_id} cannot be resumed at this time"),
                _ => ErrorResponseAction.TaskNotFound(study_id),
            };
        }

        [ProducesResponseType(typeof(SubmittedStudy), 200)]
        [ProducesResponseType(typeof(ErrorResponse), 400)]
        public override async Task<ActionResult<SubmittedStudy>> RunStudy(BaseStudy body)
        {
            using var _ = _scope.Time(nameof(RunStudy));
            // A body the JSON input formatter could not read (bad JSON, unknown method, missing
            // required fields) arrives as null and is refused like a rejected one.
            if (body?.Target is null)
                return ErrorResponseAction.BadRequest("Bad request", "Batch type body is invalid");
            // Whatever the client sent in ForceReopen is overwritten with false before the study
            // is enqueued.
            body.Target.ForceReopen = false;
            // A null from EnqueueTask means the state refused the study. It gets the same 400
            // message as an unreadable body.
            return await _refinery.EnqueueTask(body) switch {
                { } result => result,
                _ => ErrorResponseAction.BadRequest("Bad request", "Batch type body is invalid")
            };
        }

        [ProducesResponseType(typeof(SubmittedStudy), 200, "application/json")]
        [ProducesResponseType(typeof(ErrorResponse), 404)]
        public override async Task<ActionResult<SubmittedStudyWithResult>> StudyResultById(Guid study_id, bool? all)
        {
            using var _ = _scope.Time(nameof(StudyResultById));
            // An absent all query value is treated as false.
            return await _refinery.TryGetStatusWithResult(study_id, all ?? false) is not { } result
                ? ErrorResponseAction.TaskNotFound(study_id)
                : result;
        }

        [ProducesResponseType(typeof(IActionResult), 200, "image/png")]
        [ProducesResponseType(typeof(ErrorResponse), 404)]
        public override async Task<IActionResult> ResultImageById(Guid result_id)
        {
            using var _ = _scope.Time(nameof(ResultImageById));
            // There are three outcomes. Null means no such result (404 "Can't find a result"). An
            // empty array means the result exists without an image (404 "has no image"). Any other
            // bytes are streamed back with content type image/png.
            return await _refinery.UseDbContext(db => db.TryGetImageBytes(result_id)) switch {
                null => ErrorResponseAction.ResultNotFound(result_id),
                { Length: 0 } => ErrorResponseAction.NotFound($"result {result_id} has no image"),
                var data => File(data, "image/png"),
            };
        }

        [ProducesResponseType(typeof(GraphResultGeometry), 200, "application/json")]
        [ProducesResponseType(typeof(ErrorResponse), 404)]
        public override async Task<ActionResult<GraphResultGeometry>> ResultGeometryById(Guid result_id)
        {
            using var _ = _scope.Time(nameof(ResultGeometryById));
            // The same three-way split applies here, using the collection's Count: null is an
            // unknown result, zero items is a result without geometry, and anything else is
            // wrapped with the requested id.
            return await _refinery.UseDbContext(db => db.TryGetGeometry(result_id)) switch {
                null => ErrorResponseAction.ResultNotFound(result_id),
                { Count: 0 } => ErrorResponseAction.NotFound($"result {result_id} has no geometry"),
                var geom => new GraphResultGeometry { Id = result_id, Geometry = geom },
            };
        }

        [ProducesResponseType(typeof(HealthStatus), 200, "application/json")]
        [ProducesResponseType(typeof(ErrorResponse), 500)]
        public override async Task<ActionResult<HealthStatus>> Health()
        {
            using var _ = _scope.Time(nameof(Health));
            // A null count becomes a 500 response. A count of zero is still a healthy 200 reply
            // with RunningStudies set to 0.
            return await _refinery.GetRunningTasksCount() switch {
                { } count => new HealthStatus { RunningStudies = count },
                _ => ErrorResponseAction.InternalError("could not get health information"),
            };
        }

        [ProducesResponseType(typeof(IActionResult), 200)]
        [ProducesResponseType(typeof(ErrorResponse), 400)]
        public override Task<IActionResult> Shutdown([FromQuery] bool? immediate_stop = false)
        {
            // This action is not timed and does no awaiting; the synchronous answer is wrapped in
            // a completed task. A false return from Shutdown gives 400. A null immediate_stop is
            // passed on as false.
            return Task.FromResult<IActionResult>(!_refinery.Shutdown(immediate_stop ?? false)
                ? ErrorResponseAction.BadRequest("Shutdown disabled", "Restart service with shutdown enabled.")
                : Ok());
        }

        [ProducesResponseType(typeof(IActionResult), 200)]
        [ProducesResponseType(typeof(ErrorResponse), 403)]
        [ProducesResponseType(typeof(ErrorResponse), 404)]
        public override async Task<IActionResult> DeleteStudyById(Guid study_id)
        {
            using var _ = _scope.Time(nameof(DeleteStudyById));
            // The bool? outcome is three-valued: true gives 200, false gives 403, and null gives
            // 404.
            return await _refinery.DeleteTask(study_id) switch {
                true => Ok(),
                false => ErrorResponseAction.Unavailable("Task can't be deleted right now"),
                _ => ErrorResponseAction.TaskNotFound(study_id),
            };
        }

        /// <summary>
        /// Carries a status code plus an ErrorResponse body. The status is exposed through
        /// IStatusCodeActionResult so MVC can read the code without running the result.
        /// </summary>
        private class ErrorResponseAction : ActionResult, IClientErrorActionResult, IStatusCodeActionResult
        {
            public ErrorResponse Response { get; }

            public int Status { get; }

            /// <summary>
            /// Returns the same value as Status, to satisfy the interface's nullable property.
            /// </summary>
            public int? StatusCode => Status;

            public ErrorResponseAction([ActionResultStatusCode] int statusCode, ErrorResponse response)
            {
                this.Status = statusCode;
                this.Response = response;
            }

            /// <summary>
            /// Sets the <see cref="HttpResponse.StatusCode"/> to <see cref="StatusCode"/>
            /// and writes the error response as JSON to the body.
            /// </summary>
            /// <inheritdoc />
            public override async Task ExecuteResultAsync(ActionContext context)
            {
                ArgumentNullException.ThrowIfNull(context);

                var response = context.HttpContext.Response;
                // The status must be set before the first body write, because writing starts the
                // response and sends the headers.
                response.StatusCode = this.Status;

                // The body is serialized with Newtonsoft's default settings and encoded as UTF-8
                // bytes.
                string json = JsonConvert.SerializeObject(Response);
                byte[] bytes = Encoding.UTF8.GetBytes(json);
                await response.Body.WriteAsync(bytes, 0, bytes.Length);

                // Flushing pushes the written JSON to the client immediately.
                await response.Body.FlushAsync();
            }

            [System.Diagnostics.CodeAnalysis.SuppressMessage("Major Bug", "S2583:Conditionally executed code should be reachable", Justification = "ArgumentException.ThrowIfNullOrEmpty only throws if the check fails, doesn't mean it's always reachable")]
            private static ErrorResponse Error(string title, string detail, ErrorCode code)
            {
                // Every factory below goes through this method, so each needs a non-empty title
                // and detail. For example, NotFound("") throws ArgumentException instead of
                // producing a 404.
                ArgumentException.ThrowIfNullOrEmpty(title);
                ArgumentException.ThrowIfNullOrEmpty(detail);

                return new ErrorResponse { Title = title, Detail = detail, Type = code };
            }

            /// <summary>
            /// Busy and CloseHost share status 429 and differ only in the error code.
            /// </summary>
            public static ControllerImpl.ErrorResponseAction Busy(string title, string detail)
            {
                return new(429, Error(title, detail, ErrorCode.BUSY));
            }

            public static ControllerImpl.ErrorResponseAction CloseHost(string title, string detail)
            {
                return new(429, Error(title, detail, ErrorCode.CLOSE_HOST));
            }

            /// <summary>
            /// Returns 400 with the NULL_DOCUMENT code.
            /// </summary>
            public static ControllerImpl.ErrorResponseAction NullDocument(string title, string detail)
            {
                return new(400, Error(title, detail, ErrorCode.NULL_DOCUMENT));
            }

            public static ControllerImpl.ErrorResponseAction BadRequest(string title, string detail)
            {
                return new(400, Error(title, detail, ErrorCode.REVIEW_INPUTS));
            }

            /// <summary>
            /// Returns 403 with the fixed title "Currently unavailable"; the argument becomes the
            /// detail.
            /// </summary>
            public static ControllerImpl.ErrorResponseAction Unavailable(string error)
            {
                return new(403, Error("Currently unavailable", error, ErrorCode.REVIEW_INPUTS));
            }

            /// <summary>
            /// Returns 404 with the fixed title "Not found" and the REVIEW_INPUTS code. The two
            /// helpers below only supply the detail text.
            /// </summary>
            public static ControllerImpl.ErrorResponseAction NotFound(string error)
            {
                return new(404, Error("Not found", error, ErrorCode.REVIEW_INPUTS));
            }

            public static ControllerImpl.ErrorResponseAction TaskNotFound(Guid taskId)
            {
                return NotFound($"Can't find task with id {taskId}");
            }
            public static ControllerImpl.ErrorResponseAction ResultNotFound(Guid resultId)
            {
                return NotFound($"Can't find a result with id {resultId}");
            }

            /// <summary>
            /// SaveFailed, Unsaved and Untrusted all return 500 and differ only in the error code.
            /// </summary>
            public static ControllerImpl.ErrorResponseAction SaveFailed(string title, string detail)
            {
                return new(500, Error(title, detail, ErrorCode.SAVE_FAILED));
            }

            public static ControllerImpl.ErrorResponseAction Unsaved(string title, string detail)
            {
                return new(500, Error(title, detail, ErrorCode.UNSAVED));
            }

            public static ControllerImpl.ErrorResponseAction Untrusted(string title, string detail)
            {
                return new(500, Error(title, detail, ErrorCode.UNTRUSTED));
            }

            public static ControllerImpl.ErrorResponseAction InternalError(string error)
            {
                // This uses the NULL_DOCUMENT code, the same code as NullDocument, but with status
                // 500. Telling the two apart therefore needs the HTTP status.
                return new(500, Error("Internal server error", error, ErrorCode.NULL_DOCUMENT));
            }
        }

        /// <summary>
        /// Shared scheduler and storage state, injected through the constructor under the parameter
        /// name schedulerService.
        /// </summary>
        private readonly RefineryState _refinery;
        private readonly LogScope _scope;
    }
}
