/*
 * Tests the global exception handler middlewares inside a real web app on a loopback port.
 * FilesController binds its route id as a Urn through UrnModelBinderProvider, so a malformed URN
 * raises the exception the middleware turns into a 400. HeaderWriter is the synchronous writer and
 * only marks the response with an x-error header. JsonWriter is the asynchronous writer and writes
 * a JSON body naming the kind and the message. Start registers services and pipeline hooks, maps
 * the controllers, starts the app and returns a client bound to the address it actually got.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Autodesk.AspNetCore.Exceptions;
using Autodesk.AspNetCore.Middleware;
using Autodesk.AspNetCore.ModelBinders;
using Autodesk.Extensions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Xunit;

#pragma warning disable CS0618 // the synchronous middleware is obsolete, and tested here
namespace AspNetCoreHelpers.Tests
{
    [ApiController]
    public class FilesController : ControllerBase
    {
        /// <summary>
        /// For example "urn:adsk.wipprod:fs.file:vf.abc" returns "adsk.wipprod|fs.file:vf.abc", so
        /// the specific string keeps the colons that follow it.
        /// </summary>
        [HttpGet("files/{id}")]
        public string Get([FromRoute] Urn id) => id.NamespaceId + "|" + id.SpecificString;
    }

    public class HeaderWriter : IExceptionResponseWriter
    {
        public void WriteRestException(RestApiException exception, IResponseData responseData) => responseData.AddHeader("x-error", "rest");

        public void WriteUnhandledException(Exception exception, IResponseData responseData) => responseData.AddHeader("x-error", "unhandled");
    }

    public class JsonWriter : IAsyncExceptionResponseWriter
    {
        public Task WriteRestExceptionAsync(RestApiException exception, IResponseData responseData) => Write("rest", exception, responseData);

        public Task WriteUnhandledExceptionAsync(Exception exception, IResponseData responseData) => Write("unhandled", exception, responseData);

        static Task Write(string kind, Exception exception, IResponseData responseData)
        {
            responseData.ContentType = "application/json";
            // The body has the form {"kind":...,"message":...}, and the test compares it as an
            // exact string.
            var bytes = Encoding.UTF8.GetBytes($"{{\"kind\":\"{kind}\",\"message\":\"{exception.Message}\"}}");
            return responseData.ResponseBody.WriteAsync(bytes, 0, bytes.Length);
        }
    }

    public class ExceptionHandlerMiddlewareTests
    {
        static async Task<(WebApplication App, HttpClient Client)> Start(Action<IServiceCollection> services, Action<WebApplication> pipeline)
        {
            var builder = WebApplication.CreateSlimBuilder();
            // Port 0 lets the operating system choose a port. app.Urls reports the real address
            // after StartAsync.
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            builder.Logging.ClearProviders();
            // Inserting at index 0 puts the Urn binder ahead of the default providers, so it
            // handles Urn parameters.
            builder.Services.AddControllers(o => o.ModelBinderProviders.Insert(0, new UrnModelBinderProvider()))
                .AddApplicationPart(typeof(FilesController).Assembly);
            services(builder.Services);
            var app = builder.Build();
            // The hooks run before MapControllers, so the tested middleware is in place before any
            // controller endpoint runs.
            pipeline(app);
            app.MapControllers();
            await app.StartAsync();
            // The trailing slash makes relative paths such as "files/..." resolve under the base
            // address.
            return (app, new HttpClient { BaseAddress = new Uri(app.Urls.First() + "/") });
        }

        [Fact]
        public async Task AnUnparsableUrnBecomesA400WithItsReasonThroughTheSynchronousMiddleware()
        {
            var (app, client) = await Start(s => s.SetExceptionResponseWriter<HeaderWriter>(), a => a.UseMiddleware<GlobalExceptionHandlerMiddleware>());
            await using (app)
            {
                var good = await client.GetStringAsync("files/urn:adsk.wipprod:fs.file:vf.abc");
                var bad = await client.GetAsync("files/not-a-urn");

                Assert.Equal("adsk.wipprod|fs.file:vf.abc", good);
                Assert.Equal(HttpStatusCode.BadRequest, bad.StatusCode);
                // The binder's parse failure becomes a 400 whose reason phrase carries the bad
                // value. The writer's REST path marks it "rest".
                Assert.Equal("'not-a-urn' is an invalid Urn", bad.ReasonPhrase);
                Assert.Equal("rest", string.Join(",", bad.Headers.GetValues("x-error")));
            }
        }

        [Fact]
        public async Task AnUnhandledExceptionBecomesA500WrittenByTheAsyncWriter()
        {
            var (app, client) = await Start(s => s.SetAsyncExceptionResponseWriter<JsonWriter>(), a =>
            {
                a.UseMiddleware<GlobalAsyncExceptionHandlerMiddleware>();
                // This middleware throws on every request, so the request never reaches a
                // controller.
                a.Use(next => context => throw new InvalidOperationException("disk full"));
            });
            await using (app)
            {
                var response = await client.GetAsync("anything");

                Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
                // The reason phrase stays generic; "disk full" reaches the client only through the
                // async writer's body.
                Assert.Equal("Internal Server Error", response.ReasonPhrase);
                Assert.Equal("{\"kind\":\"unhandled\",\"message\":\"disk full\"}", await response.Content.ReadAsStringAsync());
            }
        }

        [Fact]
        public async Task AnUnhandledExceptionBecomesA500WithAGenericReasonThroughTheSynchronousMiddleware()
        {
            var (app, client) = await Start(s => s.SetExceptionResponseWriter<HeaderWriter>(), a =>
            {
                a.UseMiddleware<GlobalExceptionHandlerMiddleware>();
                a.Use(next => context => throw new InvalidOperationException("disk full"));
            });
            await using (app)
            {
                var response = await client.GetAsync("anything");

                Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
                Assert.Equal("Internal Server Error", response.ReasonPhrase);
                // The synchronous middleware sends the unhandled exception to the writer's
                // unhandled path, which adds the header value "unhandled".
                Assert.Equal("unhandled", string.Join(",", response.Headers.GetValues("x-error")));
            }
        }
    }
}
