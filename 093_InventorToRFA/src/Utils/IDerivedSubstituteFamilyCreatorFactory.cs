/*
 * Hands out the six creators used to build a family's parameters, transforms, geometry,
 * connectors, links and descriptions. DerivedSubstituteFamilyCreatorFactory returns a new one per
 * call.
 */
namespace InventorToRFA.Utils
{
    internal interface IDerivedSubstituteFamilyCreatorFactory
    {
        IFamilyParameterCreator GetFamilyParameterCreator();
        IMatrixCreator GetMatrixCreator();
        IDerivedSubstituteGeometriesCreator GetGeometriesCreator();
        IConnectorCreator GetConnectorCreator();
        IConnectorLinkCreator GetConnectorLinkCreator();
        IComponentDescriptionCreator GetComponentDescriptionCreator();
    }
}
