/*
 * Chooses a converter by first sorting the object into one category and then asking the
 * view-specific subclass for that category's converter. The result is null when no category fits
 * or the subclass declines.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;

namespace IFCPlugin
{
  abstract class ObjectConverterFactory
  {
    protected abstract ObjectConverter getBeamConverter(FilerObject objAS);
    protected abstract ObjectConverter getPlateConverter(FilerObject objAS);
    protected abstract ObjectConverter getWeldConverter(FilerObject objAS);
    protected abstract ObjectConverter getBoltConverter(FilerObject objAS);
    protected abstract ObjectConverter getConnectorConverter(FilerObject objAS); 
    protected abstract ObjectConverter getGridConverter(FilerObject objAS);
    protected abstract ObjectConverter getSpecialPartConverter(FilerObject objAS);
    public ObjectConverter getIFCConverter(FilerObject objAS)
    {
      ObjectConverter conv = null;

      // The tests run in order and the first match decides, so an object that is both a Beam and
      // another listed type is handled as a beam.
      if (objAS is Beam)
      {
        conv = getBeamConverter(objAS);
      }
      else if(objAS is PlateBase)
      { 
        conv = getPlateConverter(objAS);
      }
      else if (objAS is WeldPattern)
      {
        conv = getWeldConverter(objAS);
      }
      else if (objAS is ScrewBoltPattern)
      {
        conv = getBoltConverter(objAS);
      }
      else if (objAS is Connector)
      {
        conv = getConnectorConverter(objAS);
      }
      else if (objAS is Grid)
      {
        conv = getGridConverter(objAS);
      }
      else if (objAS is SpecialPart)
      {
        conv = getSpecialPartConverter(objAS);
      }
      return conv;
    }
  }
}
