// Stand-in for the steel host's drawing database: the in-memory model of steel objects with object ids and transactions.
using System.Collections.Generic;
using System.Linq;

namespace AstSTEELAUTOMATIONLib
{
    public class AstModel
    {
        private int m_NextId = 0x100;
        private readonly List<AstObject> m_Objects = new List<AstObject>();
        private ModelTransaction m_Open;

        public IReadOnlyList<AstObject> Objects => m_Objects;

        public T Add<T>(T obj) where T : AstObject
        {
            obj.Handle = (m_NextId++).ToString("X");
            obj.Model = this;
            m_Objects.Add(obj);
            m_Open?.Added.Add(obj);
            return obj;
        }

        public void Erase(AstObject obj)
        {
            m_Objects.Remove(obj);
            if (obj.Owner is StraightBeamClass b) b.Features.Remove(obj);
            if (obj.Owner is plateClass p) p.Features.Remove(obj);
        }

        public AstObject Find(string handle) => m_Objects.FirstOrDefault(o => o.Handle == handle);

        /// <summary>Opens a transaction: Abort erases what was added after this point and restores changed beam ends.</summary>
        public ModelTransaction StartTransaction() => m_Open = new ModelTransaction(this, m_Open);

        internal void Close(ModelTransaction t) => m_Open = t.Outer;
        internal void Touched(StraightBeamClass beam) => m_Open?.Touch(beam);
    }
}
