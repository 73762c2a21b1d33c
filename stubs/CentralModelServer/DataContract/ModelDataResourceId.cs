// Stand-in for the central-model server's data contracts: ModelDataResourceId, the id of one stored model resource.
using System;

namespace Autodesk.RevitServer.Enterprise.Common.ClientServer.DataContract.Model
{
    public class ModelDataResourceId : IEquatable<ModelDataResourceId>
    {
        public ModelDataResourceId(string id)
        {
            Id = id;
        }

        public string Id { get; }

        public bool Equals(ModelDataResourceId other) => other != null && other.Id == Id;

        public override bool Equals(object obj) => Equals(obj as ModelDataResourceId);

        public override int GetHashCode() => Id?.GetHashCode() ?? 0;

        public override string ToString() => Id;
    }
}
