using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using DB = Autodesk.Revit.DB;


// Currently, this class is used to indicate if the doc is being saved. 
// The cases when the doc changed event will be triggered during saving doc should be ignored.  
// Adding the Property to RevitFileUpdater class is straightforward, 
// but the RevitFileUpdater::OnRevitUIControlledDocChangedEvent() is currently fired multiple times upon docs saving, 
// which will hurt performance if we have to check if doc saving every time.
// The side effect of binding Property for this class seems acceptable.

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// Per-document flags, keyed by the Revit Document instance. Entries exist only between Add and
    /// Remove.
    /// </summary>
    internal class RvtDocumentState
    {
        internal DB.Document RvtDoc { get; set; }
        internal bool DocSaving { get; set; }
        internal bool DocSynchronizingWithCentral { get; set; }


        /// <summary>
        /// This map is static and unsynchronized, so every call is assumed to come from the same
        /// thread.
        /// </summary>
        static private Dictionary<DB.Document, RvtDocumentState> _states =
            new Dictionary<DB.Document, RvtDocumentState>();



        internal static RvtDocumentState GetState(DB.Document doc)
        {
            // Returns null when the document has no entry, or when the lookup throws.
            RvtDocumentState state = null;
            try
            {
                _states.TryGetValue(doc, out state);
            }
            catch (Exception)
            {
                // Downstream Revit code might throw.
            }
            return state;
        }

        /// <summary>
        /// Calling Add twice for the same document keeps the first state and its flags.
        /// </summary>
        internal static void Add(DB.Document doc)
        {
            var state = GetState(doc);
            if (state == null)
            {
                state = new RvtDocumentState();
                state.RvtDoc = doc;
                _states.Add(doc, state);
            }
        }

        internal static void Remove(DB.Document doc)
        {
            // Removing a document that has no entry does nothing.
            _states.Remove(doc);
        }

        internal static bool HasStateFor(DB.Document doc)
        {
            return _states.ContainsKey(doc);
        }

    }
}
