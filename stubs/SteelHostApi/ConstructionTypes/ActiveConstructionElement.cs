// Stand-in for the steel host's modelling API: an element placed by a coordinate system.
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class ActiveConstructionElement : ConstructionElement
    {
        private Matrix3d m_cs;

        /// <summary>The element's coordinate system.</summary>
        public virtual Matrix3d CS
        {
            get => m_cs ?? new Matrix3d();
            set => m_cs = value;
        }

        public override void TransformBy(Matrix3d m) => m_cs = m * CS;

        /// <summary>The objects this element drives (joints, connection objects).</summary>
        public System.Collections.Generic.List<PassiveConstructionObject> DrivenConObjs { get; } = new System.Collections.Generic.List<PassiveConstructionObject>();

        public int NumberOfDrivenConObj => DrivenConObjs.Count;

        public PassiveConstructionObject GetDrivenConObj(int index) => index >= 0 && index < DrivenConObjs.Count ? DrivenConObjs[index] : null;

        /// <summary>Asked before a connection object is updated; the host skips the update when it refuses.</summary>
        public interface IConstructionUpdateValidator
        {
            bool isConstructionUpdateAllowed(Autodesk.AdvanceSteel.DocumentManagement.OpenDatabase asdb, PassiveConstructionObject passConObj);
        }

        public static IConstructionUpdateValidator UpdateValidator { get; private set; }

        public static void setConstructionUpdateValidator(IConstructionUpdateValidator validator) => UpdateValidator = validator;
    }
}
