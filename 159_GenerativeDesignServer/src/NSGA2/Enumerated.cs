/*
 * Holds a copied, ordered list of items; Enumerate pairs each item with its zero-based index,
 * which callers use to index parallel arrays.
 */
namespace GenerativeDesignServer.NSGA2;

public abstract class Enumerated<T>
{
    private readonly List<T> _values;

    protected Enumerated(IEnumerable<T> values)
    {
        _values = values.ToList();
    }

    public IEnumerable<(T item, int index)> Enumerate() => _values.Select((g, i) => (g, i));

    public IEnumerable<T> Values => _values;

    public int Count => _values.Count;
}
