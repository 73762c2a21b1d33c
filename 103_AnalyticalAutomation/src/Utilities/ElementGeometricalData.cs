using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace AnalyticalAutomation.Utilities
{
    /// <summary>
    /// DTO class to store computed Thickness and Width values for an element. 
    /// Id can be Element/Wall/Floor Id or TypeId to use to lookup cached data if available.
    /// </summary>
    public class ElementGeometricalData
    {
        /// <summary>
        /// Element Id or TypeId for comparison.
        /// </summary>
        public long Id { get; private set; } = ElementId.InvalidElementId.Value;

        /// <summary>
        /// Computed value of the element thickness.
        /// </summary>
        private double _thickness = -1.0;

        /// <summary>
        /// Computed value of the element width.
        /// </summary>
        private double _width = -1.0;

        /// <summary>
        /// Gets tolerance based on the element thickness.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static double GetTolerance(Element element, 
                                          Dictionary<long, ElementGeometricalData> geomDataDict)
        {
            // The tolerance is derived from the cached thickness, so elements of one type share
            // the same tolerance once the dictionary holds their entry.
            return AdjustmentUtilities.GetSurroundingTolerance(element, ElementGeometricalData.GetThickness(element, geomDataDict));
        }

        /// <summary>
        /// Gets the thickness of the element.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static double GetThickness(Element element,
                                          Dictionary<long, ElementGeometricalData> geomDataDict)
        {
            // Returns -1.0 when the element is null, so callers must treat a negative thickness as
            // "not available".
            var data = GetOrComputeGeometricalData(element, geomDataDict);
            if (data == null)
                return -1.0;
            return data._thickness;
        }

        /// <summary>
        /// Gets the width of the element.
        /// 
        /// Note, for columns, width is the maximum value from width and depth and thickness is the minimum value.
        /// It can be also applied to other single wall-like families,
        /// i.e., columns, pillars, mullions and stairs stringers/treads.
        /// 
        /// For floors, thickness is the computed value of the floor thickness.
        /// In case of beams, width is based on the cross-section values,
        /// and thickness is the minimum value from width and depth.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static double GetWidth(Element element,
                                      Dictionary<long, ElementGeometricalData> geomDataDict)
        {
            // Uses the same cache entry as GetThickness, so asking for the width after the
            // thickness costs no second computation.
            var data = GetOrComputeGeometricalData(element, geomDataDict);
            if (data == null)
                return -1.0;
            return data._width;
        }

        /// <summary>
        /// Elements with a type share one key, so every wall of a type reuses one cache entry;
        /// untyped elements fall back to their own Id.
        /// </summary>
        public static long GetGeometricalDataKey(Element element)
        {
            if (element is null)
                return -1L;

            // initialize with the element Id (default)
            long id = element.Id.Value;

            // get the element type Id
            ElementId typeId = element.GetTypeId();
            // Type and element Ids both become longs here, so a type Id and an unrelated element
            // Id with the same value would share one entry in the same dictionary.
            if (typeId != ElementId.InvalidElementId)
            {
                // use element type id as a key in case of element, which supports types
                id = typeId.Value;
            }

            return id;
        }

        /// <summary>
        /// Gets the cached data for the element, computing and caching it when not available.
        /// Without a dictionary the data is computed each time.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="geomDataDict"></param>
        /// <returns></returns>
        private static ElementGeometricalData? GetOrComputeGeometricalData(Element element, 
                                                                           Dictionary<long, ElementGeometricalData> geomDataDict)
        {
            if (element is null)
                return null;

            // The key is resolved before the lookup so that every instance of a type hits the same
            // cached entry.
            long id = GetGeometricalDataKey(element);

            ElementGeometricalData? data = null;

            // compute data if not available
            if (geomDataDict is null 
                || geomDataDict.ContainsKey(id) == false)
            {
                // Each new key is computed exactly once per dictionary; later calls return the
                // stored object, even if the element has changed since.
                data = ComputeGeometricalData(id, element);
                geomDataDict?.Add(id, data);
            }

            // Without a dictionary, the freshly computed value is returned directly and nothing is
            // cached.
            if (geomDataDict is null)
                return data;

            return geomDataDict[id];
        }

        /// <summary>
        /// The key parameter is stored as given, so callers using the cache should pass the key
        /// from GetGeometricalDataKey.
        /// </summary>
        public static ElementGeometricalData? ComputeGeometricalData(long key, 
                                                                     Element element, 
                                                                     bool useOnlyStructuralLayer = true)
        {
            if (element is null)
                return null;

            // compute thickness and width values
            Tuple<double, double> data = AdjustmentUtilities.ComputeThickness(element, useOnlyStructuralLayer);

            // Item1 of the computed pair is the thickness and Item2 is the width.
            return new ElementGeometricalData()
            {
                Id = key,
                _thickness = data.Item1,
                _width = data.Item2
            };
        }
    }
}
