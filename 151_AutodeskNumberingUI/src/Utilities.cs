/*
 * Small numbering helpers. They run an action with NumberingSchema's await mode forced on and then
 * restored, drop duplicate numbering infos for a set of references, keep only the categories that
 * have built-in matching, and build journaling ids from element and control names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.NumberingUI;
using NumberingUI.Properties;

namespace Autodesk.NumberingUI
{
    static internal class Utilities
    {
        /// <summary>
        /// Wraps the input action to execute it in "AwaitMode".
        /// </summary>
        /// <param name="action">Action to execute.</param>
        public static void ExecuteWithEnforcedAwaitMode(Action action)
        {
            if (action == null)
            {
                return;
            }

            // The previous value is saved so that nested calls each restore what they found, and
            // the finally block restores it even when the action throws. The catch rethrows the
            // exception unchanged.
            bool isInAwaitMode = NumberingSchema.EnforceAwaitMode;
            try
            {
                NumberingSchema.EnforceAwaitMode = true;
                action();
            }
            catch
            {
                throw;
            }
            finally
            {
                NumberingSchema.EnforceAwaitMode = isInAwaitMode;
            }
        }

        public static IList<NumberedReferenceInfo> GetFilteredReferencesInfos(Document document, IList<Reference> references)
        {
            var infos = new List<NumberedReferenceInfo>();
            foreach (NumberedReferenceInfo reference in NumberingSchema.GetNumberingInfoForReferences(document, references))
            {
                // Two infos count as duplicates when they share parameter id, partition name and
                // schema id. The first one seen is kept, and input order is preserved.
                if (infos.FindIndex((r) => r.NumberingParameterId == reference.NumberingParameterId && r.PartitionName == reference.PartitionName && r.NumberingSchemaId == reference.NumberingSchemaId) == -1)
                {
                    infos.Add(reference);
                }
            }
            return infos;
        }

        /// <summary>
        /// Keeps the input categories whose element id is in the schema's set. Repeated inputs
        /// collapse into one entry in the returned set.
        /// </summary>
        public static HashSet<BuiltInCategory> GasCategoriesWithBuiltInMatching(IList<BuiltInCategory> categoryIds)
        {
            var catWithBip = NumberingSchema.GetCategoriesWitheBuiltInMatching();
            var cw = new HashSet<BuiltInCategory>();
            foreach (BuiltInCategory bip in categoryIds)
            {
                if (catWithBip.Contains(bip.ToElementId()))
                {
                    cw.Add(bip);
                }
            }
            return cw;
        }

        public static string ComposeJournalingId(string elementName, string controlName)
        {
            // Splitting with a null separator splits on whitespace, so "Mark Number" becomes
            // "MarkNumber".
            elementName = string.Join("", elementName.Split((string[])null, StringSplitOptions.RemoveEmptyEntries)); //remove whitespaces
            return elementName + "_" + controlName;
        }
    }
}
