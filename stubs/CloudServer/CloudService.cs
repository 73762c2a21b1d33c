// Stand-in for the cloud services the add-ins call: answers the configuration, data-management, coordination, issues,
// documents and object storage calls on 127.0.0.1 from the data it holds, and stores what is PUT to its storage port.
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace CloudServer
{
    /// <summary>
    /// Answers every route from one local process, using the loaded data and in-memory stores. The
    /// services it imitates check each token and each storage request's signature, but here any
    /// Authorization header that starts with "Bearer " passes, and neither the storage port nor the
    /// /s3 path checks an AWS signature.
    /// </summary>
    public static class CloudService
    {
        /// <summary>
        /// A server on 127.0.0.1 at the port (0: any free one) and, when given, the path-style object storage on
        /// localhost at the storage port; start it with StartAsync.
        /// </summary>
        public static WebApplication Build(CloudData data, int port, int? storagePort = null)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.SetMinimumLevel(Microsoft.Extensions.Logging.LogLevel.Warning);
            builder.WebHost.UseUrls(storagePort == null ? new[] { $"http://127.0.0.1:{port}" } : new[] { $"http://127.0.0.1:{port}", $"http://localhost:{storagePort}" });
            var app = builder.Build();
            Map(app, data, storagePort);
            return app;
        }

        private static void Map(WebApplication app, CloudData data, int? storagePort)
        {
            // Every service call needs a bearer token; the signed upload URL carries its own key, the storage its own signature,
            // and the configuration is public.
            app.Use(async (context, next) =>
            {
                bool open = context.Request.Path.StartsWithSegments("/s3") || context.Request.Path == "/config.json" || context.Connection.LocalPort == storagePort;
                if (!open && !context.Request.Headers.Authorization.ToString().StartsWith("Bearer ", StringComparison.Ordinal))
                {
                    Console.WriteLine($"{context.Request.Method} {context.Request.Path} -> 401");
                    await WriteError(context, 401, "Unauthorized", "A bearer token is required.");
                    return;
                }
                await next();
                data.Requests.Enqueue(context.Request.Method + " " + context.Request.Path);
                Console.WriteLine($"{context.Request.Method} {context.Request.Path}{context.Request.QueryString} -> {context.Response.StatusCode}");
            });

            // The cloud configuration (config.json) is the data file's "config".
            app.MapGet("/config.json", (HttpContext c) =>
                data.Root["config"] is JsonObject config ? Results.Text(config.ToJsonString(), "application/json") : NotFound(c, "configuration"));

            // The object storage: each PUT object is stored by "bucket/key" (an aws-chunked body decoded) and answered with its ETag.
            if (storagePort != null)
                app.MapPut("/{bucket}/{**key}", async (HttpContext c, string bucket, string key) =>
                {
                    byte[] bytes = await ReadBody(c);
                    // S3 checks the signature carried in each aws-chunked chunk header. Dechunk
                    // reads only the size before ';' and copies the data, so chunk signatures go
                    // unchecked and a body with a wrong signature is still stored.
                    if (c.Request.Headers.ContentEncoding.ToString().Contains("aws-chunked"))
                        bytes = Dechunk(bytes);
                    data.Uploads[bucket + "/" + key] = bytes;
                    Console.WriteLine($"Stored {bucket}/{key} ({bytes.Length} bytes)");
                    c.Response.Headers.ETag = "\"" + ETag(bytes) + "\"";
                    return Results.Ok();
                }).RequireHost($"*:{storagePort}");

            app.MapGet("/project/v1/hubs/{hubId}", (HttpContext c, string hubId) =>
            {
                var hub = data.Find("hubs", hubId);
                return hub == null ? NotFound(c, "hub " + hubId) : JsonApi(new JsonObject
                {
                    ["data"] = new JsonObject { ["type"] = "hubs", ["id"] = hubId, ["attributes"] = new JsonObject { ["name"] = (string)hub["name"], ["region"] = (string)hub["region"] } }
                });
            });

            app.MapGet("/data/v1/projects/{projectId}/items/{itemId}", (HttpContext c, string projectId, string itemId) =>
            {
                var item = data.Find("items", itemId);
                if (item == null || Bare((string)item["projectId"]) != Bare(projectId))
                    return NotFound(c, "item " + itemId);
                var tip = item["versions"].AsArray().OfType<JsonObject>().OrderBy(v => (int)v["versionNumber"]).Last();
                var folder = data.Find("folders", (string)item["parentId"]);
                return JsonApi(new JsonObject
                {
                    ["data"] = new JsonObject
                    {
                        ["type"] = "items",
                        ["id"] = itemId,
                        ["attributes"] = new JsonObject { ["displayName"] = (string)item["displayName"], ["pathInProject"] = (string)folder?["path"] },
                        ["relationships"] = new JsonObject
                        {
                            ["tip"] = new JsonObject { ["data"] = new JsonObject { ["type"] = "versions", ["id"] = (string)tip["id"] } },
                            ["parent"] = new JsonObject { ["data"] = new JsonObject { ["type"] = "folders", ["id"] = (string)item["parentId"] } }
                        }
                    },
                    ["included"] = new JsonArray(new JsonObject { ["type"] = "versions", ["id"] = (string)tip["id"], ["attributes"] = new JsonObject { ["versionNumber"] = tip["versionNumber"].ToString() } })
                });
            });

            // The folder check command: answers, as data.isDeleted, the folders of the command that are not deleted.
            app.MapPost("/data/v1/projects/{projectId}/commands", async (HttpContext c, string projectId) =>
            {
                var command = (await JsonNode.ParseAsync(c.Request.Body))?["data"];
                var folders = command?["relationships"]?["resources"]?["data"]?.AsArray().Select(f => (string)f["id"]).ToList() ?? new List<string>();
                var kept = folders.Where(f => data.Find("folders", f) is { } folder && !(bool)folder["deleted"]);
                return JsonApi(new JsonObject
                {
                    ["data"] = new JsonObject
                    {
                        ["type"] = "commands",
                        ["id"] = Guid.NewGuid().ToString(),
                        ["attributes"] = new JsonObject { ["status"] = "committed", ["data"] = new JsonObject { ["isDeleted"] = string.Join(",", kept) } }
                    }
                });
            });

            app.MapPost("/bim360/coordinationapp/v1/projects/{projectId}/versions/viewables", async (HttpContext c, string projectId) =>
            {
                var request = await JsonNode.ParseAsync(c.Request.Body);
                var result = new JsonObject();
                foreach (var urn in request?["versionUrns"]?.AsArray().Select(u => (string)u) ?? Enumerable.Empty<string>())
                    result[urn] = data.Root["viewables"]?[urn] is JsonArray viewables ? new JsonObject { ["viewables"] = viewables.DeepClone() } : null;
                return Results.Json(new JsonObject { ["data"] = result });
            });

            app.MapGet("/bim360/coordinationapp/v1/projects/{projectId}/viewables/2d", (HttpContext c, string projectId, string versionUrn, string viewableId) =>
                data.Root["transforms2d"]?[viewableId] is JsonObject transforms
                    ? Results.Json(new JsonObject { ["data"] = transforms.DeepClone() })
                    : NotFound(c, "viewable " + viewableId));

            app.MapPost("/bim360/coordinationapp/v1/projects/{projectId}/issues/2d/positions", async (HttpContext c, string projectId) =>
            {
                var request = await JsonNode.ParseAsync(c.Request.Body);
                var found = new JsonArray();
                var errors = new JsonArray();
                foreach (var issue in request?["issues"]?.AsArray().OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                {
                    var id = (string)issue["issueId"];
                    if (data.Root["positions2d"]?[id] is JsonArray transform)
                        found.Add(new JsonObject { ["issueId"] = id, ["placementTransform"] = transform.DeepClone() });
                    else
                        errors.Add(new JsonObject { ["issueId"] = id, ["title"] = "Annotation Not Found", ["type"] = "NotFound", ["detail"] = "No 2D position for " + (string)issue["lineageUrn"] });
                }
                return Results.Json(new JsonObject { ["data"] = found, ["errors"] = errors });
            });

            // Issue creation stores what it was sent and answers it with the new id.
            app.MapPost("/construction/issues/v1/projects/{projectId}/issues", async (HttpContext c, string projectId) =>
            {
                var body = await JsonNode.ParseAsync(c.Request.Body);
                var attributes = body?["data"]?["attributes"] as JsonObject;
                if (attributes == null || string.IsNullOrWhiteSpace((string)attributes["title"]))
                    return Error(c, 422, "Unprocessable Entity", "An issue needs a title.");
                var id = Guid.NewGuid();
                var issue = new JsonObject { ["id"] = id, ["type"] = "issues", ["projectId"] = Bare(projectId), ["region"] = c.Request.Headers["x-ads-region"].ToString(), ["attributes"] = attributes.DeepClone() };
                data.Issues[id] = issue;
                Console.WriteLine($"Issue {id} created: \"{(string)attributes["title"]}\" pushpin {attributes["pushpinAttributes"]?.ToJsonString()}");
                return Results.Json(new JsonObject { ["data"] = issue.DeepClone() }, statusCode: 201);
            });

            app.MapMethods("/construction/issues/v1/projects/{projectId}/issues/{issueId:guid}", new[] { "PATCH" }, async (HttpContext c, string projectId, Guid issueId) =>
            {
                if (!data.Issues.TryGetValue(issueId, out var issue))
                    return NotFound(c, "issue " + issueId);
                var body = await JsonNode.ParseAsync(c.Request.Body) as JsonObject;
                foreach (var pair in body ?? new JsonObject())
                    issue["attributes"][pair.Key] = pair.Value?.DeepClone();
                return Results.Json(new JsonObject { ["data"] = issue.DeepClone() });
            });

            // The issues service pages its results and reports a pagination object. This list
            // ignores every query parameter and returns all of the project's stored issues under
            // "results" alone.
            app.MapGet("/construction/issues/v1/projects/{projectId}/issues", (string projectId) =>
                Results.Json(new JsonObject { ["results"] = new JsonArray(data.Issues.Values.Where(i => (string)i["projectId"] == Bare(projectId)).Select(i => (JsonNode)i.DeepClone()).ToArray()) }));

            app.MapPost("/dm/v2/projects/{projectId}/storage", async (HttpContext c, string projectId) =>
            {
                var body = await JsonNode.ParseAsync(c.Request.Body);
                var name = Path.GetFileName((string)body?["fileName"] ?? "");
                return name.Length == 0
                    ? Error(c, 400, "Bad Request", "A storage object needs a file name.")
                    : Results.Json(new JsonObject { ["urn"] = $"urn:adsk.objects:os.object:wip.dm.prod/{Guid.NewGuid():N}-{name}" }, statusCode: 201);
            });

            // The real call can return several part URLs (parts, firstPart) that point at S3 and
            // expire after minutesExpiration. This stub ignores the query and returns one URL on
            // this server that never expires. Each call replaces the object's key, so an earlier
            // URL for the same object then gets 403.
            app.MapGet("/oss/v2/buckets/{bucketKey}/objects/{objectKey}/signeds3upload", (HttpContext c, string bucketKey, string objectKey) =>
            {
                var key = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
                data.UploadKeys[bucketKey + "/" + objectKey] = key;
                var url = $"{c.Request.Scheme}://{c.Request.Host}/s3/{bucketKey}/{Uri.EscapeDataString(objectKey)}?uploadKey={key}";
                return Results.Json(new JsonObject { ["uploadKey"] = key, ["urls"] = new JsonArray(url) });
            });

            // The PUT sink behind the signed URLs.
            app.MapPut("/s3/{bucketKey}/{objectKey}", async (HttpContext c, string bucketKey, string objectKey, string uploadKey) =>
            {
                if (!data.UploadKeys.TryGetValue(bucketKey + "/" + objectKey, out var key) || key != uploadKey)
                    return Error(c, 403, "Forbidden", "The signature does not match.");
                byte[] bytes = await ReadBody(c);
                data.Uploads[bucketKey + "/" + objectKey] = bytes;
                c.Response.Headers.ETag = "\"" + ETag(bytes) + "\"";
                return Results.Ok();
            });

            app.MapPost("/oss/v2/buckets/{bucketKey}/objects/{objectKey}/signeds3upload", async (HttpContext c, string bucketKey, string objectKey) =>
            {
                var body = await JsonNode.ParseAsync(c.Request.Body);
                var name = bucketKey + "/" + objectKey;
                if (!data.UploadKeys.TryGetValue(name, out var key) || key != (string)body?["uploadKey"] || !data.Uploads.TryGetValue(name, out var bytes))
                    return Error(c, 400, "Bad Request", "No upload with that key.");
                var eTag = ETag(bytes);
                if ((long)body["size"] != bytes.Length || body["eTags"]?.AsArray().Select(e => (string)e).SingleOrDefault() != eTag)
                    return Error(c, 400, "Bad Request", "The size or ETag does not match the upload.");
                var stored = new JsonObject
                {
                    ["bucketKey"] = bucketKey, ["objectKey"] = objectKey, ["objectId"] = $"urn:adsk.objects:os.object:{name}", ["size"] = bytes.Length,
                    ["contentType"] = c.Request.Headers["x-ads-meta-Content-Type"].ToString(), ["cacheControl"] = c.Request.Headers["x-ads-meta-Cache-Control"].ToString()
                };
                data.Objects[name] = stored;
                return Results.Json(stored);
            });
        }

        private static async Task<byte[]> ReadBody(HttpContext c)
        {
            using var buffer = new MemoryStream();
            await c.Request.Body.CopyToAsync(buffer);
            return buffer.ToArray();
        }

        /// <summary>An object's ETag: the MD5 of its bytes, in lower-case hex.</summary>
        private static string ETag(byte[] bytes) => Convert.ToHexString(MD5.HashData(bytes)).ToLowerInvariant();

        /// <summary>"size[;ext]\r\ndata\r\n...0\r\n[trailers]" to the data.</summary>
        private static byte[] Dechunk(byte[] body)
        {
            var data = new MemoryStream();
            for (int at = 0; at < body.Length;)
            {
                int end = Array.IndexOf(body, (byte)'\r', at);
                int size = Convert.ToInt32(System.Text.Encoding.ASCII.GetString(body, at, end - at).Split(';')[0], 16);
                if (size == 0) break;
                data.Write(body, end + 2, size);
                at = end + 2 + size + 2;
            }
            return data.ToArray();
        }

        private static string Bare(string projectId) => projectId != null && projectId.StartsWith("b.", StringComparison.Ordinal) ? projectId.Substring(2) : projectId;

        private static IResult JsonApi(JsonObject document) => Results.Text(document.ToJsonString(), "application/vnd.api+json");

        private static IResult NotFound(HttpContext c, string what) => Error(c, 404, "Not Found", "No " + what + ".");

        private static IResult Error(HttpContext c, int status, string title, string detail) =>
            Results.Json(new JsonObject { ["errors"] = new JsonArray(new JsonObject { ["status"] = status.ToString(), ["title"] = title, ["detail"] = detail }) }, statusCode: status);

        private static Task WriteError(HttpContext c, int status, string title, string detail)
        {
            c.Response.StatusCode = status;
            return c.Response.WriteAsJsonAsync(new { errors = new[] { new { status = status.ToString(), title, detail } } });
        }
    }
}
