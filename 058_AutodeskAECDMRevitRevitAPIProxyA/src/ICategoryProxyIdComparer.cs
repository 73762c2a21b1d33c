using System.Collections.Generic;

namespace Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions
{
    /// <summary>
    /// Class to Compare ICategoryProxy with similarity calculated by Id
    /// </summary>
    public class ICategoryProxyIdComparer : IEqualityComparer<ICategoryProxy>
    {
        /// <summary>
        /// Whether two ICategoryProxy instances are equal, via Id
        /// </summary>
        /// <param name="x">The first ICategoryProxy object compare with</param>
        /// <param name="y">The second ICategoryProxy object compare with</param>
        public bool Equals(ICategoryProxy x, ICategoryProxy y)
        {
            // Ids are compared as nullable longs, so two categories that both have no id count as
            // equal. A null reference is never equal to anything, including another null.
            return x != null && y != null && x.GetId() == y.GetId();
        }

        /// <summary>
        /// Calculate HashCode of ICategoryProxy, via Id
        /// </summary>
        /// <param name="obj">The Object to calculate hashcode</param>
        public int GetHashCode(ICategoryProxy obj)
        {
            // A null proxy hashes to 0. This is consistent because Equals never matches null.
            if (obj == null)
            {
                return 0;
            }

            // A category without an id hashes to 0, the same as a null proxy. All id-less
            // categories therefore fall into one bucket.
            return obj.GetId().GetHashCode();
        }
    }
}
