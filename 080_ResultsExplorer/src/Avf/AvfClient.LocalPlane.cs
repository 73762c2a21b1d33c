using Autodesk.Revit.DB;
using System;

namespace ResultsExplorer.Avf
{
    public abstract partial class AvfClient
    {
        /// <summary>
        /// Local system of a curve at a parameter (normalized): X along the curve, Y horizontal
        /// (global Y for a vertical curve), Z up; the origin is the point on the curve.
        /// </summary>
        protected static Transform GetLocalPlane(Curve curve, Element element, double parameter)
        {
            Transform derivatives = curve.ComputeDerivatives(parameter, true);
            XYZ axisX = derivatives.BasisX.Normalize();
            XYZ axisY = XYZ.BasisZ.CrossProduct(axisX);
            axisY = axisY.GetLength() < 1e-9 ? XYZ.BasisY : axisY.Normalize();
            XYZ axisZ = axisX.CrossProduct(axisY).Normalize();

            Transform plane = Transform.Identity;
            plane.Origin = curve.Evaluate(parameter, true);
            plane.BasisX = axisX;
            plane.BasisY = axisY;
            plane.BasisZ = axisZ;
            return plane;
        }
    }
}
