// Stand-in for the visual-programming host's built-in types: Dictionary.
using System.Collections.Generic;

namespace DesignScript.Builtin
{
    public class Dictionary
    {
        private readonly Dictionary<string, object> _items;

        public Dictionary(IDictionary<string, object> items)
        {
            _items = new Dictionary<string, object>(items);
        }

        public IEnumerable<string> Keys => _items.Keys;

        public object ValueAtKey(string key) => _items[key];
    }
}
