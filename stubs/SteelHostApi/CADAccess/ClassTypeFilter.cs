// Stand-in for the steel host's managed API: a selection filter by object type.
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.CADAccess
{
    public class ClassTypeFilter
    {
        public List<FilerObject.eObjectType> AcceptedClasses { get; } = new List<FilerObject.eObjectType>();

        public void AppendAcceptedClass(FilerObject.eObjectType type) => AcceptedClasses.Add(type);

        /// <summary>Accepts objects of the type and of every type that is a kind of it.</summary>
        public void AppendAcceptedBaseClass(FilerObject.eObjectType type) => AcceptedBaseClasses.Add(type);

        public List<FilerObject.eObjectType> AcceptedBaseClasses { get; } = new List<FilerObject.eObjectType>();

        /// <summary>Rejects objects of the type and of every type that is a kind of it, even when accepted otherwise.</summary>
        public void AppendRejectedBaseClass(FilerObject.eObjectType type) => RejectedBaseClasses.Add(type);

        public List<FilerObject.eObjectType> RejectedBaseClasses { get; } = new List<FilerObject.eObjectType>();

        public enum Filter_Result
        {
            fr_Accepted,
            fr_Rejected
        }

        /// <summary>Whether an object of the type passes the filter.</summary>
        public Filter_Result Filter(FilerObject.eObjectType type) =>
            AcceptedClasses.Contains(type) || AcceptedBaseClasses.Contains(type) ? (RejectedBaseClasses.Contains(type) ? Filter_Result.fr_Rejected : Filter_Result.fr_Accepted) : Filter_Result.fr_Rejected;

        public bool Accepts(FilerObject obj) =>
            (AcceptedClasses.Contains(obj.Type()) || AcceptedBaseClasses.Exists(obj.IsKindOf)) && !RejectedBaseClasses.Exists(obj.IsKindOf);
    }
}
