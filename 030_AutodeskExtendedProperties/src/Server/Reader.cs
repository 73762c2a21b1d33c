/*
 * Thin entry points that resolve an external resource reference into LocationData and act only
 * when it is well formed. LoadResource hands a well-formed location to AECDMReader, which fills
 * loadResults; a malformed reference returns without touching loadResults.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB.ExternalData;

using Autodesk.ExtendedProperties.Conversion;
using Autodesk.Revit.DB;
namespace Autodesk.ExtendedProperties.Server
{
    internal static class Reader
    {
        internal static bool IsResourceWellFormed(ExternalResourceReference resourceReference)
        {
            var location = LocationData.Create(resourceReference);
            return location.IsWellFormed();
        }

        /// <summary>
        /// Two references match only if both are well formed and name the same location; a
        /// malformed pair is never equal, even when identical.
        /// </summary>
        internal static bool AreSameResources(IDictionary<string, string> reference1, IDictionary<string, string> reference2)
        {
            LocationData location1 = LocationData.Create(reference1);
            LocationData location2 = LocationData.Create(reference2);
            return
                location1.IsWellFormed() &&
                location2.IsWellFormed() &&
                location1.IsSameLocation(location2);
        }

        internal static void LoadResource(
            ExternalResourceReference desiredResource,
            ExtendedPropertiesLinkLoadContent loadResults)
        {
            var location = LocationData.Create(desiredResource);
            if (!location.IsWellFormed())
            {
                return;
            }

            var client = new AECDMReader(location);
            client.Load(loadResults);
        }
    }
}
