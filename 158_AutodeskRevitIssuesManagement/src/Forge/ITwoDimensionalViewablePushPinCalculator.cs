/*
 * Converts an xy coordinate, using a viewable's 2D transforms, into a Revit push-pin coordinate.
 */
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.Forge;

public interface ITwoDimensionalViewablePushPinCalculator
{
    double[] CalculateRevitPushPinCoordinate(TwoDimensionalViewableTransforms viewableTransforms, double[] xyAccUnitCoordinate);
}
