/*
 * Defines Revit failure messages for association and deletion problems and exposes their
 * FailureDefinitionIds through static read-only properties. Register creates each definition under
 * a fixed GUID and must run before the properties are read, because until then they return null.
 * Every definition is guarded by a null check on its backing field, so calling Register again
 * creates nothing new. Six of the seven definitions are errors and one is a warning.
 * AssociationsWillBeDeleted is the only definition that also offers a resolution.
 */
using Autodesk.Revit.DB;

namespace Autodesk.LightboxDB
{
	public class RvtFailureMessages
	{
        /// <summary>
        /// Each backing field stays null until Register assigns it, and nothing else in this class
        /// ever writes to it.
        /// </summary>
        private static FailureDefinitionId _canNotCreateAssociationTargetNotInHostDoc;
        public static FailureDefinitionId CanNotCreateAssociationTargetNotInHostDoc
        {
            get { return _canNotCreateAssociationTargetNotInHostDoc; }
        }

        private static FailureDefinitionId _canNotCreateAssociationNoRuleAvailable;
        public static FailureDefinitionId CanNotCreateAssociationNoRuleAvailable
        {
            get { return _canNotCreateAssociationNoRuleAvailable; }
        }

        private static FailureDefinitionId _canNotCreateAssociationSourceElementAssociationAlreadyExists;
        public static FailureDefinitionId CanNotCreateAssociationSourceElementAssociationAlreadyExists
        {
            get { return _canNotCreateAssociationSourceElementAssociationAlreadyExists; }
        }

        private static FailureDefinitionId _canNotCreateAssociation;
        public static FailureDefinitionId CanNotCreateAssociation
        {
            get { return _canNotCreateAssociation; }
        }

        private static FailureDefinitionId _associationsWillBeDeleted;
        public static FailureDefinitionId AssociationsWillBeDeleted
        {
            get { return _associationsWillBeDeleted; }
        }

        private static FailureDefinitionId _assistedAssociationElementsOverlapping;
        public static FailureDefinitionId AssistedAssociationElementsOverlapping
        {
            get { return _assistedAssociationElementsOverlapping; }
        }

        private static FailureDefinitionId _canNotCreateAssociationAnalyticalToPhysical;
        public static FailureDefinitionId CanNotCreateAssociationAnalyticalToPhysical
        {
            get { return _canNotCreateAssociationAnalyticalToPhysical; }
        }

        /// <summary>
        /// The properties read the fields that are assigned just before each definition is created,
        /// so inside each block the assignment must come before CreateFailureDefinition. Each id is
        /// built from a fixed GUID literal; changing a literal makes a different failure that
        /// existing handlers will not match.
        /// </summary>
        public static void Register()
        {
            // The null check makes Register idempotent: a second call finds the field set and
            // skips the CreateFailureDefinition call for it.
            if (null == _canNotCreateAssociationTargetNotInHostDoc)
            {
                _canNotCreateAssociationTargetNotInHostDoc = new FailureDefinitionId(
                    new System.Guid("AEB2F0D9-3DEA-43F7-9B24-FEB6148D94A0"));

                FailureDefinition.CreateFailureDefinition(CanNotCreateAssociationTargetNotInHostDoc,
                    FailureSeverity.Error, Properties.Resources.String_CanNotCreateAssociation_TargetNotInHostDoc_FailureMessage);
            }
            if (null == _canNotCreateAssociationNoRuleAvailable)
            { 
                _canNotCreateAssociationNoRuleAvailable = new FailureDefinitionId(
                    new System.Guid("CC42B40C-15E9-4A9B-9E84-BA6915006566"));

                FailureDefinition.CreateFailureDefinition(CanNotCreateAssociationNoRuleAvailable,
                    FailureSeverity.Error, Properties.Resources.String_CanNotCreateAssociation_NoRuleAvailable_FailureMessage);
            }
            if (null == _canNotCreateAssociationSourceElementAssociationAlreadyExists)
            {
                _canNotCreateAssociationSourceElementAssociationAlreadyExists = new FailureDefinitionId(
                    new System.Guid("D0553A4B-0B62-4EE8-AAB7-C3C9D0ED8A83"));

                FailureDefinition.CreateFailureDefinition(CanNotCreateAssociationSourceElementAssociationAlreadyExists,
                    FailureSeverity.Error, Properties.Resources.String_CanNotCreateAssociation_SourceElementAssociationAlreadyExists_FailureMessage);
            }
            if (null == _canNotCreateAssociation)
            { 
                _canNotCreateAssociation = new FailureDefinitionId(
                    new System.Guid("DDC6FC70-6CE5-4A5D-8BCB-800D872B7473"));

                FailureDefinition.CreateFailureDefinition(CanNotCreateAssociation,
                    FailureSeverity.Error, Properties.Resources.String_CanNotCreateAssociation);
            }
            if (null == _associationsWillBeDeleted)
            {
                _associationsWillBeDeleted = new FailureDefinitionId(
                    new System.Guid("23A30C2D-B65E-4A12-BC57-04FCD9C1F46F"));

                // Only this definition keeps its returned FailureDefinition, because a resolution
                // type has to be added to it.
                FailureDefinition f = FailureDefinition.CreateFailureDefinition(AssociationsWillBeDeleted,
                    FailureSeverity.Error, Properties.Resources.String_AssociationsWillBeDeleted);

                // The DeleteElements resolution is wired to
                // ExternalDataTypeServerFailureResolution, which is the type handling it when the
                // user picks the String_DeleteAssociations option.
                f.AddResolutionType(FailureResolutionType.DeleteElements,
                        Properties.Resources.String_DeleteAssociations,
                        typeof(ExternalDataTypeServerFailureResolution));
            }
            if (null == _assistedAssociationElementsOverlapping)
            {
                _assistedAssociationElementsOverlapping = new FailureDefinitionId(
                    new System.Guid("C33C8D86-9748-4F68-8360-E9C1265EC599"));

                // This is the one definition with Warning severity; all the others are Error.
                FailureDefinition.CreateFailureDefinition(AssistedAssociationElementsOverlapping,
                        FailureSeverity.Warning, Properties.Resources.String_AssistedAssociationElementsOverlapping);
            }
            if (null == _canNotCreateAssociationAnalyticalToPhysical)
            {
                _canNotCreateAssociationAnalyticalToPhysical = new FailureDefinitionId(
                    new System.Guid("444F3612-17E1-4D48-9CD5-3DB725BDD6D4"));

                FailureDefinition.CreateFailureDefinition(CanNotCreateAssociationAnalyticalToPhysical,
                    FailureSeverity.Error, Properties.Resources.String_CanNotCreateAssociationAnalyticalToPhysical);
            }
        }
    }
}
