/*
 * Builds an identifier value holding a required id string and an optional scope string as
 * properties.
 */
using Autodesk.AECDM.TraversalAPI;
using Autodesk.AECDM.DataTypes.Utility;
using System;

namespace Autodesk.AECDM.DataTypes.Data
{
    public sealed class Identifier : GenericComplexSingle
    {
        public Identifier(string id, string scope = null) : base("autodesk.data:identifier-1.0.0")
        {
            if (String.IsNullOrEmpty(id)) throw new ArgumentException("Id null or empty.", "id");
            this.AddProperty("id", new PrimitiveSingle<string>(id));

            // A null or empty scope adds no scope key, so GetPropertyKeys then lists only id.
            if(!string.IsNullOrEmpty(scope))
                this.AddProperty("scope", new PrimitiveSingle<string>(scope));
        }
    }
}
