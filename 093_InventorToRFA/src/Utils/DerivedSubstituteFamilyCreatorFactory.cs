/*
 * Builds a new creator on each Get call. Every creator receives the same element manager and
 * object factory that were given to the constructor. Creators from one factory therefore work
 * through one document's factory and one shared element registry.
 */
namespace InventorToRFA.Utils
{
    /// <summary>
    /// Makes the creators of one family document, sharing its element manager and object factory.
    /// </summary>
    internal class DerivedSubstituteFamilyCreatorFactory : IDerivedSubstituteFamilyCreatorFactory
    {
        private readonly IRevitElementManager _revitElementManager;
        private readonly IRevitObjectFactory _revitObjectFactory;
        private readonly IRevitParameterUtil _revitParameterUtil;

        public DerivedSubstituteFamilyCreatorFactory(IRevitElementManager revitElementManager, IRevitObjectFactory revitObjectFactory, IRevitParameterUtil revitParameterUtil)
        {
            _revitElementManager = revitElementManager;
            _revitObjectFactory = revitObjectFactory;
            _revitParameterUtil = revitParameterUtil;
        }

        public IFamilyParameterCreator GetFamilyParameterCreator() { return new FamilyParameterCreator(_revitObjectFactory, _revitElementManager); }

        public IMatrixCreator GetMatrixCreator() { return new MatrixCreator(_revitObjectFactory); }

        public IDerivedSubstituteGeometriesCreator GetGeometriesCreator() { return new DerivedSubstituteGeometriesCreator(_revitObjectFactory); }

        public IConnectorCreator GetConnectorCreator()
        {
            // Only the connector creator gets the parameter utility. It also gets its own
            // ConnectorLocationCreator over the same object factory.
            return new ConnectorCreator(_revitObjectFactory, _revitElementManager, new ConnectorLocationCreator(_revitObjectFactory), _revitParameterUtil);
        }

        /// <summary>
        /// The link creator finds connectors only through the element manager it shares with the
        /// connector creator.
        /// </summary>
        public IConnectorLinkCreator GetConnectorLinkCreator() { return new ConnectorLinkCreator(_revitObjectFactory, _revitElementManager); }

        public IComponentDescriptionCreator GetComponentDescriptionCreator() { return new ComponentDescriptionCreator(_revitObjectFactory); }
    }
}
