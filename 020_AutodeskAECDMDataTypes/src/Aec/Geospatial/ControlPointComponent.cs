/*
 * Names a control point and links its 3D coordinates to a geolocation through a data reference.
 * All three arguments are stored as given, under the control-point keys.
 */
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.DataTypes.Math;
using Autodesk.AECDM.TraversalAPI;

namespace Autodesk.AECDM.DataTypes.Aec.Geospatial;
public sealed class ControlPointComponent : Utility.GenericComplexSingle
{

    public ControlPointComponent(string name, Point3d coordinates, Data.Reference referenceGeolocation) : base(TypeIds.Aec.Geospatial.Component.ControlPoint)
    {
        AddProperty(PropertyKeys.Component_ControlPoint_Name, new PrimitiveSingle<string>(name));
        AddProperty(PropertyKeys.Component_ControlPoint_Coordinates, coordinates);
        AddProperty(PropertyKeys.Component_ControlPoint_ReferenceGeolocation, referenceGeolocation);
    }
}
