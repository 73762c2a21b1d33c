// Stand-in for the visual-programming host's node types: CodeBlockNodeModel (arithmetic code only).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Dynamo.Graph.Nodes
{
    /// <summary>
    /// Statements "name = expression;" or "expression;" over + - * / % and parentheses. Each name used
    /// before it is assigned is an input port, in order of first use; the node's value is the last
    /// statement's.
    /// </summary>
    public class CodeBlockNodeModel : NodeModel
    {
        private static readonly Regex Token = new Regex(@"\s*(\d+(\.\d+)?|[A-Za-z_]\w*|[-+*/%()=])");

        public string Code { get; set; } = "";

        public IList<string> InputNames
        {
            get
            {
                var assigned = new HashSet<string>();
                var inputs = new List<string>();
                foreach (var statement in Statements())
                {
                    foreach (var name in statement.tokens.Where(t => char.IsLetter(t[0]) || t[0] == '_'))
                        if (!assigned.Contains(name) && !inputs.Contains(name))
                            inputs.Add(name);
                    if (statement.target != null)
                        assigned.Add(statement.target);
                }
                return inputs;
            }
        }

        protected internal override void Load(JsonElement node)
        {
            Code = node.GetProperty("Code").GetString();
        }

        protected internal override object Evaluate(IList<object> inputs)
        {
            var names = InputNames;
            // Every value here is a double, so "1+1" gives 2.0; the host's DesignScript language
            // keeps whole-number results as integers.
            var values = new Dictionary<string, double>();
            for (var i = 0; i < names.Count; i++)
                values[names[i]] = i < inputs.Count ? Convert.ToDouble(inputs[i], CultureInfo.InvariantCulture) : throw new InvalidOperationException("Input " + names[i] + " is not connected");
            double result = double.NaN;
            foreach (var (target, tokens) in Statements())
            {
                var position = 0;
                result = Expression(tokens, ref position, values);
                if (position != tokens.Count)
                    throw new FormatException("Unexpected '" + tokens[position] + "' in " + Code);
                if (target != null)
                    values[target] = result;
            }
            // Only the last statement's value leaves this stub, on a single output; the host's
            // code block gives each statement its own output port.
            return result;
        }

        private IEnumerable<(string target, List<string> tokens)> Statements()
        {
            foreach (var text in Code.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                var tokens = Token.Matches(text).Select(m => m.Groups[1].Value).ToList();
                if (tokens.Count > 2 && tokens[1] == "=")
                    yield return (tokens[0], tokens.Skip(2).ToList());
                else
                    yield return (null, tokens);
            }
        }

        private static double Expression(List<string> t, ref int p, Dictionary<string, double> values)
        {
            var value = Term(t, ref p, values);
            while (p < t.Count && (t[p] == "+" || t[p] == "-"))
                value = t[p++] == "+" ? value + Term(t, ref p, values) : value - Term(t, ref p, values);
            return value;
        }

        private static double Term(List<string> t, ref int p, Dictionary<string, double> values)
        {
            var value = Factor(t, ref p, values);
            while (p < t.Count && (t[p] == "*" || t[p] == "/" || t[p] == "%"))
            {
                var op = t[p++];
                var right = Factor(t, ref p, values);
                value = op == "*" ? value * right : op == "/" ? value / right : value % right;
            }
            return value;
        }

        private static double Factor(List<string> t, ref int p, Dictionary<string, double> values)
        {
            if (p >= t.Count)
                throw new FormatException("Incomplete expression");
            var token = t[p++];
            if (token == "-")
                return -Factor(t, ref p, values);
            if (token == "(")
            {
                var value = Expression(t, ref p, values);
                if (p >= t.Count || t[p++] != ")")
                    throw new FormatException("Missing )");
                return value;
            }
            if (char.IsDigit(token[0]))
                return double.Parse(token, CultureInfo.InvariantCulture);
            return values.TryGetValue(token, out var v) ? v : throw new FormatException("Unknown name " + token);
        }
    }
}
