/*
 * Base for converters that turn one model object, fixed at construction and read by subclasses
 * through ASObject, into an IFC product.
 */
using System;
using Autodesk.AdvanceSteel.CADAccess;
using IFC2X3;

namespace IFCPlugin
{
  internal abstract class ObjectConverter
  {   
    private FilerObject _ASObject;
    protected FilerObject ASObject
    {
      get { return _ASObject; }
    }

    public ObjectConverter(FilerObject objAS)
    {
      _ASObject = objAS;
    }
   
    public abstract IfcProduct Convert();
    public abstract FilerObject.eObjectType GetElementType();
    protected abstract IfcProduct CreateIfcProduct();
    protected abstract void AddProperties(IfcProduct ifcElem);
  }
}
