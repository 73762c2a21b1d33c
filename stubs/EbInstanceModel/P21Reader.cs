// Stands in for the STEP toolkit's exchange-file reader: parses header and data records, creates the early-bound
// classes by name and fills their attributes in declaration order, resolving "#N" references afterwards.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace EbInstanceModel
{
    internal static class P21Reader
    {
        /// <summary>One parsed parameter: a list, a typed value NAME(x), a reference, an enumeration, a string, a number, $ or *.</summary>
        private sealed class Token
        {
            public char Kind; // ( list, T typed, # ref, . enum, ' string, n number, $ null, * derived, " binary
            public string Text;
            public List<Token> Items;
            public uint Ref;
        }

        public static void Read(string text, IDictionary<uint, P21Instance> instances)
        {
            var records = new List<Tuple<uint, string, List<Token>>>();
            int pos = 0;
            bool inData = false;
            while (true)
            {
                SkipSpace(text, ref pos);
                if (pos >= text.Length)
                    break;
                if (text[pos] == '#')
                {
                    pos++;
                    uint ein = uint.Parse(ReadWhile(text, ref pos, char.IsDigit), CultureInfo.InvariantCulture);
                    SkipSpace(text, ref pos);
                    Expect(text, ref pos, '=');
                    SkipSpace(text, ref pos);
                    string name = ReadWhile(text, ref pos, IsNameChar);
                    SkipSpace(text, ref pos);
                    List<Token> args = ParseList(text, ref pos);
                    SkipSpace(text, ref pos);
                    Expect(text, ref pos, ';');
                    records.Add(Tuple.Create(ein, name, args));
                    continue;
                }
                string keyword = ReadWhile(text, ref pos, c => IsNameChar(c) || c == '-');
                SkipSpace(text, ref pos);
                if (keyword.Length == 0)
                    throw new FormatException("Unexpected character '" + text[pos] + "' at " + pos);
                if (pos < text.Length && text[pos] == '(')
                {
                    List<Token> args = ParseList(text, ref pos);
                    if (!inData)
                        ReadHeader(keyword, args);
                }
                if (keyword == "DATA")
                    inData = true;
                SkipSpace(text, ref pos);
                if (pos < text.Length && text[pos] == ';')
                    pos++;
            }

            var created = new Dictionary<uint, P21Instance>();
            foreach (var record in records)
            {
                Type type = FindType(record.Item2);
                if (type == null || !typeof(P21Instance).IsAssignableFrom(type) || type.IsAbstract)
                    continue;
                var instance = (P21Instance)Create(type);
                instance.EIN = record.Item1;
                created[record.Item1] = instance;
            }
            foreach (var record in records)
            {
                P21Instance instance;
                if (!created.TryGetValue(record.Item1, out instance))
                    continue;
                FieldInfo[] fields = EarlyBindingInstanceModel.AttributeFields(instance.GetType());
                for (int i = 0; i < fields.Length && i < record.Item3.Count; i++)
                {
                    object value = Convert(record.Item3[i], fields[i].FieldType, created);
                    if (value != null)
                        fields[i].SetValue(instance, value);
                }
                instances[record.Item1] = instance;
            }
        }

        private static void ReadHeader(string keyword, List<Token> args)
        {
            Func<int, STRING> text = i => i < args.Count && args[i].Kind == '\'' ? new STRING(args[i].Text) : new STRING("");
            Func<int, List<STRING>> texts = i => i < args.Count && args[i].Kind == '(' ? args[i].Items.Where(t => t.Kind == '\'').Select(t => new STRING(t.Text)).ToList() : new List<STRING>();
            if (keyword == "FILE_DESCRIPTION")
                HeaderSection.FileDescription = new FILE_DESCRIPTION { DESCRIPTION = texts(0), IMPLEMENTATION_LEVEL = text(1) };
            else if (keyword == "FILE_NAME")
                HeaderSection.FileName = new FILE_NAME { NAME = text(0), TIME_STAMP = text(1), AUTHOR = texts(2), ORGANIZATION = texts(3), PREPROCESSOR_VERSION = text(4), ORIGINATING_SYSTEM = text(5), AUTHORIZATION = text(6) };
            else if (keyword == "FILE_SCHEMA")
                HeaderSection.FileSchema = new FILE_SCHEMA { SCHEMA_IDENTIFIERS = texts(0) };
        }

        private static object Convert(Token token, Type target, Dictionary<uint, P21Instance> created)
        {
            if (token.Kind == '$' || token.Kind == '*')
                return null;
            if (token.Kind == '#')
            {
                P21Instance instance;
                if (!created.TryGetValue(token.Ref, out instance))
                    return null;
                if (target.IsInstanceOfType(instance))
                    return instance;
                return IsSelect(target) ? MakeSelect(target, instance) : null;
            }
            if (IsSelect(target))
            {
                object inner = token.Kind == 'T' ? Typed(token, created) : null;
                return inner == null ? null : MakeSelect(target, (P21Base)inner);
            }
            if (token.Kind == 'T')
            {
                object typed = Typed(token, created);
                return typed != null && target.IsInstanceOfType(typed) ? typed : null;
            }
            if (token.Kind == '(')
            {
                Type element = ElementType(target);
                if (element == null)
                    return null;
                IList list = (IList)Create(target.IsInterface ? typeof(List<>).MakeGenericType(element) : target);
                foreach (Token item in token.Items)
                {
                    object value = Convert(item, element, created);
                    if (value != null || !element.IsValueType)
                        list.Add(value);
                }
                return list;
            }
            if (token.Kind == '.' && typeof(BaseType).IsAssignableFrom(target) && !IsSimple(target))
            {
                FieldInfo member = target.GetField(token.Text, BindingFlags.Public | BindingFlags.Static);
                if (member != null && target.IsAssignableFrom(member.FieldType))
                    return member.GetValue(null);
            }
            return Simple(token, target);
        }

        /// <summary>A simple or defined value from its literal, into the field type (or the plain CLR type).</summary>
        private static object Simple(Token token, Type target)
        {
            if (typeof(BaseType).IsAssignableFrom(target) && !target.IsAbstract)
            {
                object value = Create(target);
                FieldInfo field = target.GetField("Value", BindingFlags.Public | BindingFlags.Instance);
                if (field == null)
                    return null;
                object literal = Literal(token, field.FieldType);
                if (literal == null && token.Kind != '.')
                    return null;
                field.SetValue(value, literal);
                return value;
            }
            return Literal(token, target);
        }

        private static object Literal(Token token, Type type)
        {
            Type plain = Nullable.GetUnderlyingType(type) ?? type;
            switch (token.Kind)
            {
                case '\'':
                    return plain == typeof(string) || plain == typeof(object) ? token.Text : null;
                case 'n':
                    double number = double.Parse(token.Text, NumberStyles.Float, CultureInfo.InvariantCulture);
                    if (plain == typeof(double)) return number;
                    if (plain == typeof(float)) return (float)number;
                    if (plain == typeof(long)) return (long)number;
                    if (plain == typeof(int)) return (int)number;
                    if (plain == typeof(uint)) return (uint)number;
                    if (plain == typeof(object)) return number;
                    return null;
                case '.':
                    if (plain == typeof(bool))
                        return token.Text == "T" ? true : token.Text == "F" ? (object)false : null;
                    return null;
                case '"':
                    if (plain != typeof(byte[])) return null;
                    string hex = token.Text.Substring(1);
                    return Enumerable.Range(0, hex.Length / 2).Select(i => System.Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
            }
            return null;
        }

        private static object Typed(Token token, Dictionary<uint, P21Instance> created)
        {
            Type type = FindType(token.Text);
            if (type == null || token.Items.Count == 0)
                return null;
            return Convert(token.Items[0], type, created);
        }

        private static bool IsSimple(Type type)
        {
            return type.GetField("Value", BindingFlags.Public | BindingFlags.Instance) != null;
        }

        private static bool IsSelect(Type type)
        {
            if (!type.IsValueType)
                return false;
            FieldInfo value = type.GetField("Value", BindingFlags.Public | BindingFlags.Instance);
            return value != null && value.FieldType == typeof(P21Base);
        }

        private static object MakeSelect(Type select, P21Base value)
        {
            object boxed = Activator.CreateInstance(select);
            select.GetField("Value").SetValue(boxed, value);
            return boxed;
        }

        private static Type ElementType(Type listType)
        {
            if (listType.IsArray)
                return null;
            foreach (Type i in new[] { listType }.Concat(listType.GetInterfaces()))
                if (i.IsGenericType && (i.GetGenericTypeDefinition() == typeof(IList<>) || i.GetGenericTypeDefinition() == typeof(List<>)))
                    return i.GetGenericArguments()[0];
            return null;
        }

        private static object Create(Type type)
        {
            if (type.IsValueType)
                return Activator.CreateInstance(type);
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        private static Dictionary<string, Type> types;

        /// <summary>An early-bound class of a registered schema by its (upper-case) name.</summary>
        private static Type FindType(string name)
        {
            if (types == null)
            {
                var map = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] all;
                    try { all = assembly.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
                    foreach (Type t in all)
                        if (Enum.IsDefined(typeof(SchemaModel.RegisteredSchema), t.Namespace ?? "") && typeof(P21Base).IsAssignableFrom(t) && !map.ContainsKey(t.Name))
                            map[t.Name] = t;
                }
                if (map.Count == 0)
                    return null;
                types = map;
            }
            Type found;
            return types.TryGetValue(name, out found) ? found : null;
        }

        private static List<Token> ParseList(string text, ref int pos)
        {
            Expect(text, ref pos, '(');
            var items = new List<Token>();
            SkipSpace(text, ref pos);
            if (text[pos] == ')')
            {
                pos++;
                return items;
            }
            while (true)
            {
                SkipSpace(text, ref pos);
                items.Add(ParseToken(text, ref pos));
                SkipSpace(text, ref pos);
                char c = text[pos++];
                if (c == ')')
                    return items;
                if (c != ',')
                    throw new FormatException("Expected ',' or ')' at " + (pos - 1));
            }
        }

        private static Token ParseToken(string text, ref int pos)
        {
            char c = text[pos];
            if (c == '(')
                return new Token { Kind = '(', Items = ParseList(text, ref pos) };
            if (c == '$' || c == '*')
            {
                pos++;
                return new Token { Kind = c };
            }
            if (c == '#')
            {
                pos++;
                return new Token { Kind = '#', Ref = uint.Parse(ReadWhile(text, ref pos, char.IsDigit), CultureInfo.InvariantCulture) };
            }
            if (c == '.')
            {
                pos++;
                string name = ReadWhile(text, ref pos, IsNameChar);
                Expect(text, ref pos, '.');
                return new Token { Kind = '.', Text = name };
            }
            if (c == '\'')
                return new Token { Kind = '\'', Text = ReadString(text, ref pos) };
            if (c == '"')
            {
                pos++;
                string hex = ReadWhile(text, ref pos, ch => ch != '"');
                pos++;
                return new Token { Kind = '"', Text = hex };
            }
            if (char.IsDigit(c) || c == '-' || c == '+')
                return new Token { Kind = 'n', Text = ReadWhile(text, ref pos, ch => char.IsDigit(ch) || ch == '.' || ch == 'E' || ch == 'e' || ch == '-' || ch == '+') };
            string typeName = ReadWhile(text, ref pos, IsNameChar);
            if (typeName.Length == 0)
                throw new FormatException("Unexpected character '" + c + "' at " + pos);
            SkipSpace(text, ref pos);
            return new Token { Kind = 'T', Text = typeName, Items = ParseList(text, ref pos) };
        }

        private static string ReadString(string text, ref int pos)
        {
            var sb = new StringBuilder();
            pos++;
            while (true)
            {
                char c = text[pos++];
                if (c == '\'')
                {
                    if (pos < text.Length && text[pos] == '\'')
                    {
                        sb.Append('\'');
                        pos++;
                        continue;
                    }
                    return sb.ToString();
                }
                if (c == '\\' && text[pos] == '\\')
                {
                    sb.Append('\\');
                    pos++;
                }
                else if (c == '\\' && string.CompareOrdinal(text, pos, "X2\\", 0, 3) == 0)
                {
                    pos += 3;
                    while (text[pos] != '\\')
                    {
                        sb.Append((char)System.Convert.ToInt32(text.Substring(pos, 4), 16));
                        pos += 4;
                    }
                    pos += 4; // \X0\
                }
                else
                    sb.Append(c);
            }
        }

        private static bool IsNameChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }

        private static string ReadWhile(string text, ref int pos, Func<char, bool> accept)
        {
            int start = pos;
            while (pos < text.Length && accept(text[pos]))
                pos++;
            return text.Substring(start, pos - start);
        }

        private static void SkipSpace(string text, ref int pos)
        {
            while (pos < text.Length)
            {
                if (char.IsWhiteSpace(text[pos]))
                    pos++;
                else if (text[pos] == '/' && pos + 1 < text.Length && text[pos + 1] == '*')
                {
                    int end = text.IndexOf("*/", pos + 2, StringComparison.Ordinal);
                    pos = end < 0 ? text.Length : end + 2;
                }
                else
                    break;
            }
        }

        private static void Expect(string text, ref int pos, char c)
        {
            if (pos >= text.Length || text[pos] != c)
                throw new FormatException("Expected '" + c + "' at " + pos);
            pos++;
        }
    }
}
