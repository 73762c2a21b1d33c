/*
 * Keeps per-document geometry in one static DirectContext3DViewerServer and registers that server
 * with Revit's DirectContext3D external service. The SetData overloads append geometry sets to the
 * server's PerDocumentData dictionary, keyed by Document, and ClearData removes them by document,
 * by ID or all at once. OnStartup hooks DocumentClosing so a closing document's data is dropped,
 * RegisterServers adds and activates the server once, and OnShutdown removes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.UI;
using static Autodesk.Revit.Addin.FormaAnalysisUI.Utils;

namespace Autodesk.Revit.Addin.FormaAnalysisUI
{

    public class DirectContext3DViewer
    {
        internal static DirectContext3DPerDocumentData SetData(Document document, List<XYZ> points, List<int> indices, List<double> values, double min, double max, ColorData colorData,
            Outline boundingBox)
        {
            // Point lists longer than 65535 are rejected before any data is built, so the caller
            // gets null and nothing is stored.
            if (points.Count > 65535)
            {
                return null;
            }

            var perDocData = new DirectContext3DPerDocumentData();
            perDocData.SetData(points, indices, values, min, max, colorData, boundingBox);
            // A missing or null list for this document starts a new list; otherwise the set is
            // appended, so repeated calls accumulate sets rather than replacing them.
            if (!s_directContext3DViewerServer.PerDocumentData.ContainsKey(document) ||
                s_directContext3DViewerServer.PerDocumentData[document] == null)
                s_directContext3DViewerServer.PerDocumentData[document] = new List<DirectContext3DPerDocumentData> { perDocData };
            else
                s_directContext3DViewerServer.PerDocumentData[document].Add(perDocData);
            return perDocData;
        }

        /// <summary>
        /// The id tags the set so that ClearData(document, id) can remove it alone; the default
        /// int.MaxValue matches ClearData's remove-everything value, so untagged sets go only when
        /// the whole document is cleared.
        /// </summary>
        public static void SetData(Document document, List<XYZ> points, List<int> indices, Color color, uint transparencyLevel, Outline boundingBox, int id = int.MaxValue)
        {
            if (points.Count > 65535)
            {
                return;
            }
            
            var perDocData = new DirectContext3DPerDocumentData();
            perDocData.SetData(points, indices, color, transparencyLevel, boundingBox, id);
            if (!s_directContext3DViewerServer.PerDocumentData.ContainsKey(document) || s_directContext3DViewerServer.PerDocumentData[document] == null)
                s_directContext3DViewerServer.PerDocumentData[document] = new List<DirectContext3DPerDocumentData> { perDocData };
            else
                s_directContext3DViewerServer.PerDocumentData[document].Add(perDocData);
        }

        /// <summary>
        /// Returns true only when the document has a stored list and every given slice is found in
        /// it by List.Contains; null or empty inputs, an unknown document or a null list give
        /// false.
        /// </summary>
        internal static bool Holds(Document document, List<DirectContext3DPerDocumentData> slices)
        {
            if (document == null || slices == null || slices.Count == 0)
            {
                return false;
            }

            if (!s_directContext3DViewerServer.PerDocumentData.TryGetValue(document, out var slicesPerDocument))
            {
                return false;
            }

            if (slicesPerDocument == null)
            {
                return false;
            }

            foreach (var slice in slices)
            {
                if (!slicesPerDocument.Contains(slice))
                {
                    return false;
                }
            }

            return true;
        }

        public static void ClearData(Document document, int id = int.MaxValue)
        {
            if (document == null || !document.IsValidObject) return;
            if (s_directContext3DViewerServer.PerDocumentData.ContainsKey(document))
            {
                // int.MaxValue drops the document's whole entry; any other id keeps only the sets
                // whose ID differs, e.g. with sets tagged 1, 2, 1 and id 1, only the set tagged 2
                // remains.
                if (id == int.MaxValue) s_directContext3DViewerServer.PerDocumentData.Remove(document);
                else
                {
                    s_directContext3DViewerServer.PerDocumentData[document] =
                        s_directContext3DViewerServer.PerDocumentData[document].FindAll(x => !(x.ID == id)).ToList();
                }
            }   
        }

        public static void ClearData()
        {
            s_directContext3DViewerServer.PerDocumentData.Clear();
        }

        public static void RegisterServers()
        {
            // After the first successful registration repeated calls do nothing; if the service
            // cannot be fetched as a MultiServerService the flag stays false and a later call
            // tries again.
            if (s_isServerRegistered) return;

            var serviceId = ExternalServices.BuiltInExternalServices.DirectContext3DService;
            var registry = ExternalServiceRegistry.GetService(serviceId) as MultiServerService;
            if (registry == null)
            {
                return;
            }
            
            var activeServers = registry.GetActiveServerIds();
            // The server is added and made active only when its ID is not already among the active
            // servers, and the servers that were already active stay active.
            if (activeServers == null || !activeServers.Contains(s_directContext3DViewerServer.GetServerId()))
            {
                registry.AddServer(s_directContext3DViewerServer);

                activeServers.Add(s_directContext3DViewerServer.GetServerId());
                registry.SetActiveServers(activeServers);
            }
            
            s_isServerRegistered = true;
        }

        private static void UnregisterServers()
        {
            if (!s_isServerRegistered) return;
            
            var serviceId = ExternalServices.BuiltInExternalServices.DirectContext3DService;
            var registry = ExternalServiceRegistry.GetService(serviceId) as MultiServerService;
            if (registry == null)
            {
                return;
            }

            // Every registered server of type DirectContext3DViewerServer is removed, not only the
            // static instance, and the flag is reset so RegisterServers can run again.
            foreach (var serverId in registry.GetRegisteredServerIds())
            {
                if (!(registry.GetServer(serverId) is DirectContext3DViewerServer server)) continue;
                registry.RemoveServer(serverId);
            }
            
            s_isServerRegistered = false;
        }
        
        public static void OnDocumentClosing(object sender, DocumentClosingEventArgs args)
        {
            ClearData(args.Document, int.MaxValue);
        }

        public static void OnShutdown(UIControlledApplication application)
        {
            UnregisterServers();
        }

        public static void OnStartup(UIControlledApplication application)
        {
            application.ControlledApplication.DocumentClosing += OnDocumentClosing;
        }

        /// <summary>
        /// Single server instance whose PerDocumentData all the static methods read and write.
        /// </summary>
        static DirectContext3DViewerServer s_directContext3DViewerServer = new DirectContext3DViewerServer();
        static bool s_isServerRegistered = false;
    }
}
