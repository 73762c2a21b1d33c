// Stand-in for the steel host's modelling API: the base of parts and compound structures that carry position numbers.
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class MainAlias : ActiveConstructionElement
    {
        public string Material { get; set; } = "";
        public bool IsMainPart { get; set; } = true;
        public string PreliminaryPartNumber { get; set; } = "";
        public string SinglePartNumber { get; set; } = "";
        public string MainPartNumber { get; set; } = "";
        /// <summary>Delivery date as text; null when none is set.</summary>
        public string DeliveryDate { get; set; }

        public string GetSinglePartPositionNumber() => SinglePartNumber;

        public string GetMainPartPositionNumber() => MainPartNumber;

        public void GetNumberingStatus(ref bool numberable, ref bool individuallyNumbered)
        {
            numberable = true;
            individuallyNumbered = false;
        }

        /// <summary>The ids of the parts joined to this one (the parts a compound structure is made of).</summary>
        public virtual void GetConnectedObjects(out System.Collections.Generic.IEnumerable<CADLink.Database.ObjectId> ids, AtomicElement.eAssemblyLocation location = AtomicElement.eAssemblyLocation.kAll)
        {
            ids = new System.Collections.Generic.List<CADLink.Database.ObjectId>();
        }

        /// <summary>The part's volume (mm³).</summary>
        public double Volume { get; set; }
    }
}
