/*
 * Opens a read-only access to the document's attached steel model and records it in the shared
 * TransInfo nesting counter, creating that record at count 1 or raising an existing one. Disposing
 * closes the access and lowers the counter, clearing the record when the outermost transaction
 * ends. Without attachments nothing is opened and disposal does nothing.
 */
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.Revit.DB.Steel;
using Autodesk.Revit.DB;

using System;
using System.Runtime;
using Document = Autodesk.Revit.DB.Document;


namespace Autodesk.SteelConnectionsDB
{
	internal class FabricationReadOnlyTransaction : IDisposable
	{
		private DocumentAccess _da = null;
		SteelAttDocument _att;

        public FabricationReadOnlyTransaction ( Document doc )
        {
			_att = SteelModelManager.Instance.GetAttachments(doc);
			if (_att != null)
			{
				// Mark metadata as being within a fabrication transaction
				var transInfo = _att.TransInfo;
				if ( transInfo != null )
				{
					// Nested transactions are ok as they all do reads of the AC database only
					++transInfo.Embedded;
				}
				else
				{
					_att.TransInfo = new SteelAttDocument.TransactionInfo { ReadOnly = true, Embedded = 1 };
				}
				
				Autodesk.AdvanceSteel.DocumentManagement.Document ASDoc = _att.ASDoc;
				_da = new DocumentAccess ( ASDoc, true, false );
            }
        }

		private void FinishTransaction ()
		{
			if ( _da != null )
			{
				try
                {
                    _da.Dispose ();

					// Mark metadata as ending the fabrication transaction
					var transInfo = _att.TransInfo;
					if ( transInfo != null )
					{
						// Only the holder at count 1 clears TransInfo: with two nested reads, the
						// inner dispose takes 2 to 1 and the outer one removes it.
						if ( transInfo.Embedded == 1 )
							_att.TransInfo = null;
						else
							--transInfo.Embedded;
					}
					else
						SCAssert.Assert ( false, "Missing transaction information." );
                }
                catch (Exception)
                {
					// With _da cleared before rethrowing, a retried Dispose finds nothing left to
					// finish.
					_da = null;
					throw;
				}

				_da = null;
            }
		}

		#region IDisposable Support
		private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes later Dispose calls no-ops once finishing has succeeded.
            if (!disposedValue)
            {
                FinishTransaction ();

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
		#endregion

	}
}
