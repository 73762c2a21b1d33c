/*
 * Builds a canonically ordered copy of a JSON tree, working recursively. Object properties are
 * ordered by name, arrays of scalars by value, and arrays of objects by their sorted text. Null
 * and scalar values are returned unchanged, and any other shape throws NotSupportedException.
 */
using System;
using System.Linq;

using Newtonsoft.Json.Linq;

namespace Autodesk.AECDM.DataConverter.Sorter
{
    // Used to ensure stability of the output
    internal class JsonSorter
    {
        public virtual JToken Sort(JToken token)
        {
            switch (token)
            {
                case null:
                case JValue jValue:
                    return token;
                case JObject jObject:
                    return Sort(jObject);
                case JArray jArray:
                    return Sort(jArray);
            }

            throw new NotSupportedException($"Does not support sorting JSON of type {token.Type}: {token}");
        }

        private JObject Sort(JObject obj)
        {
            if (obj == null)
            {
                return null;
            }

            if (obj.Children().Any(token => token.Type != JTokenType.Property))
            {
                throw new NotSupportedException($"Does not support sorting JSON object which contains a JSON token that is not a JSON property: {obj}");
            }

            // OrderBy with no comparer uses the default string comparison for names, unlike the
            // ordinal ordering of object arrays below.
            return new JObject(obj.Properties()
                                  .OrderBy(property => property.Name)
                                  .Select(property => new JProperty(property.Name, Sort(property.Value))));
        }

        private JArray Sort(JArray array)
        {
            if (array == null)
            {
                return null;
            }

            // An empty array passes this test and comes back as a new empty array, while arrays of
            // arrays or of mixed items reach the throw.
            if (array.All(item => item is JValue))
            {
                return new JArray(array.OrderBy(item => ((JValue) item).Value));
            }
            else if (array.All(item => item is JObject))
            {
                // Sorting each object first gives two objects with equal properties in different
                // orders the same text, so they end up next to each other.
                return new JArray(array.Select(item => Sort((JObject) item))
                                       .OrderBy(item => item.ToString(), StringComparer.Ordinal));
            }

            throw new NotSupportedException($"Does not support sorting JSON array that contains items that are not all JSON value, or are not all JSON object: {array}");
        }
    }
}
