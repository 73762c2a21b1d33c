// Stands in for the STEP toolkit's instance model: records by number, written to and read from an exchange file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace EbInstanceModel
{
    public static class EarlyBindingInstanceModel
    {
        private static readonly SortedDictionary<uint, P21Instance> instances = new SortedDictionary<uint, P21Instance>();
        private static readonly HashSet<P21Instance> known = new HashSet<P21Instance>(ReferenceEqualityComparer.Instance);

        /// <summary>Step between two instance numbers.</summary>
        public static uint Interval { get; } = 1;

        /// <summary>The highest instance number given out.</summary>
        public static uint Index { get; private set; }

        /// <summary>Adds a record and every record it refers to that the model does not hold yet, numbering them.</summary>
        public static void Add(P21Instance instance)
        {
            if (instance == null)
                return;
            var pending = new Stack<P21Instance>();
            pending.Push(instance);
            while (pending.Count > 0)
            {
                P21Instance next = pending.Pop();
                if (!known.Add(next))
                    continue;
                Index += Interval;
                next.EIN = Index;
                instances[Index] = next;
                foreach (P21Instance referenced in References(next).Reverse())
                    if (!known.Contains(referenced))
                        pending.Push(referenced);
            }
        }

        public static void Reset()
        {
            instances.Clear();
            known.Clear();
            Index = 0;
        }

        public static P21Instance Get(uint ein)
        {
            P21Instance instance;
            return instances.TryGetValue(ein, out instance) ? instance : null;
        }

        /// <summary>Records of the entity type with this name (and its subtypes), by number.</summary>
        public static IDictionary<uint, P21Instance> GetDataByType(string typeName)
        {
            var result = new SortedDictionary<uint, P21Instance>();
            foreach (var pair in instances)
                for (Type t = pair.Value.GetType(); t != null && t != typeof(P21Instance); t = t.BaseType)
                    if (string.Equals(t.Name, typeName, StringComparison.OrdinalIgnoreCase))
                    {
                        result[pair.Key] = pair.Value;
                        break;
                    }
            return result;
        }

        /// <summary>Records that refer to the record with this number, by number.</summary>
        public static IDictionary<uint, P21Instance> GetReferencedEntities(uint ein)
        {
            var result = new SortedDictionary<uint, P21Instance>();
            P21Instance target = Get(ein);
            if (target == null)
                return result;
            foreach (var pair in instances)
                if (References(pair.Value).Any(r => ReferenceEquals(r, target)))
                    result[pair.Key] = pair.Value;
            return result;
        }

        /// <summary>Writes the header and every record (including records attached since they were added).</summary>
        public static void Write(string path)
        {
            foreach (P21Instance instance in instances.Values.ToList())
                Add(instance);
            foreach (P21Instance instance in instances.Values.ToList())
                foreach (P21Instance referenced in References(instance))
                    Add(referenced);
            using (var writer = new StreamWriter(path, false, new UTF8Encoding(false)))
            {
                writer.NewLine = "\n";
                writer.WriteLine("ISO-10303-21;");
                HeaderSection.Write(writer);
                writer.WriteLine();
                writer.WriteLine("DATA;");
                foreach (var pair in instances)
                {
                    writer.Write("#" + pair.Key + "= ");
                    pair.Value.WriteToP21(writer);
                    writer.WriteLine(";");
                }
                writer.WriteLine("ENDSEC;");
                writer.WriteLine();
                writer.WriteLine("END-ISO-10303-21;");
            }
        }

        /// <summary>Reads an exchange file into the model (after a reset): header records and all data records.</summary>
        public static void Read(string path)
        {
            Reset();
            HeaderSection.Reset();
            P21Reader.Read(File.ReadAllText(path), instances);
            foreach (var pair in instances)
            {
                known.Add(pair.Value);
                Index = Math.Max(Index, pair.Key);
            }
        }

        /// <summary>The records an instance's written attributes refer to, in attribute order.</summary>
        internal static IEnumerable<P21Instance> References(P21Instance instance)
        {
            var result = new List<P21Instance>();
            foreach (FieldInfo field in AttributeFields(instance.GetType()))
                Collect(field.GetValue(instance), result, 0);
            return result;
        }

        private static void Collect(object value, List<P21Instance> result, int depth)
        {
            if (value == null || depth > 4 || (value is P21Base written && written.IsDerived))
                return;
            if (value is P21Instance instance)
                result.Add(instance);
            else if (value is string || value is P21Base)
                return;
            else if (value is IEnumerable list)
            {
                foreach (object item in list)
                    Collect(item, result, depth + 1);
            }
            else if (value.GetType().IsValueType)
            {
                FieldInfo selectValue = value.GetType().GetField("Value");
                if (selectValue != null && typeof(P21Base).IsAssignableFrom(selectValue.FieldType))
                    Collect(selectValue.GetValue(value), result, depth + 1);
            }
        }

        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Written attributes of a record type: public instance fields from the root supertype down, in declaration order, inverses left out.</summary>
        internal static FieldInfo[] AttributeFields(Type type)
        {
            lock (fieldCache)
            {
                FieldInfo[] fields;
                if (fieldCache.TryGetValue(type, out fields))
                    return fields;
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(P21Instance) && t != typeof(object); t = t.BaseType)
                    chain.Insert(0, t);
                fields = chain.SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .OrderBy(f => f.MetadataToken))
                    .Where(f => !f.IsDefined(typeof(InverseAttribute), true) && !f.IsInitOnly)
                    .ToArray();
                fieldCache[type] = fields;
                return fields;
            }
        }
    }
}
