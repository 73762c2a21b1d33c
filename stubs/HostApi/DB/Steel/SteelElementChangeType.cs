// Stand-in for the CAD host's steel API: the kinds of change the host asks the steel model link to make on steel objects.
namespace Autodesk.Revit.DB.Steel
{
    public enum SteelElementChangeType
    {
        kTransformBy,
        kPropChanged,
        kDelete,
        kUpdateBeam,
        kSetUserPointPosition,
        kCreateJoint,
        kCreateCustomJoint,
        kJointTypeOrInputChanged,
        kCustomJointTypeOrInputChanged,
        kJointDlgChange,
        kJointDesignModuleCheck,
        kJointDesignModulePresize,
        kJointDesignEffortsChanged,
        kJointDesignModuleChanged,
        kJointDesignModuleUseDetailedTorsorsChanged,
        kJointDesignParameterChanged
    }
}
