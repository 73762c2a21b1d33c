/*
 * GeolocationData is a mutable bag of the fields that every geolocation shares. Geolocation reads
 * it once in its constructor and turns each field into a property on a complex value whose type id
 * the subclass chooses. The basic, advanced, engineering and derived geolocations each pass their
 * own id, then add their specific properties after this base constructor has run. Reassigning a
 * GeolocationData property later does not change what was added.
 */
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.DataTypes.Geometry;
using Autodesk.AECDM.DataTypes.Math;
using Autodesk.AECDM.DataTypes.Utility;
using Autodesk.AECDM.TraversalAPI;

namespace Autodesk.AECDM.DataTypes.Aec.Geospatial;
public class GeolocationData
{
    public GeolocationData(string name, CrsEncodingSet primaryCoordinateReferenceSystem, string linearUnit, BoundingBox3d extent, GenericComplexArray<Point3d>? fitPoints = null, string description = null)
    {
        Name = name;
        PrimaryCoordinateReferenceSystem = primaryCoordinateReferenceSystem;
        LinearUnit = linearUnit;
        Extent = extent;
        FitPoints = fitPoints;
        Description = description;
    }

    public string Name { get; set; }

    public CrsEncodingSet PrimaryCoordinateReferenceSystem { get; set; }

    public string LinearUnit { get; set; }

    public BoundingBox3d Extent { get; set; }

    public GenericComplexArray<Point3d> FitPoints { get; set; }

    public string Description { get; set; }
}

public class Geolocation : GenericComplexSingle
{
    public Geolocation(GeolocationData data, string geolocationType) : base(geolocationType)
    {
        AddProperty(PropertyKeys.Geolocation_Name, new PrimitiveSingle<string>(data.Name));
        AddProperty(PropertyKeys.Geolocation_PrimaryCoordinateReferenceSystem, data.PrimaryCoordinateReferenceSystem);
        AddProperty(PropertyKeys.Geolocation_LinearUnit, new PrimitiveSingle<string>(data.LinearUnit));
        AddProperty(PropertyKeys.Geolocation_Extent, data.Extent);
        // Fit points and description are optional, and only null leaves them out. An empty
        // description string is still written, unlike the IsNullOrEmpty checks used by Reference.
        if (data.FitPoints is not null)
        {
            AddProperty(PropertyKeys.Geolocation_FitPoints, data.FitPoints);
        }
        if (data.Description is not null)
        {
            AddProperty(PropertyKeys.Geolocation_Description, new PrimitiveSingle<string>(data.Description));
        }
    }
}
