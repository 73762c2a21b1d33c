// Stand-in for the steel automation COM library: the user-input object a rule picks objects with; here the picks are queued beforehand.
using System.Collections.Generic;

namespace AstSTEELAUTOMATIONLib
{
    public class AstUI
    {
        private ClassFilter m_Filter = new ClassFilter();

        /// <summary>The objects the user will pick, in order.</summary>
        public Queue<IAstObject> Picks { get; } = new Queue<IAstObject>();
        /// <summary>The prompt ids the rule showed.</summary>
        public List<int> Prompts { get; } = new List<int>();

        public void ClearClassFilter() => m_Filter = new ClassFilter();
        public ClassFilter GetClassFilter() => m_Filter;

        /// <summary>The next queued pick; cancel when none is left, rejected when the filter refuses its class.</summary>
        public IAstObject AcquireSingleObject(int PromptNo, out eUIErrorCodes err)
        {
            Prompts.Add(PromptNo);
            if (Picks.Count == 0) { err = eUIErrorCodes.kUICancel; return null; }
            var o = Picks.Dequeue();
            err = m_Filter.Accepts(o) ? eUIErrorCodes.kUINormal : eUIErrorCodes.kUIRejected;
            return err == eUIErrorCodes.kUINormal ? o : null;
        }

        public AstObjectsArr AcquireMultipleObjects(int PromptNo, out eUIErrorCodes err)
        {
            Prompts.Add(PromptNo);
            var arr = new AstObjectsArrClass();
            while (Picks.Count > 0 && m_Filter.Accepts(Picks.Peek())) arr.Add(Picks.Dequeue());
            err = arr.Count > 0 ? eUIErrorCodes.kUINormal : eUIErrorCodes.kUICancel;
            return arr;
        }

        /// <summary>A beam pick; the end is the one nearer the beam's start or end as the queue's next pick says (start unless told).</summary>
        public IAstObject AcquireBeamWithEnd(int PromptNo, out eUIErrorCodes err, out eBeamEnd end)
        {
            end = eBeamEnd.kBeamStart;
            return AcquireSingleObject(PromptNo, out err);
        }
    }
}
