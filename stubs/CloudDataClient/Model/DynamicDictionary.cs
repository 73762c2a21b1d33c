// Stands in for the cloud data-management API client: DynamicDictionary, an untyped JSON object (nested objects and arrays are DynamicDictionary too; an array's keys are its indices).
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Autodesk.Forge.Model
{
    public class DynamicDictionary : DynamicObject
    {
        public Dictionary<string, object> Dictionary { get; } = new Dictionary<string, object>();

        private bool m_isArray;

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
                case JArray a:
                    var array = new DynamicDictionary { m_isArray = true };
                    for (int i = 0; i < a.Count; i++)
                        array.Dictionary[i.ToString()] = Convert(a[i]);
                    return array;
                case JValue v: return v.Value;
                default: return null;
            }
        }

        private JToken ToToken()
        {
            if (m_isArray)
                return new JArray(Dictionary.Values.Select(ToPlain));
            var o = new JObject();
            foreach (var p in Dictionary)
                o[p.Key] = ToPlain(p.Value);
            return o;
        }

        private static JToken ToPlain(object value) => value is DynamicDictionary d ? d.ToToken() : value == null ? JValue.CreateNull() : JToken.FromObject(value);

        public T ToObject<T>() => ToToken().ToObject<T>();

        public override bool TryGetMember(GetMemberBinder binder, out object result) => Dictionary.TryGetValue(binder.Name, out result);

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            result = null;
            return false;
        }
    }
}
