using System.Collections.Generic;

namespace Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions
{
    /// <summary>
    /// Class to Compare IParameterProxy with similarity calculated by Id
    /// </summary>
    public class IParameterProxyIdComparer : IEqualityComparer<IParameterProxy>
    {
        /// <summary>
        /// Whether two IParameterProxy instances are equal, via Id
        /// </summary>
        /// <param name="x">The first IParameterProxy object compare with</param>
        /// <param name="y">The second IParameterProxy object compare with</param>
        public bool Equals(IParameterProxy x, IParameterProxy y)
        {
            // Only the definition id decides equality, so two parameters from different elements
            // with the same id collapse to one entry in a set.
            return x != null && y != null && x.GetId() == y.GetId();
        }

        /// <summary>
        /// Calculate HashCode of IParameterProxy, via Id
        /// </summary>
        /// <param name="obj">The Object to calculate hashcode</param>
        public int GetHashCode(IParameterProxy obj)
        {
            // A null proxy hashes to 0. This is consistent because Equals never matches null.
            if (obj == null)
            {
                return 0;
            }

            // The hash is taken from the same id that Equals compares, so equal parameters always
            // hash alike.
            return obj.GetId().GetHashCode();
        }
    }
}
