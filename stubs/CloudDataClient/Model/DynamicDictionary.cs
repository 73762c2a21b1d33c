// Stands in for the cloud data-management API client: DynamicDictionary, an untyped JSON object (nested objects are DynamicDictionary too).
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Autodesk.Forge.Model
{
    public class DynamicDictionary : DynamicObject
    {
        public Dictionary<string, object> Dictionary { get; } = new Dictionary<string, object>();

        public IEnumerable<KeyValuePair<string, object>> Items() => Dictionary.ToList();

        public static DynamicDictionary FromJson(JObject json)
        {
            var dict = new DynamicDictionary();
            foreach (var property in json.Properties())
                dict.Dictionary[property.Name] = Convert(property.Value);
            return dict;
        }

        private static object Convert(JToken token)
        {
            switch (token)
            {
                case JObject o: return FromJson(o);
                case JArray a: return a.Select(Convert).ToList();
                case JValue v: return v.Value;
                default: return null;
            }
        }

        public JObject ToJson()
        {
            return JObject.FromObject(Dictionary.ToDictionary(p => p.Key, p => ToPlain(p.Value)));
        }

        private static object ToPlain(object value)
        {
            switch (value)
            {
                case DynamicDictionary d: return d.ToJson();
                case List<object> l: return new JArray(l.Select(ToPlain));
                default: return value;
            }
        }

        public T ToObject<T>() => ToJson().ToObject<T>();

        public override bool TryGetMember(GetMemberBinder binder, out object result) => Dictionary.TryGetValue(binder.Name, out result);

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            result = null;
            return false;
        }
    }
}
