/*
 * Maps objects to fabrication-view converters only for straight beams, non-folded plates, welds,
 * bolts and grids. Every other object gets null, and ObjectExport leaves it out of the results.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;

namespace IFCPlugin
{
  class ObjectConverterFabricationViewFactory : ObjectConverterFactory
  {    
    protected override ObjectConverter getBeamConverter(FilerObject objAS)
    {
      if (objAS is StraightBeam)
      {
        return new BeamConverterFabricationView(objAS as Beam);
      }
      return null;
    }

    protected override ObjectConverter getPlateConverter(FilerObject objAS)
    {
      // Tested before Plate, so a folded plate returns null even if it also matches the Plate
      // test.
      if (objAS is FoldedPlate)
      {
        return null;
      }
      else if (objAS is Plate)
      {
        return new PlateConverterFabricationView(objAS as Plate);
      }
      return null;
    }

    protected override ObjectConverter getWeldConverter(FilerObject objAS)
    {
      return new WeldConverterFabricationView(objAS as WeldPattern);
    }

    protected override ObjectConverter getBoltConverter(FilerObject objAS)
    {
      return new BoltConverterFabricationView(objAS as ScrewBoltPattern);
    }

    protected override ObjectConverter getGridConverter(FilerObject objAS)
    {
      return new GridConverterFabricationView(objAS as Grid);
    }

    protected override ObjectConverter getSpecialPartConverter(FilerObject objAS)
    {
      return null;
    }

    protected override ObjectConverter getConnectorConverter(FilerObject objAS)
    {
      return null;
    }
  }
}
