// Stand-in for the steel automation COM library: the classes a pick accepts.
using System.Collections.Generic;

namespace AstSTEELAUTOMATIONLib
{
    public class ClassFilter
    {
        private readonly List<eClassType> m_Accepted = new List<eClassType>();
        public void AppendAcceptedClass(eClassType ClassType) => m_Accepted.Add(ClassType);
        /// <summary>An empty filter accepts anything; otherwise the object must be of one of the classes (or derived from it).</summary>
        public bool Accepts(IAstObject o) => m_Accepted.Count == 0 || m_Accepted.Exists(o.IsKindOf);
    }
}
