// Stands in for the vendor HTTP framework's reflection-client JSON request writer (Autodesk.Http.Reflection).
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Autodesk.Http.Reflection
{
    /// <summary>
    /// Writes a request object's headers and JSON body: [MarshalHeader] properties and the
    /// RestRequest.Headers go to headers; the body is the [MarshalTarget] property's value, or else
    /// every property not marked [MarshalIgnore] or [MarshalHeader].
    /// </summary>
    public class ReflectedJsonRequestMarshaller
    {
        private readonly JsonSerializerSettings _settings;

        public ReflectedJsonRequestMarshaller(JsonSerializerSettings settings)
        {
            _settings = settings ?? new JsonSerializerSettings();
        }

        public void Marshal(RestRequest request, HttpRequestMessage message, bool withBody)
        {
            foreach (var header in request.Headers)
                message.Headers.TryAddWithoutValidation(header.Key, header.Value);

            var properties = request.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (var property in properties)
            {
                var header = property.GetCustomAttribute<MarshalHeaderAttribute>();
                object value = header == null ? null : property.GetValue(request);
                if (value != null)
                    message.Headers.TryAddWithoutValidation(header.HeaderName, ReflectedUriFormatProvider.FormatValue(value));
            }

            if (!withBody)
                return;

            var serializer = JsonSerializer.Create(_settings);
            var target = properties.FirstOrDefault(p => p.IsDefined(typeof(MarshalTargetAttribute)));
            JToken body;
            if (target != null)
            {
                object value = target.GetValue(request);
                body = value == null ? JValue.CreateNull() : JToken.FromObject(value, serializer);
            }
            else
            {
                var json = JObject.FromObject(request, serializer);
                var contract = (JsonObjectContract)serializer.ContractResolver.ResolveContract(request.GetType());
                foreach (var jsonProperty in contract.Properties)
                {
                    var clr = properties.FirstOrDefault(p => p.Name == jsonProperty.UnderlyingName);
                    if (clr == null || clr.DeclaringType == typeof(RestRequest)
                        || clr.IsDefined(typeof(MarshalIgnoreAttribute)) || clr.IsDefined(typeof(MarshalHeaderAttribute)))
                        json.Remove(jsonProperty.PropertyName);
                }
                body = json;
            }
            message.Content = new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json");
        }
    }
}
