/*
 * Declares what a data source must supply to its callers: an element reference and geometry,
 * either a single element or several element ids with point indices, and, for each measure index,
 * an id, name, style key, unit details, scale factor, vector flag, display kind, absolute maximum
 * and value arrays.
 */
using ResultsExplorer.Sdx;

namespace ResultsExplorer.Avf;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ResultsExplorer;
using Autodesk.Revit.DB.Structure;

public interface IAvfClientData
{
    Reference ElementReference();
    /// <summary>
    /// The long-id overloads take ids of the same type that MultipleElementIds returns.
    /// </summary>
    Reference ElementReference(long idRevit);
    GeometryObject ElementGeometry();
    GeometryObject ElementGeometry(long idRevit);
    bool IsMultipleElementMode();
    long[] MultipleElementIds();
    int[] MultipleElementPointIndices(long idRevit);
    int PhysicalMeasureCount();

    string PhysicalMeasureId(int index);
    string PhysicalMeasureName(int index);
    StyleKey PhysicalMeasureStyleName(int index);

    string PhysicalMeasureUnitName(int index);
    double PhysicalMeasureScaleFactor(int index);
    bool IsPhysicalMeasureVector(int index);
    XYZ PhysicalMeasureVector(int index);
    SdxData.EDisplaType PhysicalMeasureDisplay(int index);
    double PhysicalMeasureAbsoluteMaximum(int index);
    List<KeyValuePair<string, double>> PhysicalMeasureUnits(int index);
    XYZ[] Points();
    XYZ[] MojeNowePunkty(int index);
    /// <summary>
    /// A jagged array in which each row is a separate double array.
    /// </summary>
    double[][] PhysicalMeasureValues(int index);
    XYZ[] ValueDeformation();
    ElementId ElementId();
    ElementFilter FilterRule();
}
