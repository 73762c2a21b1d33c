// Stand-in for the CAD host's managed proxy layer: MechanicalEquipmentSetTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class MechanicalEquipmentSetTypeProxy : ElementTypeProxy
{
    protected MechanicalEquipmentSetTypeProxy() { }
    public MechanicalEquipmentSetTypeProxy(void* native) : base(native) { }
    public MechanicalEquipmentSetTypeProxy(void* native, bool owned) : base(native, owned) { }
}
