// Stand-in for the central-model server's data contracts: ModelDataResourceInfo, a resource's id and kind, ordered by id.
using System;

namespace Autodesk.RevitServer.Enterprise.Common.ClientServer.DataContract.Model
{
    public class ModelDataResourceInfo : IComparable<ModelDataResourceInfo>
    {
        public ModelDataResourceInfo(ModelDataResourceId id, ModelDataResourceType type)
        {
            Id = id;
            Type = type;
        }

        public ModelDataResourceId Id { get; }

        public ModelDataResourceType Type { get; }

        public int CompareTo(ModelDataResourceInfo other)
        {
            if (other == null)
            {
                return 1;
            }
            int byId = string.CompareOrdinal(Id?.Id, other.Id?.Id);
            return byId != 0 ? byId : Type.CompareTo(other.Type);
        }
    }
}
