// Stand-in for the CAD host's data-model API: EdgeArrayArrayIterator, a forward iterator over edge loops.
namespace Autodesk.Revit.DB
{
    public class EdgeArrayArrayIterator
    {
        private readonly EdgeArrayArray m_loops;
        private int m_index = -1;

        public EdgeArrayArrayIterator(EdgeArrayArray loops) => m_loops = loops;

        public object Current => m_loops[m_index];

        public bool MoveNext() => ++m_index < m_loops.Count;

        public void Reset() => m_index = -1;
    }
}
