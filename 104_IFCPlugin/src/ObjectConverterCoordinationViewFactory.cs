/*
 * Maps each model object to its coordination-view converter, covering beams, plates, walls, slabs,
 * footings, welds, bolts, connectors, grids and special parts. Within each method the first
 * matching type test wins, so an object matching several tested classes gets the earlier
 * converter. An object matching none returns null, and ObjectExport then skips it.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;

namespace IFCPlugin
{
  class ObjectConverterCoordinationViewFactory : ObjectConverterFactory
  {   
    protected override ObjectConverter getBeamConverter(FilerObject objAS)
    {
      // Straight beams are wrapped as plain Beam. Concrete, bent and poly beams each get their own
      // converter.
      if (objAS is StraightBeam)
      {
        return new BeamConverterCoordinationView(objAS as Beam);
      }
      else if (objAS is ConcreteBeam)
      {
        return new ConcreteBeamConverterCoordinationView(objAS as ConcreteBeam);
      }
      else if (objAS is BentBeamBase)
      {
        return new BeamCurvedConverterCoordinationView(objAS as BentBeamBase);
      }
      else if (objAS is PolyBeam)
      {
        return new BeamPolyConverterCoordinationView(objAS as PolyBeam);
      }
      return null;
    }

    protected override ObjectConverter getPlateConverter(FilerObject objAS)
    {
      if (objAS is FoldedPlate)
      {
        return new FoldedPlateConverterCoordinationView(objAS as FoldedPlate);
      }
      else if (objAS is FootingIsolated)
      {
        return new FootingIsolatedConverterCoordinationView(objAS as FootingIsolated);
      }
      else if (objAS is Wall)
      {
        return new WallConverterCoordinationView(objAS as Wall);
      }
      else if (objAS is Plate)
      {
        return new PlateConverterCoordinationView(objAS as Plate);
      }
      else if (objAS is Slab)
      {
        return new SlabConverterCoordinationView(objAS as Slab);
      }
      return null;
    }

    protected override ObjectConverter getWeldConverter(FilerObject objAS)
    {
      // These category methods create a converter unconditionally, using an as-cast on the object
      // the base factory already classified.
      return new WeldConverterCoordinationView(objAS as WeldPattern);
    }

    protected override ObjectConverter getBoltConverter(FilerObject objAS)
    {
      return new BoltConverterCoordinationView(objAS as ScrewBoltPattern);
    }

    protected override ObjectConverter getConnectorConverter(FilerObject objAS)
    {
      return new ConnectorConverterCoordinationView(objAS as Connector);
    }

    protected override ObjectConverter getGridConverter(FilerObject objAS)
    {
      return new GridConverterCoordinationView(objAS as Grid);
    }

    protected override ObjectConverter getSpecialPartConverter(FilerObject objAS)
    {
      return new SpecialPartConverterCoordinationView(objAS as SpecialPart);
    }
  }
}
