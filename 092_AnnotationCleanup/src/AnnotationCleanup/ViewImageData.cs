/*
 * Pairs a Revit view with a model-to-bitmap transform and exposes both through lowercase Json.NET
 * property names, so serializing it yields the view's id and name plus the transform's basis
 * vectors and origin.
 */
using Autodesk.Revit.DB;


using Newtonsoft.Json;

namespace AnnotationCleanup
{
  class ViewImageData
  {
    /// <summary>
    /// These private fields carry no JSON name; each getter below reads them when called, so output
    /// reflects their state at serialization time.
    /// </summary>
    Transform ModelToBitmapTrf;
    View ViewElem;

    public ViewImageData( View view, Transform modelToBitmapTrf )
    {
      ViewElem = view;
      ModelToBitmapTrf = modelToBitmapTrf;
    }

    [JsonProperty( PropertyName = "id" )]
    public long Id
    {
      get { return ViewElem.Id.Value; }
    }

    [JsonProperty( PropertyName = "name" )]
    public string Name
    {
      get { return ViewElem.Name; }
    }

    [JsonProperty( PropertyName = "basisX" )]
    public XYZ BasisX
    {
      get { return ModelToBitmapTrf.BasisX; }
    }

    [JsonProperty( PropertyName = "basisY" )]
    public XYZ BasisY
    {
      get { return ModelToBitmapTrf.BasisY; }
    }

    [JsonProperty( PropertyName = "basisZ" )]
    public XYZ BasisZ
    {
      get { return ModelToBitmapTrf.BasisZ; }
    }

    [JsonProperty( PropertyName = "origin" )]
    public XYZ Origin
    {
      get { return ModelToBitmapTrf.Origin; }
    }
  }
}
