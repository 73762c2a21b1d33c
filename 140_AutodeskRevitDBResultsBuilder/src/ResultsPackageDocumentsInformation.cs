/*
 * Keeps per-document results information keyed by a document unique id string, and offers lookup,
 * membership and removal by that id. Each method scans Keys one by one with string equality
 * instead of using the dictionary's hashed lookup, so a null id matches nothing and the method
 * returns null or false. Removal empties the entry's descriptor, filtered-descriptor and
 * asked-provider collections before dropping the entry.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.ExtensibleStorage;


namespace Autodesk.Revit.DB.ResultsBuilder
{
    internal class ResultsPackageDocumentsInformation : Dictionary<string, ResultsPackageDocumentInformation>
    {
        #region Public Members
        public ResultsPackageDocumentInformation GetDocumentInformation(string documentUniqueId)
        {
            foreach (string key in Keys)
            {
                if (key == documentUniqueId)
                {
                    return this[key];
                }
            }

            return null;
        }        
        
        /// <summary>
        /// Derives the id from the Document through ResultsAccess.GetDocumentUniqueId, then scans
        /// the keys the same way as the string overload.
        /// </summary>
        public ResultsPackageDocumentInformation GetDocumentInformation(Document document)
        {            
            string documentUniqueId = ResultsAccess.GetDocumentUniqueId(document);
            
            foreach (string key in Keys)
            {
                if (key == documentUniqueId)
                {
                    return this[key];
                }
            }
            return null;
        }

        public bool RemoveDocumentInformation(string documentUniqueId)
        {
            string removeKey = null;
            // The matching key is recorded and the loop exited before removal, because removing
            // inside a foreach over Keys would invalidate the enumerator.
            foreach (string key in Keys)
            {
                if (key == documentUniqueId)
                {
                    removeKey = key;
                    break;
                }
            }

            if (removeKey != null)
            {
                // Each collection is cleared only when it is non-null, so an entry with missing
                // collections is still removed.
                if (this[removeKey].Descriptors != null)
                {
                    this[removeKey].Descriptors.Clear();
                }

                if (this[removeKey].FilteredDescriptors != null)
                {
                    this[removeKey].FilteredDescriptors.Clear();
                }

                if (this[removeKey].AskedProviders != null)
                {
                    this[removeKey].AskedProviders.Clear();
                }

                Remove(removeKey);

                return true;
            }

            // No key matched, so the dictionary is left unchanged.
            return false;
        }

        public bool ContainsDocumentInformation(string documentUniqueId)
        {
            foreach (string key in Keys)
            {
                if (key == documentUniqueId)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
