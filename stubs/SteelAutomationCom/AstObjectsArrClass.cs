// Stand-in for the steel automation COM library: an ordered array of model objects.
using System.Collections;
using System.Collections.Generic;

namespace AstSTEELAUTOMATIONLib
{
    public class AstObjectsArrClass : AstObjectsArr
    {
        private readonly List<IAstObject> m_Items = new List<IAstObject>();
        public IAstObject this[object Index] => m_Items[System.Convert.ToInt32(Index)];
        public int Count => m_Items.Count;

        /// <summary>Only model objects are kept; a null entry (a creation that handed none) is skipped.</summary>
        public void Add(object pObj)
        {
            if (pObj is IAstObject o) m_Items.Add(o);
        }

        public IEnumerator GetEnumerator() => m_Items.GetEnumerator();
    }
}
