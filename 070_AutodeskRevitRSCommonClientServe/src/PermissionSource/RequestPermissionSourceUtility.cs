using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;

using System;

namespace Autodesk.Revit.RS.Common.ClientServer.PermissionSource
{
    internal class RequestPermissionSourceUtility
    {
        /// <summary>
        /// Returns false instead of throwing for any null or duplicate, so one bad entry rejects
        /// the whole pack.
        /// </summary>
        public static bool checkRequestsPack(RequestsPack reqestsPack)
        {
            //whole object can't be null
            if (reqestsPack == null || reqestsPack.Requests == null)
                return false;

            //Check each Request object
            foreach (var request in reqestsPack.Requests)
            {
                //request can't be null
                if (request == null)
                    return false;

                //each ElementId instance can't be null
                foreach (var elementId in request.ElementIdSet)
                {
                    // A null ElementIdSet is not checked and would throw here rather than return
                    // false.
                    if (elementId == null)
                        return false;
                }

                //the RequestId of each object must be unque
                int count = 0;
                // Inner scan compares every pair, so cost grows with the square of the request
                // count; it also counts the request against itself, which is why the limit is more
                // than one.
                foreach (var anyRequest in reqestsPack.Requests)
                {
                    if (anyRequest == null)
                        return false;

                    // Throws if a RequestId is null, since Equals is called on it.
                    if (request.RequestId.Equals(anyRequest.RequestId)) 
                        count++;

                    if (count > 1)
                        return false;
                }
            }

            //if specified, Readable Element Info's each ElementId instance can't be null
            if (reqestsPack.ReadableElementInfoMap != null)
            {
                // An empty or absent map passes; only present entries with a null key or value
                // fail.
                foreach (var pair in reqestsPack.ReadableElementInfoMap)
                {
                    if (pair.Key == null)
                        return false;

                    if (pair.Value == null)
                        return false;
                }
            }
            
            return true;
        }
    }
}
