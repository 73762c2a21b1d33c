/*
 * Writes an entity that links a document to a list of applied values, in the order
 * ReferencedDocument, ReferencingValues, Name, Description. It derives directly from P21Instance,
 * so all four attributes are declared here. Only the list skips the "$"/"*" test.
 */
using System.IO;
using EbInstanceModel;
using System.Collections.Generic;

namespace IFC2X3
{
    public class IfcReferencesValueDocument :  P21Instance	
    {
		[Immediate]
		public IfcDocumentSelect ReferencedDocument ;

		[Immediate]
		public List<IfcAppliedValue> ReferencingValues ;

		[Immediate]
		public IfcLabel Name ;

		[Immediate]
		public IfcText Description ;

        #region Methods
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write( GetType().Name.ToUpper() );
            p21File.Write( "(" );

                        // ReferencedDocument is a select wrapper tested through Value, so the
                        // wrapper itself must be non-null. When Value is set, the wrapper's own
                        // WriteToP21 decides how the chosen document is written.
                        if (ReferencedDocument.Value == null)                              p21File.Write("$");
            else if (ReferencedDocument.Value.IsDerived)                        p21File.Write("*");
            else                                               ReferencedDocument.WriteToP21(p21File);
            p21File.Write(",");

                        // The list is written by its own WriteToP21 with no null or derived
                        // branch.
                        ReferencingValues.WriteToP21(p21File);
            p21File.Write(",");

                        if (Name == null)                              p21File.Write("$");
            else if (Name.IsDerived)                        p21File.Write("*");
            else                                               Name.WriteToP21(p21File);
            p21File.Write(",");

                        if (Description == null)                              p21File.Write("$");
            else if (Description.IsDerived)                        p21File.Write("*");
            else                                               Description.WriteToP21(p21File);
            p21File.Write(")");
        }
        #endregion
    }
}
