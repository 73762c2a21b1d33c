// Stand-in for the CAD host's managed proxy layer: MechanicalEquipmentSetProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class MechanicalEquipmentSetProxy : ElementProxy
{
    protected MechanicalEquipmentSetProxy() { }
    public MechanicalEquipmentSetProxy(void* native) : base(native) { }
    public MechanicalEquipmentSetProxy(void* native, bool owned) : base(native, owned) { }
}
