// Stand-in for the family builder's interface library: RevitFamilyTemplateType, the kinds of family template.
public enum RevitFamilyTemplateType
{
    GenericModel,
    GenericModelFaceBased,
    MechanicalEquipment
}
