// Stand-in for the steel automation COM library: the base of the in-memory model objects (id, class, role and part attributes).
using System.Collections.Generic;

namespace AstSTEELAUTOMATIONLib
{
    public abstract class AstObject : IAstObject
    {
        private static readonly Dictionary<eClassType, eClassType> s_Parent = new Dictionary<eClassType, eClassType>
        {
            [eClassType.kBeamStraightClass] = eClassType.kBeamClass, [eClassType.kBeamBentClass] = eClassType.kBeamClass,
            [eClassType.kBeamUnfoldedClass] = eClassType.kBeamClass, [eClassType.kBeamCompoundClass] = eClassType.kBeamClass,
            [eClassType.kBeamStraightCompoundClass] = eClassType.kBeamCompoundClass, [eClassType.kBeamPolyClass] = eClassType.kBeamClass,
            [eClassType.kTaperedBeamClass] = eClassType.kBeamClass,
            [eClassType.kScrewBoltPattern] = eClassType.kBoltPattern, [eClassType.kInfinitmidScrewBoltPattern] = eClassType.kScrewBoltPattern,
            [eClassType.kInfinitrectScrewBoltPattern] = eClassType.kScrewBoltPattern, [eClassType.kFinitrectScrewBoltPattern] = eClassType.kScrewBoltPattern,
            [eClassType.kAstWeldLevel1] = eClassType.kWeldPattern, [eClassType.kAstWeldStraight] = eClassType.kWeldPattern,
        };

        protected AstObject(eClassType type) { Type = type; }

        public eClassType Type { get; }
        /// <summary>The object id the model gave it; empty until it is added to a model.</summary>
        public string Handle { get; internal set; } = "";
        public AstModel Model { get; internal set; }
        public Role Role { get; set; }
        public Role RoleObject => Role;
        /// <summary>The object a feature (shortening, notch, fillet) belongs to.</summary>
        public AstObject Owner { get; internal set; }

        public string Material { get; set; } = "";
        public string Coating { get; set; } = "";
        public string Note { get; set; } = "";
        public string ItemNumber { get; set; } = "";
        public string Denotation { get; set; } = "";
        public string MainPartPrefix { get; set; } = "";

        public bool IsKindOf(eClassType Type)
        {
            for (eClassType t = this.Type; ; t = s_Parent[t])
            {
                if (t == Type) return true;
                if (!s_Parent.ContainsKey(t)) return false;
            }
        }

        /// <summary>A one-line description the host prints.</summary>
        public abstract string Describe();
        public override string ToString() => $"{GetType().Name.Replace("Class", "")} {Handle}: {Describe()}";
    }
}
