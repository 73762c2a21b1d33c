// Stands in for the vendor HTTP framework's reflection REST client implementation (Autodesk.Http.Reflection).
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http.Pipeline;

namespace Autodesk.Http.Reflection
{
    /// <summary>
    /// Finds the Http*Attribute on the client method that called SendAsync (walking up through
    /// async state machines and lambdas), fills its templates from the request and sends it
    /// through the pipeline. A failed status is returned in the response, not thrown.
    /// </summary>
    public class ReflectedRestClient : IReflectedRestClient
    {
        private static readonly Regex Placeholder = new Regex(@"\{([^}]+)\}");

        private readonly IRestClientPipeline _pipeline;
        private readonly Func<ReflectedJsonRequestMarshaller> _requestMarshaller;
        private readonly Func<ReflectedJsonResponseMarshaller> _responseMarshaller;

        public ReflectedRestClient(IRestClientPipeline pipeline, Func<ReflectedJsonRequestMarshaller> requestMarshaller, Func<ReflectedJsonResponseMarshaller> responseMarshaller)
        {
            _pipeline = pipeline;
            _requestMarshaller = requestMarshaller;
            _responseMarshaller = responseMarshaller;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<T> SendAsync<T>(RestRequest request, CancellationToken token, [CallerMemberName] string caller = null) where T : RestResponse, new()
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));
            var route = FindRoute(new StackTrace()) ?? FindRoute(caller, request.GetType(), typeof(Task<T>));
            var message = new HttpRequestMessage(route.Method, BuildUri(route, request));
            bool withBody = route.Method == HttpMethod.Post || route.Method == HttpMethod.Put;
            _requestMarshaller().Marshal(request, message, withBody);

            var context = await _pipeline.SendAsync(message, token).ConfigureAwait(false);
            return await _responseMarshaller().Unmarshal<T>(context.ResponseContext.HttpResponse, token).ConfigureAwait(false);
        }

        public void Dispose() => _pipeline.Dispose();

        private static HttpMethodAttribute FindRoute(StackTrace stack)
        {
            foreach (var frame in stack.GetFrames())
            {
                var method = frame.GetMethod();
                if (method == null)
                    continue;
                var route = method.GetCustomAttribute<HttpMethodAttribute>(true) ?? StateMachineOwner(method)?.GetCustomAttribute<HttpMethodAttribute>(true);
                if (route != null)
                    return route;
            }
            return null;
        }

        /// <summary>A method of that name, taking the request and answering Task&lt;T&gt;, with a route.</summary>
        private static HttpMethodAttribute FindRoute(string caller, Type requestType, Type returnType)
        {
            var route = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == typeof(HttpMethodAttribute).Assembly.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                .Where(m => m.Name == caller && m.ReturnType == returnType && m.GetParameters().FirstOrDefault()?.ParameterType.IsAssignableFrom(requestType) == true)
                .Select(m => m.GetCustomAttribute<HttpMethodAttribute>(true))
                .FirstOrDefault(a => a != null);
            return route ?? throw new InvalidOperationException("No calling method carries an Http*Attribute naming the route.");
        }

        private static MethodInfo StateMachineOwner(MethodBase method)
        {
            var machine = method.DeclaringType;
            if (method.Name != "MoveNext" || machine?.DeclaringType == null)
                return null;
            return machine.DeclaringType.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
                .FirstOrDefault(m => m.GetCustomAttribute<StateMachineAttribute>()?.StateMachineType == machine);
        }

        private static string BuildUri(HttpMethodAttribute route, RestRequest request)
        {
            var format = route.UriFormatProvider == null
                ? new ReflectedUriFormatProvider()
                : (IReflectedUriFormatProvider)Activator.CreateInstance(route.UriFormatProvider);
            var uri = new StringBuilder(Placeholder.Replace(route.PathTemplate ?? string.Empty,
                m => format.FormatPathVariable(ValueOf(request, m.Groups[1].Value))).TrimStart('/'));

            char separator = '?';
            foreach (var item in (route.QueryTemplate ?? string.Empty).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var match = Placeholder.Match(item);
                var values = match.Success
                    ? format.FormatQueryVariable(ValueOf(request, match.Groups[1].Value)).Select(v => item.Replace(match.Value, v))
                    : new[] { item };
                foreach (var value in values)
                {
                    uri.Append(separator).Append(value);
                    separator = '&';
                }
            }
            return uri.ToString();
        }

        private static object ValueOf(RestRequest request, string name)
        {
            var property = request.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance)
                ?? throw new InvalidOperationException($"The request {request.GetType().Name} has no property {name} for the route.");
            return property.GetValue(request);
        }
    }
}
