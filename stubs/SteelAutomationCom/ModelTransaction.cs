// Stand-in for the steel host's drawing database: a transaction on the in-memory model.
using System.Collections.Generic;

namespace AstSTEELAUTOMATIONLib
{
    public class ModelTransaction
    {
        private readonly AstModel m_Model;
        private readonly Dictionary<StraightBeamClass, (double, double)> m_BeamEnds = new Dictionary<StraightBeamClass, (double, double)>();
        internal readonly List<AstObject> Added = new List<AstObject>();
        internal ModelTransaction Outer { get; }

        internal ModelTransaction(AstModel model, ModelTransaction outer) { m_Model = model; Outer = outer; }

        internal void Touch(StraightBeamClass beam)
        {
            if (!m_BeamEnds.ContainsKey(beam)) m_BeamEnds[beam] = (beam.StartLengthOffset, beam.EndLengthOffset);
            Outer?.Touch(beam);
        }

        /// <summary>The objects added and the beams changed in this transaction.</summary>
        public IReadOnlyList<AstObject> AddedObjects => Added;
        public IEnumerable<StraightBeamClass> ChangedBeams => m_BeamEnds.Keys;

        public void Commit()
        {
            Outer?.Added.AddRange(Added);
            m_Model.Close(this);
        }

        public void Abort()
        {
            Undo();
            m_Model.Close(this);
        }

        /// <summary>Erases the objects added and restores the beam ends changed, also after a commit.</summary>
        public void Undo()
        {
            for (int i = Added.Count - 1; i >= 0; i--) m_Model.Erase(Added[i]);
            foreach (var kv in m_BeamEnds) (kv.Key.StartLengthOffset, kv.Key.EndLengthOffset) = kv.Value;
        }
    }
}
