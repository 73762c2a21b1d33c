/*
 * Caches one annotation geometry collector per target element, alongside the Guid given at
 * construction.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace BendingDetails.Utils
{
    public class BendingDetailAnnotationGeometryCollectorDocumentSet
    {
        public BendingDetailAnnotationGeometryCollectorDocumentSet(Guid documentCreationId)
        {
            DocumentCreationId = documentCreationId;
        }

        Dictionary<ElementId, BendingDetailAnnotationGeometryCollector> 
            AnnotationGeometryCollector { get; set; } = 
                new Dictionary<ElementId, BendingDetailAnnotationGeometryCollector>();
        public Guid DocumentCreationId { get; private set; }
        /// <summary>
        /// A collector is created through CreateCollector only on the first request for a target
        /// id. Later calls return that same instance, whatever document is passed.
        /// </summary>
        public BendingDetailAnnotationGeometryCollector GetOrCreateCollector(Document document, ElementId targetId)
        {
            BendingDetailAnnotationGeometryCollector returnCollector;
            if (!AnnotationGeometryCollector.TryGetValue(targetId, out returnCollector))
            {
                returnCollector = BendingDetailAnnotationGeometryCollector.CreateCollector(document, targetId);
                AnnotationGeometryCollector.Add(targetId, returnCollector);
            }
            return returnCollector;
        }

        /// <summary>
        /// Dictionary.Remove ignores an absent id, so removing twice has no effect. The next
        /// request for that id builds a fresh collector.
        /// </summary>
        public void RemoveCollector(ElementId targetId)
        {
            AnnotationGeometryCollector.Remove(targetId);
        }
    }
}
